using UnityEngine;
using UnityStandardAssets.Cameras;

// Puts the crosshair where the gun points: red on an enemy, white elsewhere
public class Aim : MonoBehaviour
{
	public int layerMask;
	public int enemyLayer;

	public void Solve(Vector3 aimPoint, bool isHit)
	{
		// Needs Game.Instance and TankCam.Instance set, so it works only in a level scene.
		Game.Instance.aim.rectTransform.position = TankCam.Instance.cam.WorldToScreenPoint(aimPoint);
		Game.Instance.aim.color = isHit ? Color.red : Color.white;
	}
}
