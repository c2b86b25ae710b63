/*
 * Animator-driven transition: OnAnimationCompleted sets the completion flag and raises the base
 * class's completion event, which IsTransitionCompleted then reports.
 */
using UnityEngine;

public class AnimatorTransitionObject : TransitionObject
{
    public Animator animator;

    private bool isAnimationCompleted;

    private void OnAnimationCompleted()
    {
        isAnimationCompleted = true;
        OnTransitionCompletedEvent(this);
    }

    public override bool IsTransitionCompleted()
    {
        return isAnimationCompleted;
    }

}
