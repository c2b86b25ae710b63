/*
 * Runs the configured UnityEventSequence to completion; with a null or empty sequence, the event
 * ends at once.
 */
using System.Collections;
using UnityEngine.Events;
using UnityEngine;

public class GenericActionEvent: GameEventObject
{
	public UnityEventSequence eventSequence;
	
	public override IEnumerator Play()
	{
		if (eventSequence != null && !eventSequence.IsEmpty())
		{
			yield return StartCoroutine(eventSequence.Routine());
		}
	}
}
