/*
 * Moves a projectile along its forward direction every frame. It can also change its speed at a
 * fixed rate per second, from a default speed toward a target speed, and clamp at the target.
 * Validate sets the starting velocity and picks the comparison that detects passing the target; it
 * runs at Start and on inspector edits. Update replaces the base update: it advances the
 * projectile's own clock, kills the projectile when its life runs out, and otherwise moves it. The
 * start event and the target-reached event are scheduled through Invoke by method name.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

public class DanmakuProjectile : Projectile
{
    [Header("Variable Velocity Settings")]
    [SerializeField] private bool variableVelocity;
    [SerializeField] private float defaultVelocity;
    [SerializeField] private float deltaVelocity;
    [SerializeField] private float targetVelocity;
    [SerializeField] private bool targetVelocityReached;

    public UnityEvent startEvent;
    public float startEventDelay;
    public UnityEvent targetVelocityReachedEvent;
    [SerializeField, Tooltip("Target Velocity Reached Event Delay")] private float targetVelocityReachedEventDelay;
    [SerializeField, Tooltip("Target Velocity Reached Event Invoke Count")] private int targetVelocityReachedEventInvokeCount = 1;

    /// <summary>
    /// Current scalar speed; while the speed is changing, velocity is rebuilt from this value and
    /// transform.forward.
    /// </summary>
    private float floatVelocity;
    /// <summary>
    /// Returns true once the first argument has passed the second in the direction the speed is
    /// changing.
    /// </summary>
    private Func<float, float, bool> AExceededB;

    public bool VariableVelocity
    {
        get { return variableVelocity; }
        set { variableVelocity = value; }
    }

    public bool TargetVelocityReached
    {
        get { return targetVelocityReached; }
        set { targetVelocityReached = value; }
    }

    public float TargetVelocityReachedEventDelay
    {
        get { return targetVelocityReachedEventDelay; }
        set { targetVelocityReachedEventDelay = value; }
    }

    public int TargetVelocityReachedEventInvokeCount
    {
        get { return targetVelocityReachedEventInvokeCount; }
        set { targetVelocityReachedEventInvokeCount = value; }
    }

    public float DefaultVelocity
    {
        get { return defaultVelocity; }
        set { defaultVelocity = value; }
    }

    public float DeltaVelocity
    {
        get { return deltaVelocity; }
        set { deltaVelocity = value; }
    }

    public float TargetVelocity
    {
        get { return targetVelocity; }
        set { targetVelocity = value; }
    }

    // bool funcs for target velocity reached
    private bool GreaterThan(float f1, float f2)
    {
        return f1 > f2;
    }

    private bool LessThan(float f1, float f2)
    {
        return f1 < f2;
    }

    private void Validate()
    {
        velocity = transform.forward * defaultVelocity;
        floatVelocity = defaultVelocity;
        // Decelerating or equal speeds keep LessThan. Example: with default 10 and target 4, the
        // target counts as reached once the speed drops below 4.
        AExceededB = LessThan; // default
        if (defaultVelocity < targetVelocity)
        {
            // Accelerating case. Example: with default 2, target 10 and delta 4 per second, the
            // speed reaches 10 after about 2 seconds, but it is clamped only on the first frame it
            // goes above 10.
            AExceededB = GreaterThan;
        }
    }

    private void OnValidate()
    {
        Validate();
    }

    protected override void Start()
    {
        Validate();
        base.Start();

        if (startEvent != null)
        {
            // Invoke looks the method up by its string name, so renaming InvokeStartEvent stops it
            // from being called.
            Invoke("InvokeStartEvent", startEventDelay);
        }
    }

    protected override void Update()
    {
        deltaTime = GameTime.deltaTime;

        if (_timeScaleController != null)
        {
            // When a time scale controller is present, its clamped delta replaces the global game
            // delta.
            deltaTime = GameTime.ClampDeltaTime(_timeScaleController.deltaTime);
        }

        elapsedTime += deltaTime;

        if (autoDestroy && elapsedTime >= life)
        {
            // Returns at once so a killed projectile does not move this frame.
            Kill(null, true);
            return;
        }

        if (!autoMove)
        {
            return;
        }

        // Once targetVelocityReached is true, the speed stays fixed. Clearing the flag through the
        // property restarts the speed change from the clamped speed.
        if (variableVelocity && !targetVelocityReached)
        {
            floatVelocity += deltaVelocity * deltaTime;
            if (AExceededB(floatVelocity, targetVelocity))
            {
                floatVelocity = targetVelocity;
                targetVelocityReached = true;

                if (targetVelocityReachedEvent != null && targetVelocityReachedEventInvokeCount > 0)
                {
                    Invoke("InvokeTargetVelocityReachedEvent", targetVelocityReachedEventDelay);
                    // The counter drops by one each time the target is reached. With the default
                    // of 1, the event is scheduled only once, even if the speed change is
                    // restarted.
                    targetVelocityReachedEventInvokeCount--;
                }
            }
            // The direction follows the current forward every frame, so turning the transform also
            // turns a projectile whose speed is changing. When the speed is not changing, velocity
            // keeps whatever value was last set.
            velocity = transform.forward * floatVelocity;
        }

        transform.position += velocity * deltaTime;
    }

    #region Invoker Methods

    public void InvokeStartEvent()
    {
        startEvent.Invoke();
    }

    public void InvokeTargetVelocityReachedEvent()
    {
        targetVelocityReachedEvent.Invoke();
    }

    #endregion
}
