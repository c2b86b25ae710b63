/*
 * Plays the robot HUD's activating, normal, warning and shutting-down animator states and
 * remembers the last chosen state. Re-enabling the object replays that state. ActivateHUD raises
 * ActivatedEvent at once; ActivationCompletedEvent is raised only through OnActivationCompleted.
 */
using System;
using UnityEngine;

public class RobotHUDAnimationController : MonoBehaviour
{
    public Animator animator;
    public event Action ActivatedEvent;
    public event Action ActivationCompletedEvent;

    protected static readonly int AnimState_Activating = Animator.StringToHash("Activating");
    protected static readonly int AnimState_Normal = Animator.StringToHash("Normal");
    protected static readonly int AnimState_Warning = Animator.StringToHash("Warning");
    protected static readonly int AnimState_ShuttingDown = Animator.StringToHash("ShuttingDown");

    /// <summary>
    /// -1 means no state has been chosen yet, so OnEnable forces nothing.
    /// </summary>
    int currentAnimState = -1;

    private void OnEnable()
    {
        if (currentAnimState != -1)
        {
            animator.Play(currentAnimState);
        }
    }

    /// <summary>
    /// 전투준비(activating) -> 정상(normal)상태로 전환.
    /// </summary>
    public void ActivateHUD()
    {
        animator.Play(AnimState_Activating);
        // Activating plays now, but Normal is recorded, so a later re-enable goes straight to
        // Normal instead of repeating the activation.
        currentAnimState = AnimState_Normal;

        if (ActivatedEvent != null)
            ActivatedEvent();
    }

    public void EnterWarningState()
    {
        currentAnimState = AnimState_Warning;
        animator.Play(currentAnimState);
    }

    public void ShutDownHUD()
    {
        currentAnimState = AnimState_ShuttingDown;
        animator.Play(currentAnimState);
    }

    /// <summary>
    /// 애니메이션에서 트리거됨,
    /// </summary>
    public void OnActivationCompleted()
    {
        if (ActivationCompletedEvent != null)
            ActivationCompletedEvent();
    }
}
