using UnityEngine;
using UnityEngine.Events;
using System.Collections;

/// <summary>
/// Each enable starts a coroutine chain that invokes the event, with an optional delay before the
/// first call, then waits intervals from intervalRange until the count is reached. The count
/// survives disabling unless resetOnDisable is set.
/// </summary>
public class UnityEventInvoker : MonoBehaviour
{
	public FloatRange intervalRange;
	public float startInvokeDelay;
	public UnityEvent targetEvent;
	public bool resetOnDisable;
	public int invokeCount = 1;
	public bool invokeOnEnable = true;	

	private int currentInvokeCount;
	private float nextInvokeTime;

	private void OnEnable()
	{
		StartCoroutine(StartInvoke());
	}

	private void OnDisable()
	{
		if(resetOnDisable)
		{
			currentInvokeCount = 0;
		}
	}

	private IEnumerator StartInvoke()
	{
		if(invokeOnEnable)
		{
			yield return StartCoroutine(InvokeEvent());
		}
		
		StartCoroutine(InvokeEventRepeatedly());
	}

	private IEnumerator InvokeEventRepeatedly()
	{
		while(true)
		{
			// A negative invokeCount means no limit; e.g. a count of 1 with invokeOnEnable stops
			// right after the first call.
			if(invokeCount >= 0 && currentInvokeCount >= invokeCount) { break; }
			nextInvokeTime = Time.time + intervalRange;
			while(Time.time < nextInvokeTime)
			{
				yield return null;
			}
			yield return StartCoroutine(InvokeEvent());
		}
	}

	private IEnumerator InvokeEvent()
	{
		// The start delay applies only while the count is zero.
		if(currentInvokeCount <= 0 && startInvokeDelay > 0.0f)
		{
			yield return new WaitForSeconds(startInvokeDelay);
		}
		currentInvokeCount++;
		if(targetEvent != null)
		{
			targetEvent.Invoke();
		}
	}

	public void ChangeIntervalMin(float min)
	{
		intervalRange.min = min;
	}

	public void ChangeIntervalMax(float max)
	{
		intervalRange.max = max;
	}
}
