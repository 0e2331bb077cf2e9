using System;
using UnityEngine;

[Serializable]
public class J_EasyTouchTemplate : MonoBehaviour
{
	/// <summary>
	/// Base version is a no-op; a subclass overrides it to add touch behaviour.
	/// </summary>
	public virtual void Main ()
	{		
	}
}
