using System;
using UnityEngine;

[Serializable]
public class J_EasyJoystickTemplate : MonoBehaviour
{
	/// <summary>
	/// Empty here, so calling it on the base joystick template has no effect.
	/// </summary>
	public virtual void Main ()
	{
		

	}
}
