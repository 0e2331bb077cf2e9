/*
 * Accumulates seconds and formats them as "MM : SS".
 */
using UnityEngine;

public class Timer
{
	public float time;

	public Timer()
	{
		time = 0;
	}

	public void Add(float dt)
	{
		time += dt;
	}

	public override string ToString()
	{
		// The instance form floors and the float form rounds, so 125.7 gives "02 : 05" here but
		// "02 : 06" from ToString(125.7f).
		int iSeconds = Mathf.FloorToInt(time);
		return (iSeconds / 60).ToString("D2") + " : " + (iSeconds % 60).ToString("D2");
	}

	public void Reset()
	{
		time = 0;
	}

	static public string ToString(int seconds)
	{
		return (seconds / 60).ToString("D2") + " : " +
			(seconds % 60).ToString("D2");
	}

	static public string ToString(float fSeconds)
	{
		int iSeconds = Mathf.RoundToInt(fSeconds);
		return (iSeconds / 60).ToString("D2") + " : " +
			(iSeconds % 60).ToString("D2");
	}
}
