// Stand-in for the EasyTouch asset's on-screen joystick: the host sets its position, each axis -1..1.
using UnityEngine;

public class EasyJoystick : MonoBehaviour
{
	public Vector2 JoystickTouch;
}
