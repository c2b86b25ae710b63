/*
 * Boss enemy built on a StateKit state machine that starts in EnemyCodeBoss_Start and moves
 * between states through the public ChangeState wrappers. Its lock attack charges and fires every
 * child LaserWeapon while Update spins the objLasers anchor. Lock timings are scheduled with
 * Invoke, and each lock gets a shorter charge and a longer firing time. Melee and range points are
 * counters that the Normal state checks against their thresholds.
 */
using UnityEngine;
using Prime31.StateKit;

public class EnemyCodeBoss : GenericEnemy
{
    public LaserWeapon[] lasers;
    public SKStateMachine<EnemyCodeBoss> stateMachine { get; private set; }

    //lock mode
    public bool isLockAttacking;
    public GameObject objLasers;//anchor
    public float amLockLaserAnchorOffset = 0.5f;
    public float lockSpinVel;
    public float lockSpinAccel = 10;
    public float lockSpinSlowThres = 0.75f;
    public float lockSpinVelMax = 200;
    public bool lockSpin;

    public float lockLaserDuration = 10f;
    public float lockLaserDurationIncrement = 0.4f;
    public float lockLaserDurationMax = 12f;
    public float lockLaserChargeTime = 2f;
    public float lockLaserChargeDecrement = 0.2f;
    public float lockLaserChargeTimeMin = 1f;

    public bool DEBUGActivateLock;

    // Gameplay states
    public int meleePoint = 0;
    public int meleePointThreshold = 100;
    public int rangePoint = 0;
    public int rangePointThreshold = 100;

    public bool shouldStayGrounded = true;

    public float accel = 10f;
    public float drag = 10f;

    protected override void Start()
    {
        base.Start();
        lasers = GetComponentsInChildren<LaserWeapon>();

        stateMachine = new SKStateMachine<EnemyCodeBoss>(this, new EnemyCodeBoss_Start());
        stateMachine.addState(new EnemyCodeBoss_Detect());
        stateMachine.addState(new EnemyCodeBoss_AtkModeLock());
        stateMachine.addState(new EnemyCodeBoss_AtkModeMelee());
        stateMachine.addState(new EnemyCodeBoss_AtkModeRange());
        stateMachine.addState(new EnemyCodeBoss_AtkModeHarass());
        stateMachine.addState(new EnemyCodeBoss_AtkModeCross());
        stateMachine.addState(new EnemyCodeBoss_Normal());
    }

    protected override void Update()
    {
        base.Update();

        // StartLock clears this flag only when it schedules the end of the lock, so a default call
        // fires once.
        if (DEBUGActivateLock)
            StartLock();

        // Spin speed grows by lockSpinAccel per second only while it lies in [0, lockSpinVelMax),
        // is then clamped to that range, and turns objLasers about Y in degrees per second. From
        // rest with the defaults it reaches 75 at 7.5 s, when the acceleration is inverted and the
        // speed falls back at the same rate.
        if (isLockAttacking)
        {
            //lock spin
            if (lockSpinVel < lockSpinVelMax && lockSpinVel >= 0)
                lockSpinVel += lockSpinAccel * Time.deltaTime;
            if (lockSpinVel >= lockSpinVelMax)
                lockSpinVel = lockSpinVelMax;
            if(lockSpinVel < 0)
                lockSpinVel = 0;

            objLasers.transform.Rotate(Vector3.up * lockSpinVel * Time.deltaTime);
        }
    }

    #region stateMachine functions
    public void ChangeStateDetect()
    {
        stateMachine.changeState<EnemyCodeBoss_Detect>();
    }

    public void ChangeStateLock()
    {
        stateMachine.changeState<EnemyCodeBoss_AtkModeLock>();
    }

    public void ChangeStateMelee()
    {
        stateMachine.changeState<EnemyCodeBoss_AtkModeMelee>();
    }

    public void ChangeStateRange()
    {
        stateMachine.changeState<EnemyCodeBoss_AtkModeRange>();
    }

    public void ChangeStateHarass()
    {
        stateMachine.changeState<EnemyCodeBoss_AtkModeHarass>();
    }

    public void ChangeStateCross()
    {
        stateMachine.changeState<EnemyCodeBoss_AtkModeCross>();
    }

    public void ChangeStateNormal()
    {
        stateMachine.changeState<EnemyCodeBoss_Normal>();
    }
    #endregion

    #region lock mode functions
    /// <summary>
    /// isLockAttacking is set inside the loop, so with an empty lasers array it stays false and
    /// nothing spins.
    /// </summary>
    public void StartLock(bool invokeEndLock = true)
    {
        if (lasers != null)
        {
            foreach (LaserWeapon lsr in lasers)
            {
                lsr.chargeDuration = lockLaserChargeTime;
                lsr.Activate();
                isLockAttacking = true;
            }
            // Charge time drops by 0.2 per lock down to 1: 2, 1.8, 1.6 … 1.0. The drop happens
            // before the Invokes below, so the first lock charges the lasers for 2 s while the
            // spin trigger and EndLock use 1.8 s.
            lockLaserChargeTime -= lockLaserChargeDecrement;
            lockLaserChargeTime = lockLaserChargeTime < lockLaserChargeTimeMin ? lockLaserChargeTimeMin : lockLaserChargeTime;

            lockSpinAccel = Mathf.Abs(lockSpinAccel);
            // Invoke finds these methods by name, so renaming LockSpinTrigger, LockInvertSpinAccel
            // or EndLock breaks the scheduling without a compile error.
            Invoke("LockSpinTrigger", lockLaserChargeTime);

            if (invokeEndLock)
            {
                Invoke("LockInvertSpinAccel", lockLaserDuration * 0.75f);
                Invoke("EndLock", lockLaserDuration + lockLaserChargeTime);
                // Each lock lasts 0.4 s longer than the one before, capped at 12: locks run 10,
                // 10.4, … and 12 from the sixth on.
                lockLaserDuration += lockLaserDurationIncrement;
                lockLaserDuration = lockLaserDuration > lockLaserDurationMax ? lockLaserDurationMax : lockLaserDuration;
                DEBUGActivateLock = false;
            }
        }
    }

    public void EndLock()
    {
        if (lasers != null)
        {
            foreach (LaserWeapon lsr in lasers)
            {
                lsr.Deactivate();
                isLockAttacking = false;
            }
        }
        LockSpinTrigger(false);
    }

    void LockInvertSpinAccel()
    {
        // This sign is not reset here; StartLock makes the acceleration positive again for the
        // next lock attack.
        lockSpinAccel *= -1;
    }

    void LockSpinTrigger(bool val = true)
    {
        lockSpin = val;
    }
    #endregion
}
