/*
 * Runs a hovering enemy that flies toward a target position. Once its target is within
 * attractionDistance horizontally, it stops and switches on a magnetic field that pulls nearby
 * entities in. Each frame, Update runs targeting, the hover adjustment, the inherited movement
 * step and then the pull, in that order. ToggleMagneticField keeps the particle effect, its sound
 * and the damage trigger in step. While immobilized the droid only receives a downward force, and
 * hurt frames skip all updates.
 */
using UnityEngine;

public class EnemyCodeMagneticDroid : GenericEnemy
{
    public float accel = 10.0f;
    public float maxSpeed = 10.0f;
    public float drag = 10.0f;
    public ParticleSystem magneticFieldEffect;
    public DamageTrigger magneticFieldDamageTrigger;
    public float hoverHeight = 3.0f;
    public float damping = 1.0f;
    public float fallingForce = 10.0f;
    public float attractionDistance = 5.0f;
    public float attractionForce = 10.0f;

    bool isMagneticFieldActivated;

    AudioSource magneticFieldSound;

    protected override void Start ()
    {       
        // The sound sits on the effect's own object and may be absent, which ToggleMagneticField
        // allows for by checking it for null.
        magneticFieldSound = magneticFieldEffect.GetComponent<AudioSource>();

        base.Start();
    }

    protected override void Update ()
    {           
        if (isImmobilize)
        {
            UpdateFalling();
            return;
        }

        if (isHurt)
        {
            return;
        }

        if (GameManager.instance.gameState != GameState.Started) return;

        base.Update ();

        UpdateAction ();
        UpdateHovering ();
        UpdateMovement ();
        UpdateMagneticAttraction();   
    }

    protected virtual void UpdateAction ()
    {
        bool shouldMove = false;
        
        // Steering and the field are decided separately. The droid faces and flies toward
        // currentTargetPosition, but a target within attraction range overrides movement, so it
        // holds position while the field is on.
        if (currentTargetPosition != null)
        {
            shouldMove = true;

            LookAt(currentTargetPosition.Value, true);
        }

        if (currentTarget != null)
        {                               
            Vector3 posDiff = currentTarget.transform.position - transform.position;
            posDiff.y = 0;

            // Squared horizontal distance is compared with squared range, so attractionDistance 5
            // means 25. Height difference is ignored.
            if (posDiff.sqrMagnitude <= Mathf.Pow(attractionDistance, 2))
            {
                shouldMove = false;

                ToggleMagneticField(true);
            }
            else
            {
                ToggleMagneticField(false);
            }
        }
        else
        {
            ToggleMagneticField(false);
        }

        if (shouldMove)
        {
            velocity += transform.forward * accel * GameTime.deltaTime;
            
            if (velocity.sqrMagnitude > maxSpeed * maxSpeed)
            {
                velocity = velocity.normalized * maxSpeed;
            }
        }
        else
        {
            // When not moving, this drag also shrinks the vertical component used by the hover
            // step.
            Vector3 slowdownVelocity = velocity * drag * GameTime.deltaTime;

            if (slowdownVelocity.sqrMagnitude > velocity.sqrMagnitude)
            {
                velocity = Vector3.zero;                    
            }
            else
            {
                velocity -= slowdownVelocity;
            }
        }
    }

    void UpdateHovering ()
    {
        float targetHeight = hoverHeight;

        if (hitGround)
        {
            targetHeight = groundHit.point.y + hoverHeight;
        }

        // Moves toward hoverHeight above the ground, or toward hoverHeight as an absolute height
        // when no ground is hit.
        float verticalVelocity = velocity.y;

        // Adds vertical speed in proportion to the height error. With target 3, current height 1,
        // damping 1 and deltaTime 0.02, this adds 0.04 per frame. The added speed turns negative
        // only after the droid passes the target height.
        verticalVelocity += (targetHeight - transform.position.y) * damping * GameTime.deltaTime;

        var newVelocity = velocity;

        newVelocity.Set(velocity.x, verticalVelocity, velocity.z);

        velocity = newVelocity;
    }

    void UpdateMagneticAttraction ()
    {
        if (!isMagneticFieldActivated) return;

        if (potentialTargets.Count <= 0) return;

        for (int i = 0; i < potentialTargets.Count; i++)
        {
            Entity entity = potentialTargets[i];

            if (entity == null) continue;

            if (!entity.gameObject.activeInHierarchy) continue;

            Vector3 posDiff = transform.position - entity.transform.position;
            posDiff.y = 0;

            // The pull has the same strength at any distance and points horizontally toward the
            // droid. An entity at the same horizontal spot gets zero. ForceMode.Force applies it
            // on every frame the field is on.
            Vector3 attractionForceToTarget = posDiff.normalized * attractionForce;

            entity.AddForce(attractionForceToTarget, ForceMode.Force);
        }
    }

    /// <summary>
    /// The effect is started or stopped only when its state changes, so calling this every frame
    /// does not restart it. The sound and damage trigger follow the effect's isPlaying rather than
    /// the argument.
    /// </summary>
    void ToggleMagneticField (bool active)
    {
        isMagneticFieldActivated = active;

        if (isMagneticFieldActivated)
        {
            if (!magneticFieldEffect.isPlaying) magneticFieldEffect.Play();
        }
        else
        {
            if (magneticFieldEffect.isPlaying) magneticFieldEffect.Stop();
        }

        if (magneticFieldSound != null)
        {
            if (magneticFieldEffect.isPlaying)
            {
                if (!magneticFieldSound.isPlaying) magneticFieldSound.Play();
            }
            else
            {
                magneticFieldSound.Stop();
            }
        }

        magneticFieldDamageTrigger.gameObject.SetActive(magneticFieldEffect.isPlaying);
    }

    void StopMovement ()
    {
        velocity = Vector3.zero;

        _rigidbody.velocity = velocity;
    }

    void UpdateFalling ()
    {
        Vector3 velocity = Vector3.down * fallingForce * Time.deltaTime;

        _rigidbody.AddForce(velocity);
    }

    public override void OnHurt (Entity attacker, bool shouldCancelAction)
    {
        base.OnHurt (attacker, shouldCancelAction);
    }

    protected override void OnStatusEffectAdded (StatusEffect effect)
    {
        base.OnStatusEffectAdded (effect);

        // Turns the field off and zeroes both the tracked and the rigidbody velocity at once,
        // since Update then only applies the falling force.
        if (isImmobilize)
        {
            ToggleMagneticField(false);
            StopMovement();
        }
    }

    protected override void OnGameCompletedOrGameOver ()
    {
        base.OnGameCompletedOrGameOver ();

        // Switches the field's effect, sound and damage trigger off together.
        ToggleMagneticField(false);
    }
}
