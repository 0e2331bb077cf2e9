using UnityEngine;

// Moves the tank: turns it about its up axis and drives it along its forward axis
public class TankController : MonoBehaviour
{
	public float moveSpeed = 5f;
	public float turnSpeed = 60f;

	public void Move(float steering, float accel, float footbrake, float handbrake)
	{
		// Any positive handbrake stops both turning and driving.
		if (handbrake > 0f)
			return;

		// Positive accel drives forward, a negative footbrake reverses; a positive footbrake gives
		// 0.
		float drive = accel > 0f ? accel : Mathf.Min(footbrake, 0f);
		// Scaled by fixedDeltaTime, so it is meant to be called once per fixed step: steering 1 at
		// 60 and 0.02 s turns 1.2 degrees.
		transform.rotation = transform.rotation * Quaternion.Euler(0, steering * turnSpeed * Time.fixedDeltaTime, 0);
		transform.position = transform.position + transform.forward * (drive * moveSpeed * Time.fixedDeltaTime);
	}
}
