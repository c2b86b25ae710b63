/*
 * Manages a mercenary's animator parameters: running and planar speed, hurt variation, evade
 * triggers, tiredness, and an alert level. A DOTween tween eases the alert level between 0 and 1,
 * and every change is written to the animator. Raising alert stamps a start time. Once a caller
 * sets readyToResetAlertLevel, Update eases alert back to 0 after alertResetDuration. Animator
 * state behaviours call OnEvadeFinished to raise EvadeFinishedEvent.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class AnimatorController_CodeMercenary : EntityAnimatorController
{
	public static readonly int AnimState_EvadeRight = Animator.StringToHash("EvadeRight");
	public static readonly int AnimState_EvadeLeft = Animator.StringToHash("EvadeLeft");
	public static readonly int AnimState_Tired = Animator.StringToHash("Tired");
	protected static readonly int AnimParam_AlertLevel = Animator.StringToHash("alertLevel");
	protected static readonly int AnimParam_HurtType = Animator.StringToHash("hurtType");
	protected static readonly int AnimParam_PlanarSpeed = Animator.StringToHash("planarSpeed");
	protected static readonly int AnimParam_TriggerEvadeRight = Animator.StringToHash("triggerEvadeRight");
	protected static readonly int AnimParam_TriggerEvadeLeft = Animator.StringToHash("triggerEvadeLeft");
	protected static readonly int AnimParam_Tired = Animator.StringToHash("isTired");

	public UnityEngine.Transform ownerEntityTransform;
	public float alertResetDuration = 3f;
	public float alertLevelTweenDuration = 0.2f;
	public bool alertOnStart;
	public bool syncPlanarSpeedToRunning;
	public float planarSpeedWhenRunning = 5f;

	protected float _alertLevel;
	private float startAlertTime;
	private Tween alertLevelTween;

	/// <summary>
	/// Callers such as the crossbow controller set this to let Update drop alert; it is cleared
	/// when that happens and by ResetParameters.
	/// </summary>
	public bool readyToResetAlertLevel { get; set; }

	public event Action EvadeFinishedEvent;

	/// <summary>
	/// The setter forwards every value, including each tween step, to the animator's alertLevel
	/// float.
	/// </summary>
	protected float alertLevel
	{
		get { return _alertLevel; }
		set
		{
			_alertLevel = value;
			animator.SetFloat(AnimParam_AlertLevel, _alertLevel);
		}
	}

	protected virtual void Start()
	{
		if (alertOnStart)
		{
			// We want to make some alert effect at first, so we have to set alert level right away
			ToggleAlertState(true);
		}
	}

	/// <summary>
	/// Alert drops only when a reset is armed, the tween has reached 1, and the delay has passed.
	/// For example, alert at t=10 with duration 3 and the reset armed at t=11 starts easing down on
	/// the first frame after t=13.
	/// </summary>
	protected virtual void Update()
	{
		// Check alert level
		if (readyToResetAlertLevel && alertLevel >= 1f && Time.time > startAlertTime + alertResetDuration)
		{
			readyToResetAlertLevel = false;
			ToggleAlertState(false);
		}
	}

	public override void ResetParameters()
	{
		// Killing the tween first keeps a running tween from writing alertLevel again after it is
		// zeroed below.
		if (alertLevelTween != null) alertLevelTween.Kill();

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

	/// <summary>
	/// Speeds of 0.1 or less count as stopped and leave planarSpeed unwritten here. When
	/// syncPlanarSpeedToRunning is on, UpdateRun first writes planarSpeedWhenRunning, and for a
	/// moving speed the explicit value below then replaces it.
	/// </summary>
	public void UpdatePlanarSpeed(float speed)
	{
		if (speed > 0.1f)
		{
			UpdateRun(true);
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

		// Gives hurtType a random value in 0..1 before the base hurt logic runs.
		animator.SetFloat(AnimParam_HurtType, UnityEngine.Random.value);

		base.StartHurt();
	}

	public void ToggleAlertState(bool isAlert)
	{
		// Only raising alert restarts the reset clock, so the delay counts from the latest alert.
		if (isAlert) startAlertTime = UnityEngine.Time.time;

		var target = isAlert ? 1f : 0f;

		// Kills any running tween so two tweens never write alertLevel at once. The new one starts
		// from the current value, for example easing from 0.6 to 1 over alertLevelTweenDuration.
		if (alertLevelTween != null) alertLevelTween.Kill();

		alertLevelTween = DOTween.To(() => alertLevel, x => alertLevel = x, target, alertLevelTweenDuration);
	}

	public void TriggerEvadeRight()
	{
		animator.SetTrigger(AnimParam_TriggerEvadeRight);
	}

	public void TriggerEvadeLeft()
	{
		animator.SetTrigger(AnimParam_TriggerEvadeLeft);
	}

	public void OnEvadeFinished()
	{
		// Raised when an evade state exits, through AnimatorStateMachine_CodeMercenary on the
		// animator.
		if (EvadeFinishedEvent != null) EvadeFinishedEvent.Invoke();
	}

	public void TriggerTiredness(bool active)
	{
		animator.SetBool(AnimParam_Tired, active);
	}
}
