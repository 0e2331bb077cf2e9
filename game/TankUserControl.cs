/*
 * Turns the on-screen joystick into tank movement each physics step, applying a dead zone and
 * snapping near-horizontal input to a straight line.
 */
using UnityEngine;

[RequireComponent(typeof (TankController))]
public class TankUserControl : MonoBehaviour
{
	private TankController m_Tank; // The tank controller we want to use
	public EasyJoystick joystick;
  
	private void Awake()
	{
		// get the tank controller
		m_Tank = GetComponent<TankController>();
	}
  
	private void FixedUpdate()
	{
		
		Vector2 move = joystick.JoystickTouch;
		// When both axes pass the 0.05 dead zone and the direction is within 15 degrees of
		// horizontal, y is dropped. For example, (0.8, 0.1) gives about 7 degrees and becomes
		// (0.8, 0).
		if(Mathf.Abs(move.x) > 0.05f && Mathf.Abs(move.y) > 0.05f)
		{
			float angle = Mathf.Sign(move.x) * Mathf.Atan(move.y / move.x) * Mathf.Rad2Deg;
			if(angle < 15f && angle > -15f)
				move = new Vector2(move.x, 0f);
		}else if(Mathf.Abs(move.x) > 0.05f)
			move = new Vector2(move.x, 0f);
		else if(Mathf.Abs(move.y) > 0.05f)
			move = new Vector2(0f, move.y);
		else
			move = Vector2.zero;
			
		m_Tank.Move( move.x, move.y, move.y, 0f);
	}
}
