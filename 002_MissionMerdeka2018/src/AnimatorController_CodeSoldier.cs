/*
 * Drives a soldier animator's alert level, run, planar speed and hurt parameters. Entering alert
 * (on Start when alertOnStart is set, on every hurt, or by direct call) records the time and
 * tweens the alert float to 1 over alertLevelTweenDuration. Update tweens it back to 0 once
 * readyToResetAlertLevel is set, the level has reached 1 and alertResetDuration seconds have
 * passed since alert began. One alert tween is kept in alertLevelTween, and each new toggle and
 * ResetParameters kills the previous one before going on.
 */
using System;
using DG.Tweening;
using UnityEngine;

[Obsolete]
public class AnimatorController_CodeSoldier : EntityAnimatorController
{
    public Transform ownerEntityTransform;

    public float alertResetDuration = 3.0f;
    public float alertLevelTweenDuration = 0.2f;
    public float planarSpeedWhenRunning = 5f;

    public bool alertOnStart;
    public bool syncPlanarSpeedToRunning;

    protected float _alertLevel;
    private float startAlertTime;
    private Tween alertLevelTween;

    protected static readonly int AnimParam_AlertLevel = Animator.StringToHash("alertLevel");
    protected static readonly int AnimParam_HurtType = Animator.StringToHash("hurtType");
    protected static readonly int AnimParam_PlanarSpeed = Animator.StringToHash("planarSpeed");
    
    protected float alertLevel
    {
        get => _alertLevel;
        // Writing through this setter pushes the value to the animator, so every step of the alert
        // tween reaches the animator parameter.
        set
        {
            _alertLevel = value;
            animator.SetFloat(AnimParam_AlertLevel, _alertLevel);
        }
    }
    public bool readyToResetAlertLevel { get; set; }

    protected virtual void Start()
    {
        if (alertOnStart)
        {
            ToggleAlertState(true);
        }
    }

    protected virtual void Update()
    {
        // Requiring a level of at least 1 keeps the reset from starting while the rise tween is
        // still running. For example, with alert begun at t=10 and a 3 s reset duration, the reset
        // starts on the first frame after t=13. Clearing the flag makes it fire once per request.
        if (readyToResetAlertLevel && alertLevel >= 1f && Time.time > startAlertTime + alertResetDuration)
        {
            readyToResetAlertLevel = false;
            ToggleAlertState(false);
        }
    }

    public override void ResetParameters()
    {
        if (alertLevelTween != null)
        {
            alertLevelTween.Kill();
        }
        
        animator.SetBool(AnimParam_Running, false);
        animator.SetBool(AnimParam_Falling, false);
        animator.SetBool(AnimParam_Hurting, false);
        animator.SetFloat(AnimParam_HurtType, 0);

        alertLevel = 0;
        readyToResetAlertLevel = false;
    }

    public override void UpdateRun(bool isRunning)
    {
        base.UpdateRun(isRunning);

        if (syncPlanarSpeedToRunning)
        {
            animator.SetFloat(AnimParam_PlanarSpeed, planarSpeedWhenRunning);    
        }
    }

    public void UpdatePlanarSpeed(float speed)
    {
        // Speeds at or below 0.1 count as stopped; for example, 0.05 turns running off and leaves
        // the planar speed parameter at its last value.
        if (speed > 0.1f)
        {
            UpdateRun(true);
            // When syncPlanarSpeedToRunning is on, UpdateRun has just written
            // planarSpeedWhenRunning; this line overwrites it with the real speed.
            animator.SetFloat(AnimParam_PlanarSpeed, speed);
        }
        else
        {
            UpdateRun(false);
        }
    }

    public override void StartHurt()
    {
        ToggleAlertState(true);
        // Each hurt writes a new random value in the range 0 to 1 to the hurt type parameter
        // before the base hurt starts.
        animator.SetFloat(AnimParam_HurtType, UnityEngine.Random.value);

        base.StartHurt();
    }

    public void ToggleAlertState(bool isAlert)
    {
        if (isAlert)
        {
            startAlertTime = Time.time;
        }

        // This local shadows the property, so the tween below uses this.alertLevel to reach the
        // property and the local only as its end value (1 or 0).
        var alertLevel = isAlert ? 1f : 0;

        if (alertLevelTween != null)
        {
            alertLevelTween.Kill();
        }

        // The getter and setter both go through the property, so the tween starts from the current
        // level rather than jumping.
        alertLevelTween = DOTween.To(() => this.alertLevel, x => this.alertLevel = x, alertLevel, alertLevelTweenDuration);
    }
}
