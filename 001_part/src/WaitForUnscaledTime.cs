/*
 * Custom yield instruction that holds a coroutine for the given seconds of unscaled time, summing
 * Time.unscaledDeltaTime each frame.
 */
using System.Collections;
using UnityEngine;

// <summary>
// du FOr Pause
// </summary>
public class WaitForUnscaledTime : IEnumerator
{
	private float timeToWait = 0f;
	private float timer = 0;
	public WaitForUnscaledTime(float time)
	{
		timeToWait = time;
	}

	public object Current
	{
		get { return null; }
	}

	public bool MoveNext()
	{
		if (timer <= timeToWait)
		{
			timer += Time.unscaledDeltaTime;
			return true;
		}
		else return false;
	}

	public void Reset()
	{
	}
}
