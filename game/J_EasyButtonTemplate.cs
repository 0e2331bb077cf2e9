using System;
using UnityEngine;

[Serializable]
public class J_EasyButtonTemplate : MonoBehaviour
{
	/// <summary>
	/// Does nothing on this base type; a subclass must override it to act.
	/// </summary>
	public virtual void Main ()
	{	

	}

}
