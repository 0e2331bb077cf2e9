/*
 * Defines a MonoBehaviour whose Start method is empty, so it does nothing.
 */
using UnityEngine;

public class LevelScript : MonoBehaviour
{
	void Start()
	{
		
	}
}
