/*
 * Each physics step turns the turret toward the point under the camera's aim, tilts the gun toward
 * it, and then reports where the gun actually points. The turret and gun each move by at most
 * their speed times the fixed step. A second ray along the barrel finds the aim point and whether
 * it lies on the enemy layer, and both results go to Aim.Solve.
 */
using UnityEngine;
using UnityStandardAssets.Cameras;

// Provides tank's turret and gun rotation
public class Turret : MonoBehaviour
{
	public Transform turretTForm;
	public Transform gunTForm;

	public float turretRotationSpeed;
	public float gunRotationSpeed;
	public float minHorizontalAngle;
	public float maxHorizontalAngle;
	Vector3 gunLocalPosition;

	public AnimationCurve maxVerticalAngles;
	public AnimationCurve minVerticalAngles;

	public float turretAngle;
	public float gunAngle;

	private float gunShift;
	private Aim aim;

	void Start()
	{
		gunLocalPosition = gunTForm.localPosition;
		gunShift = 0;
		aim = GetComponent<Aim>();
	}

	void FixedUpdate()
	{
		// Find aiming point using raycast
		var camRay = TankCam.Instance.cam.ScreenPointToRay(new Vector3(Screen.width * 0.5f, Screen.height * 0.55f, 0));
		RaycastHit hitInfo = new RaycastHit();

		var aimPoint = Vector3.zero;
		var aimTarget = Vector3.zero;

		var localAimPoint = Vector3.zero;
		var localTarget = Vector3.zero;

		// The camera ray passes through a point 55% up the screen, a little above center. On a
		// miss, the target is placed 500 units along the camera's last forward direction.
		if (Physics.Raycast(camRay, out hitInfo, 500f, aim.layerMask))
		{
			aimTarget = hitInfo.point;
		}
		else
		{
			aimTarget = TankCam.Instance.lastCameraPosition + TankCam.Instance.lastCameraForward * 500f;
		}

		localAimPoint = gunTForm.InverseTransformPoint(aimTarget);

		// Move turret to horizontal direction of aiming point
		localTarget = turretTForm.transform.InverseTransformPoint(aimTarget);
		// Subtracting the gun's x and z offset measures the target from the gun's horizontal
		// position rather than from the turret origin.
		localTarget -= new Vector3(gunLocalPosition.x, 0, gunLocalPosition.z);
		aimPoint = turretTForm.transform.TransformPoint(localTarget);

		Vector3 fromTurretToTarget = new Vector3(0, -1, 0);
		Vector3 forward = new Vector3(1, 0, 0);
		Vector3 finalTurretToTarget = new Vector3(localTarget.x, localTarget.y, 0);

		// The angle is measured in the turret's local x-y plane from its -y axis, and the sign of
		// the x component sets the turning direction. Each step is capped at turretRotationSpeed
		// times fixedDeltaTime, so the turret cannot overshoot the target.
		float dot = Vector3.Dot(forward, finalTurretToTarget);
		float angleDelta = Vector3.Angle(fromTurretToTarget, finalTurretToTarget);

		turretAngle += Mathf.Min(turretRotationSpeed * Time.fixedDeltaTime, angleDelta) * Mathf.Sign(dot);

		// Wraps the angle into 0..360, which is the range the vertical-limit curves are sampled
		// over.
		if (turretAngle < 0)
		{
			turretAngle += 360;
		}

		if (turretAngle > 360)
		{
			turretAngle -= 360;
		}

		// Needed turret local angle is turretAngle
		turretTForm.localRotation = Quaternion.Euler(270, turretAngle, 0);

		// Move gun to vertical direction of aiming point
		var gunFromDir = new Vector3(0, -1, 0);
		var gunForward = new Vector3(0, 0, 1);
		var gunFinalToTarget = new Vector3(0, localAimPoint.y, localAimPoint.z);

		float gunDot = Vector3.Dot(gunForward, gunFinalToTarget);
		float gunAngleDelta = Vector3.Angle(gunFinalToTarget, gunFromDir);

		gunAngle += Mathf.Min(gunRotationSpeed * Time.fixedDeltaTime, gunAngleDelta) * Mathf.Sign(gunDot);
		// The gun's limits depend on the turret heading, because both curves are sampled at
		// turretAngle.
		gunAngle = Mathf.Clamp(gunAngle, minVerticalAngles.Evaluate(turretAngle), maxVerticalAngles.Evaluate(turretAngle));
		// Needed gun local angle is gunAngle
		gunTForm.localRotation = Quaternion.Euler(-gunAngle, 0, 0);

		// Just debug line
		Debug.DrawLine(gunTForm.position, gunTForm.position - gunTForm.up * 100, Color.magenta);
		// The barrel points along the gun's local -up axis.
		Ray aimRay = new Ray(gunTForm.position, -gunTForm.up);
		aimPoint = gunTForm.position - gunTForm.up * 500;

		var isHit = false;

		if (Physics.Raycast(aimRay, out hitInfo, 500f, aim.layerMask))
		{
			aimPoint = hitInfo.point;
			isHit = hitInfo.collider.gameObject.layer == aim.enemyLayer;
		}

		aim.Solve(aimPoint, isHit);
	}
}
