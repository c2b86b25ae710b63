/*
 * Coroutine yield that waits a number of real seconds, unaffected by time scale.
 */
using UnityEngine;

public class WaitForSecondsRealtime : CustomYieldInstruction
{
	float waitTime;
	public WaitForSecondsRealtime(float time)
	{
		// The deadline is fixed here, so the wait counts from creation, not from the first yield.
		waitTime = Time.realtimeSinceStartup + time;
	}
	
	public override bool keepWaiting
	{
		get
		{
			return Time.realtimeSinceStartup < waitTime;
		}
	}
}
