/*
 * Abstract base for components that play a transition: subclasses report completion through
 * IsTransitionCompleted and raise TransitionCompletedEvent through OnTransitionCompletedEvent,
 * while StartTransition and StopTransition only toggle isTransitionStarted.
 */
using System;
using UnityEngine;

public abstract class TransitionObject : MonoBehaviour
{
    public abstract bool IsTransitionCompleted();

    public event Action<TransitionObject> TransitionCompletedEvent;
    public bool isTransitionStarted { get; protected set; }

	protected virtual void OnTransitionCompletedEvent(TransitionObject sender)
    {
        if (TransitionCompletedEvent != null)
        {
            TransitionCompletedEvent(sender);
        }
    }

	public virtual void StartTransition()
	{
		isTransitionStarted = true;
	}

	public virtual void StopTransition()
	{
		isTransitionStarted = false;
	}
}
