/*
 * Charge attack state for the walker, run in three phases. First it turns toward the target until
 * within chargeRangeAngle. Then it accelerates along its facing toward a destination fixed at that
 * moment, so a moving target does not bend the charge. Finally it brakes to a stop and returns to
 * Idle. Losing the target exits to Idle in any phase, and end clears velocity, thrusters and
 * sparks.
 */
using UnityEngine;
using Prime31.StateKit;

public class EnemyCodeAssaultWalker_Charge : SKState<EnemyCodeAssaultWalker>
{
    private bool readyToCharge;
    private bool isBraking;
    private float elapsedChargeTime;
    private Vector3 chargeDestination;

    public override void begin()
    {
        base.begin();
        readyToCharge = false;
        isBraking = false;
        elapsedChargeTime = 0f;
    }

    public override void end()
    {
        base.end();
        _context.velocity = Vector3.zero;
        _context.ToggleThrusters(false);
        _context.ToggleGroundSparks(false);
    }

    private void ExitState()
    {
        _context.stateMachine.changeState<EnemyCodeAssaultWalker_Idle>();
    }

    public override void update(float deltaTime)
    {
        Entity currentTarget = _context.currentTarget;

        if (currentTarget == null)
        {
            ExitState();
            return;
        }

        if (!readyToCharge)
        {
            _context.LookAt(currentTarget.transform.position, true);

            Vector3 direction = currentTarget.transform.position - _context.transform.position;
            direction.y = 0f;
            float angle = Vector3.Angle(direction, _context.transform.forward);

            if (angle < _context.chargeRangeAngle)
            {
                readyToCharge = true;
            }

            if (readyToCharge)
            {
                // The charge stops short of the target by chargeStopRange: a target 12 away with a
                // stop range of 4 gives an 8-unit charge. If the target is already inside the stop
                // range, chargeDistanceMin is used instead.
                float distance = direction.magnitude - _context.chargeStopRange;
                
                if (distance <= 0f)
                {
                    distance = _context.chargeDistanceMin;
                }

                this.chargeDestination = _context.transform.position + 
                    _context.transform.forward * distance;
                this.chargeDestination.y = _context.transform.position.y;

                _context.animationController.StopWalking();
                _context.ToggleThrusters(true);
                _context.ToggleGroundSparks(true);
                AudioManager.PlaySound(_context.chargeSound);
            }
            else
            {
                _context.animationController.StartWalking(1f);
                _context.ToggleGroundSparks(true);
            }
        }
        else if (!isBraking)
        {
            // Velocity grows by chargeAccel per second along the facing and is clamped to
            // chargeSpeedMax; the walker then turns to face its own motion.
            _context.velocity += _context.transform.forward * _context.chargeAccel * GameTime.deltaTime;

            if (_context.velocity.sqrMagnitude > Mathf.Pow(_context.chargeSpeedMax, 2))
            {
                _context.velocity = _context.velocity.normalized * _context.chargeSpeedMax;
            }

            _context.LookAt(_context.transform.position + _context.velocity, true);

            Vector3 distanceVector = this.chargeDestination - _context.transform.position;
            distanceVector.y = 0f;

            // Braking starts on whichever comes first: getting within chargeBrakeDistance of the
            // destination, or charging for longer than chargeDuration.
            if (distanceVector.sqrMagnitude < Mathf.Pow(_context.chargeBrakeDistance, 2))
            {
                isBraking = true;
            }

            if (!isBraking)
            {
                this.elapsedChargeTime += GameTime.deltaTime;

                if (this.elapsedChargeTime > _context.chargeDuration)
                {
                    isBraking = true;
                }
            }
        }
        else
        {
            // The Lerp removes a fraction chargeBrakeSpeed × deltaTime of the remaining velocity
            // each frame, so velocity only approaches zero; the chargeStopSpeed cutoff is what
            // ends the state.
            _context.velocity = Vector3.Lerp(_context.velocity, Vector3.zero,
                _context.chargeBrakeSpeed * GameTime.deltaTime);

            if (_context.velocity.sqrMagnitude < Mathf.Pow(_context.chargeStopSpeed, 2))
            {
                _context.velocity = Vector3.zero;
                ExitState();
            }
        }
    }
}
