/*
 * Moves a character each frame through a CharacterController. Update turns input into a
 * camera-relative planar direction, then folds acceleration, drag, gravity and speed caps into
 * velocity. It adds a decaying external force, moves the mover, and probes the ground below.
 * Changes in grounded state fire the landing and leaving-ground handlers; leaving ground may
 * launch a platform leap, and a forward probe makes small hops onto low ledges. Dash and hover are
 * timed states that public calls start and Update advances, guarded by lock flags cleared on
 * landing or disable. LateUpdate saves the grounded flag so the next GroundCheck can see
 * transitions.
 */
using UnityEngine;
using System;

public class EntityCharacterController : MonoBehaviour
{
    public EntityActionController playerActionController;
    public EntityAnimatorController playerAnimatorController;
    public CharacterController mover;
    public Rigidbody attachedRigidbody;
    public CapsuleCollider physicsCollider;
    public Transform groundCheckOrigin;

    /// <summary>
    /// Every force passed to AddForce is divided by this, so a mass of 2 halves the resulting
    /// velocity change.
    /// </summary>
    public float mass = 1f;
    public float radius = 0.25f;

    /// <summary>
    /// Base planar acceleration per second. UpdateMovement scales it by the air multiplier, then by
    /// speedMultiplier, then by the pushing multiplier or, only when not pushing, the attacking
    /// one.
    /// </summary>
    public float planarAccel = 55f;
    public float planarAccelMultiplierInAir = 0.7f;
    public float planarAccelMultiplierWhilePushingObject = 0.4f;
    public float planarAccelMultiplierWhileAttacking = 0.01f;

    public float maxPlanarSpeed = 20f;
    /// <summary>
    /// Extra acceleration when input opposes current motion: the boost is accel * t *
    /// reactivityPercent, where t is 0 moving straight ahead, 0.5 sideways and 1 straight back.
    /// With 1, reversing doubles acceleration.
    /// </summary>
    public float reactivityPercent = 1f;

    /// <summary>
    /// UpdatePlayerState compares this directly with the squared planar speed, so the default 3
    /// means running above about 1.73 units per second.
    /// </summary>
    public float minPlanarSpeedForRunning = 3f;
    /// <summary>
    /// Fraction of planar velocity removed per second. At 10 with a 0.016 s frame, 16 percent is
    /// removed.
    /// </summary>
    public float planarDrag = 10f;

    /// <summary>
    /// Caps the magnitude of vertical velocity both upward and downward.
    /// </summary>
    public float maxVerticalSpeed = 30f;
    public float gravityScale = 2f;
    public float faceRotationSpeed = 20f;
    public float faceRotationSpeedMultiplierWhileAttacking = 0.2f;
    public bool lockMovementDirection = false;
    /// <summary>
    /// Only used when lockMovementDirection is set: input is snapped to this axis or its reverse,
    /// or dropped.
    /// </summary>
    public Vector3 allowedMovementDirection;

    /// <summary>
    /// All bits set by default, so every layer counts as ground.
    /// </summary>
    public LayerMask platformLayers = unchecked((int)0xffffffff);
    public float groundCheckRadius = 0.25f;
    public float groundCheckDistance = 1.5f;
    /// <summary>
    /// A ground hit closer than this gap below groundCheckOrigin counts as grounded; farther hits
    /// within groundCheckDistance only set hitGround.
    /// </summary>
    public float groundedDistance = 0.12f;

    public LayerMask hoppableObjectLayers = unchecked((int)0xffffffff);
    public float platformHopHeight = 1.2f;
    public float minPlatformHeightForHopping = 0.2f;
    public float maxPlatformHeightForHopping = 1f;
    public float hopSpaceCheckRadius = 0.2f;
    public float hopSpaceCheckDistance = 0.5f;
    /// <summary>
    /// The hit normal dotted with forward must be at or below this. -0.7 accepts walls turned up to
    /// about 45 degrees from facing the character.
    /// </summary>
    public float maxHopDirectionDot = -0.7f; // Walls/objects that faces away from this dot will be ignored

    public float platformLeapHeight = 1.2f;
    public float platformLeapForce = 7f;
    public float dashLeapHeightMultiplier = 1f;
    public float dashLeapForceMultiplier = 1f;
    public float minRunElapsedTimeToLeap = 0.1f;
    /// <summary>
    /// minPlanarSpeedToLeap is not read by the leap code shown here; the leap relies on isRunning
    /// and runElapsedTime.
    /// </summary>
    public float minPlanarSpeedToLeap = 2f;
    public float minPlatformHeightToLeap = 1f;
    public float platformHeightCheckDistance = 1f;

    public float dashForce = 20f;
    public float dashAccel = 50f;
    public float dashDuration = 0.3f;
    /// <summary>
    /// Measured against Time.realtimeSinceStartup, so time scaling does not shorten or lengthen it.
    /// </summary>
    public float minDashInterval = 0.3f;

    public float hoverJumpHeight = 1f;
    public float hoverDuration = 2f;

    public float minDotToAllowedMovementDirection = 0.7f;
    /// <summary>
    /// AddForce clamps the planar external force to this magnitude.
    /// </summary>
    public float maxExternalForce = 100f;
    public float externalForceDrag = 7f;
    public float externalForceDragOnGrounded = 10f;

    /// <summary>
    /// While descending, ground found closer than this does not count as falling.
    /// </summary>
    public float minFallingHeight = 0.5f;

    public bool shouldProcessInput = true;
    public bool canControl = true;
    public bool canJump = true;
    public bool canRotate = true;
    public bool canMove = true;
    /// <summary>
    /// When false, velocity is still integrated and desiredMovement computed, but the mover is not
    /// moved. TogglePhysics clears it.
    /// </summary>
    public bool updateMover = true;
    public bool applyGravity = true;
    public bool checkGrounded = true;
    public float speedMultiplier = 1f;

    public event Action LandedEvent;

    /// <summary>
    /// Self-driven velocity, integrated by UpdateMovement and overwritten by jumps and dashes.
    /// </summary>
    public Vector3 velocity;
    /// <summary>
    /// Treated as an extra velocity: it is added to velocity for movement and decays by drag each
    /// frame. AddForce never adds a vertical part to it.
    /// </summary>
    public Vector3 externalForce;

    private Vector2 inputDirection;
    private Vector3 planarMovementDirection;
    /// <summary>
    /// Written in LateUpdate, so during Update it holds last frame's grounded result.
    /// </summary>
    private bool isGroundedPreviously;

    private bool hitGround;
    private Vector3 groundHitPoint;
    private Collider groundHitCollider;
    /// <summary>
    /// Gap from groundCheckOrigin to the ground hit. It is reset to 0 when nothing is hit but left
    /// stale while rising.
    /// </summary>
    private float groundHitDistance;
    private float slopeAngle;

    private float runElapsedTime;

    private bool isRunning;
    private bool isFalling;

    private float dashStartTime;
    private float elapsedDashTime;
    private bool dashStartInAir;
    private bool dashLocked;

    private float elapsedHoverTime;
    private bool hoverLocked;

    private float gravityFactor = 1f;

    protected TimeScaleController _timeScaleController;

    private bool _isGrounded;

    /// <summary>
    /// The time scale controller's delta, passed through GameTime.ClampDeltaTime each unpaused
    /// Update; every timer and integration step in this class uses it.
    /// </summary>
    public float deltaTime
    {
        get;
        protected set;
    }

    public bool isDashing
    {
        get;
        set;
    }

    public bool isHovering
    {
        get;
        set;
    }

    public bool isPushingOrPullingObject
    {
        get;
        set;
    }

    public bool isAttacking
    {
        get;
        set;
    }

    public GrabbableObject carriedObject
    {
        get;
        set;
    }

    public Vector3 desiredMovement
    {
        get;
        set;
    }

    public Vector3 deltaMovement
    {
        get;
        set;
    }

    /// <summary>
    /// Example: with Physics.gravity of (0, -9.81, 0), scale 2 and factor 1, this gives (0, -19.62,
    /// 0).
    /// </summary>
    public Vector3 gravity
    {
        get
        {
            return Physics.gravity * gravityScale * gravityFactor;
        }
    }

    public bool isGrounded
    {
        get
        {
            return this._isGrounded;
        }
        set
        {
            this._isGrounded = value;
        }
    }

    /// <summary>
    /// True when the planar direction is longer than 0.1; UpdateFaceDirection uses the same
    /// threshold.
    /// </summary>
    public bool hasMovementInput
    {
        get
        {
            return this.planarMovementDirection.sqrMagnitude > 0.1f * 0.1f;
        }
    }

    /// <summary>
    /// Requires a TimeScaleController on the same GameObject, which Update also reads every frame.
    /// </summary>
    void Start()
    {
        _timeScaleController = GetComponent<TimeScaleController>();
        _timeScaleController.UpdateModeChangedEvent += OnUpdateModeChanged;
    }

    /// <summary>
    /// Clears the dash and hover locks so a re-enabled character can dash and hover again without
    /// landing first.
    /// </summary>
    void OnDisable()
    {
        dashStartInAir = false;
        dashLocked = false;
        hoverLocked = false;
    }

    /// <summary>
    /// The order matters: movement uses last frame's grounded state, the hop probe runs before
    /// GroundCheck, and player state reads the fresh ground result. Dash and hover changes made
    /// after movement take effect next frame.
    /// </summary>
    protected virtual void Update()
    {
        // While paused, deltaTime is not refreshed and nothing moves or animates.
        if (Singleton<GameManager>.instance.isPaused)
        {
            return;
        }

        bool isPlaying = (Singleton<GameManager>.instance.gameState == GameState.Started);
        deltaTime = GameTime.ClampDeltaTime(_timeScaleController.deltaTime);

        if (canControl && isPlaying)
        {
            if (shouldProcessInput)
            {
                ProcessMovementInput();
            }
        }
        else
        {
            // Clears stale input so an uncontrollable or non-playing character is not steered by
            // last frame's direction.
            inputDirection = Vector2.zero;
            planarMovementDirection = Vector3.zero;
        }

        UpdateMovement();
        ProcessPlatformHop();

        if (checkGrounded)
        {
            GroundCheck();
        }

        UpdatePlayerState();
        UpdateFaceDirection();

        if (canControl && isPlaying && playerActionController != null)
        {
            playerActionController.UpdateAction();
        }

        if (isDashing)
        {
            UpdateDash();
        }

        if (isHovering)
        {
            UpdateHover();
        }

        UpdateAnimator();
    }

    void LateUpdate()
    {
        isGroundedPreviously = isGrounded;
    }

    private void ProcessMovementInput()
    {
        if (Singleton<GameInput>.instance.enableInput == false)
        {
            inputDirection = Vector2.zero;
            planarMovementDirection = Vector3.zero;
            return;
        }

        // The controller id comes from playerActionController, so input reading needs that
        // reference.
        inputDirection = Singleton<GameInput>.instance.GetMovementInputAxis(playerActionController.GetInputControllerId());
        planarMovementDirection = GameInput.ConvertInputDirectionToWorldDirectionInView(inputDirection, MainCameraController.mainCameraTransform);

        // With canMove false the direction is kept for facing, but UpdateMovement ignores it and
        // the axis lock is skipped.
        if (canMove == false)
        {
            return;
        }

        if (lockMovementDirection)
        {
            // Example with allowed axis (1,0,0): input (0.8,0,0.6) gives a dot of 0.8, above 0.7,
            // so it snaps to the axis. Input (0.6,0,0.8) passes neither test and becomes zero.
            float dot = Vector3.Dot(planarMovementDirection, allowedMovementDirection);
            float dotReversed = Vector3.Dot(planarMovementDirection, -allowedMovementDirection);

            if (dot > minDotToAllowedMovementDirection)
            {
                planarMovementDirection = allowedMovementDirection;
            }
            else if (dotReversed > minDotToAllowedMovementDirection)
            {
                planarMovementDirection = -allowedMovementDirection;
            }
            else
            {
                planarMovementDirection = Vector3.zero;
            }
        }
    }

    void UpdateMovement()
    {
        Vector3 planarVelocity = new Vector3(velocity.x, 0f, velocity.z);
        Vector3 verticalVelocity = new Vector3(0f, velocity.y, 0f);

        // Drag is computed from velocity before this frame's acceleration is added.
        Vector3 planarMovementVelocity = planarDrag * planarVelocity * deltaTime;

        // Avoid reversing the direction
        if (planarMovementVelocity.sqrMagnitude > planarVelocity.sqrMagnitude)
        {
            // Example: drag 10 with a 0.15 s frame would remove 1.5 times the velocity, so it is
            // clamped to remove exactly the velocity and stop.
            planarMovementVelocity = planarVelocity;
        }

        // Process movement input
        if (canMove)
        {
            float accel = isGrounded ? planarAccel : planarAccel * planarAccelMultiplierInAir;
            accel *= speedMultiplier;

            if (isPushingOrPullingObject)
            {
                accel *= planarAccelMultiplierWhilePushingObject;
            }
            else if (isAttacking)
            {
                accel *= planarAccelMultiplierWhileAttacking;
            }

            if (!lockMovementDirection)
            {
                // From standstill, normalized gives zero, so the dot is 0, t is 0.5, and
                // acceleration is 1.5 times base with reactivity 1.
                float dot = Vector3.Dot(planarMovementDirection, planarVelocity.normalized); //1 to -1
                float t = -(dot * 0.5f) + 0.5f; // 0 to 1
                accel += accel * t * reactivityPercent;
            }

            Vector3 planarMovementAcceleration = planarMovementDirection * accel * deltaTime;
            planarVelocity += planarMovementAcceleration;
        }

        planarVelocity -= planarMovementVelocity;

        // The cap scales with speedMultiplier: maximum 20 at multiplier 0.5 gives 10.
        float maxSpeedAffectedByMultiplier = maxPlanarSpeed * speedMultiplier;

        // Limit speed
        if (planarVelocity.sqrMagnitude > maxSpeedAffectedByMultiplier * maxSpeedAffectedByMultiplier)
        {
            planarVelocity = planarVelocity.normalized * maxSpeedAffectedByMultiplier;
        }

        if (applyGravity)
        {
            // Gravity is skipped only during a dash that began in the air; ground dashes still
            // fall.
            if (isDashing == false || dashStartInAir == false)
            {
                verticalVelocity += gravity * deltaTime;
            }
        }

        // Limit speed
        if (verticalVelocity.sqrMagnitude > (maxVerticalSpeed * maxVerticalSpeed))
        {
            verticalVelocity = verticalVelocity.normalized * maxVerticalSpeed;
        }

        velocity = planarVelocity + verticalVelocity;

        if (hasMovementInput)
        {
            if (isGrounded || isGroundedPreviously)
            {
                if (velocity.y < 0f)
                {
                    if (slopeAngle > 0.1f)
                    {
                        // Move to top of ground
                        Vector3 groundOffset = -transform.up * (groundHitDistance + 0.1f);
                        // Over one frame this offset moves down by groundHitDistance plus 0.1, for
                        // example 0.15 for a 0.05 gap. It keeps the character pressed onto sloped
                        // ground while walking; GroundCheck zeroes slopeAngle at flat-topped edges
                        // so this is skipped there.
                        velocity += groundOffset / deltaTime;
                    }
                }
            }
        }

        // externalForce is added as a velocity, so knockback moves the character without changing
        // velocity.
        desiredMovement = (velocity + externalForce) * deltaTime;

        if (updateMover)
        {
            MoveTo(transform.position + desiredMovement);
        }

        // The grounded state used here is still last frame's GroundCheck result.
        if (isGrounded)
        {
            if (velocity.y < 0f)
            {
                velocity.y = 0f;
            }

            if (externalForce.y < 0f)
            {
                externalForce.y = 0f;
            }
        }

        // External force decays faster on the ground (10 per second) than in the air (7). It snaps
        // to zero rather than overshooting into reverse.
        float externalForceDragAccel = isGrounded ? externalForceDragOnGrounded : externalForceDrag;
        Vector3 externalForceDragAmount = externalForce * externalForceDragAccel * deltaTime;

        // Avoid reversing the direction
        if (externalForceDragAmount.sqrMagnitude > externalForce.sqrMagnitude)
        {
            externalForce = Vector3.zero;
        }
        else
        {
            externalForce -= externalForceDragAmount;
        }
    }

    /// <summary>
    /// Only persists while shouldProcessInput is false; otherwise the next Update overwrites or
    /// zeroes it.
    /// </summary>
    public void SetPlanarMovementDirection(Vector3 direction)
    {
        this.planarMovementDirection = direction;
    }

    /// <summary>
    /// Moves by the difference, so the CharacterController resolves collisions. With a carried
    /// object, it probes forward by the object's offset, then returns to the pre-probe position
    /// shifted by whatever part of the probe collision blocked. For example, an offset of 1 blocked
    /// after 0.7 leaves the character 0.3 further back.
    /// </summary>
    public void MoveTo(Vector3 position)
    {
        Vector3 startingPosition = transform.position;
        Vector3 moveToVector = position - transform.position;

        this.mover.Move(moveToVector);

        if (this.carriedObject != null)
        {
            Vector3 currentPosition = this.transform.position;
            Vector3 relocateCarriedObjectVector = this.transform.forward * this.carriedObject.collisionCheckOffset;

            this.mover.Move(relocateCarriedObjectVector);

            Vector3 hitboxCollisionVector = this.transform.position - (currentPosition + relocateCarriedObjectVector);
            this.transform.position = currentPosition + hitboxCollisionVector;
        }

        // Actual displacement after collisions, which can differ from desiredMovement.
        this.deltaMovement = transform.position - startingPosition;
    }

    public void LookAtDirection(Vector3 lookDirection)
    {
        lookDirection.y = 0f;
        // The vertical part is dropped so the character only turns about its up axis.
        transform.rotation = Quaternion.LookRotation(lookDirection, transform.up);
    }

    private void UpdateFaceDirection()
    {
        if (canRotate == false)
        {
            return;
        }

        // Without meaningful input the current facing is kept.
        if (this.planarMovementDirection.sqrMagnitude < 0.1f * 0.1f)
        {
            return;
        }

        Vector3 direction = this.planarMovementDirection;
        float rotationSpeed = this.faceRotationSpeed;

        if (this.isAttacking)
        {
            rotationSpeed *= faceRotationSpeedMultiplierWhileAttacking;
        }

        // Lerp closes a fraction of the remaining angle each frame: 20 times 0.016 is 0.32.
        // Quaternion.Lerp clamps the factor at 1.
        transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(direction, transform.up), rotationSpeed * deltaTime);
    }

    private void UpdatePlayerState()
    {
        isRunning = false;
        isFalling = false;

        if (this.isGrounded == false && this.velocity.y < 0f)
        {
            // Falling requires descending while airborne, and either no ground within the probe or
            // ground farther than minFallingHeight. Descending 0.3 above ground is not falling.
            if ((this.hitGround == false) || this.groundHitDistance > this.minFallingHeight)
            {
                this.isFalling = true;
            }
        }

        if (this.isFalling == false)
        {
            Vector3 planarVelocity = new Vector3(velocity.x, 0f, velocity.z);
            this.isRunning = planarVelocity.sqrMagnitude > minPlanarSpeedForRunning;
        }

        if (this.isRunning)
        {
            // Accumulated run time that ProcessPlatformLeap requires before a leap.
            runElapsedTime += deltaTime;
        }
        else
        {
            runElapsedTime = 0f;
        }
    }

    private void UpdateAnimator()
    {
        if (playerAnimatorController != null)
        {
            playerAnimatorController.animator.speed = speedMultiplier;
            playerAnimatorController.UpdateSpeed(this.velocity);
            playerAnimatorController.UpdateRun(this.isRunning);
            playerAnimatorController.UpdateFalling(this.isFalling);
            playerAnimatorController.UpdateGrounded(this.isGrounded);
        }
    }

    public void CancelForce()
    {
        this.externalForce = Vector3.zero;
    }

    /// <summary>
    /// The vertical part changes velocity.y at once; the planar part joins externalForce and is
    /// capped. Example: force (10,5,0) with mass 1 adds 5 to velocity.y and (10,0,0) to
    /// externalForce.
    /// </summary>
    public void AddForce(Vector3 force)
    {
        this.velocity.y += force.y / mass;
        force.y = 0f;

        this.externalForce += force / mass;

        if (this.externalForce.sqrMagnitude > (this.maxExternalForce * this.maxExternalForce))
        {
            this.externalForce = this.externalForce.normalized * maxExternalForce;
        }
    }

    /// <summary>
    /// Jump and WallLeap set the same velocity and differ only in the animator call.
    /// </summary>
    public void Jump(float jumpHeight)
    {
        this.SetJumpVelocity(jumpHeight);
        this.OnJumped();
    }

    public void WallLeap(float jumpHeight)
    {
        this.SetJumpVelocity(jumpHeight);
        this.OnWallLeaped();
    }

    /// <summary>
    /// Replaces vertical velocity rather than adding to it, so downward speed is discarded.
    /// </summary>
    protected void SetJumpVelocity(float jumpHeight)
    {
        float speedToApply = CalculateJumpSpeed(jumpHeight);
        this.velocity.y = speedToApply;

        this.isFalling = false;
    }

    protected void SetJumpVelocity(Vector3 jumpVelocity)
    {
        this.velocity = jumpVelocity;
        this.isFalling = false;
    }

    /// <summary>
    /// Also ends any dash, but leaves the dash and hover locks as they are.
    /// </summary>
    public void Stop()
    {
        this.velocity = Vector3.zero;
        this.externalForce = Vector3.zero;
        this.EndDash();
    }

    public void CancelMovementInput()
    {
        this.inputDirection = Vector3.zero;
        this.planarMovementDirection = Vector3.zero;
    }

    public void CancelVerticalVelocity()
    {
        this.velocity.y = 0f;
    }

    /// <summary>
    /// v = sqrt(2gh). Height 1.2 with gravity 19.62 gives about 6.86 units per second. Changing
    /// gravityFactor changes the jump speed needed for the same height.
    /// </summary>
    private float CalculateJumpSpeed(float jumpHeight)
    {
        return Mathf.Sqrt(2f * jumpHeight * Mathf.Abs(gravity.y));
    }

    protected void GroundCheck()
    {
        // While rising, the character is never grounded and no probe runs, so a jump cannot be
        // caught by nearby ground.
        if (velocity.y > 0f)
        {
            isGrounded = false;
            hitGround = false;
        }
        else
        {
            RaycastHit hitInfo;
            bool hitTopCheck;

            // The sphere starts one radius above the origin, so its bottom begins at
            // groundCheckOrigin and the hit distance on flat ground is the gap below that point.
            // The ray fallback covers cases the sphere cast misses, such as a collider the sphere
            // already overlaps at its start.
            Vector3 topCheckOrigin = this.groundCheckOrigin.position + (transform.up * groundCheckRadius);

            if (Physics.SphereCast(topCheckOrigin, groundCheckRadius, -transform.up, out hitInfo, groundCheckDistance - groundCheckRadius, platformLayers, QueryTriggerInteraction.Ignore))
            {
                hitTopCheck = true;
            }
            else if (Physics.Raycast(this.groundCheckOrigin.position, -transform.up, out hitInfo, groundCheckDistance, platformLayers, QueryTriggerInteraction.Ignore))
            {
                hitTopCheck = true;
            }
            else
            {
                hitTopCheck = false;
            }

            if (hitTopCheck)
            {
                hitGround = true;
                groundHitPoint = hitInfo.point;
                groundHitCollider = hitInfo.collider;
                groundHitDistance = hitInfo.distance;

                if (groundHitDistance < groundedDistance)
                {
                    isGrounded = true;
                }
                else
                {
                    isGrounded = false;
                }

                slopeAngle = Vector3.Angle(hitInfo.normal, Vector3.up);

                // On a tilted normal, probe just above the hit point for a flat top face. Then
                // probe sideways for a face turned toward the character. A vertical or overhanging
                // side means the hit was an edge corner, so slopeAngle is reset to 0 and
                // UpdateMovement does not snap downward.
                if (slopeAngle > 0f)
                {
                    bool backFacedGroundCheck = Physics.Raycast(this.groundHitPoint + Vector3.up * 0.1f, Vector3.down, out hitInfo, 0.110f, platformLayers, QueryTriggerInteraction.Ignore);

                    if (backFacedGroundCheck)
                    {
                        Vector3 normal = hitInfo.normal;
                        bool isBackfacedFlatGround = Mathf.Approximately(Vector3.Dot(normal, Vector3.up), 1f);  // Flat horizontal ground

                        if (isBackfacedFlatGround)
                        {
                            Vector3 planarNormal = (transform.position - groundHitPoint);
                            planarNormal.y = 0f;
                            planarNormal.Normalize();

                            bool hitNormal = Physics.Raycast(groundHitPoint + planarNormal * 0.1f, -planarNormal, out hitInfo, 0.110f, platformLayers, QueryTriggerInteraction.Ignore);

                            if (hitNormal)
                            {
                                float normalDot = Vector3.Dot(normal, hitInfo.normal);

                                if (Mathf.Approximately(normalDot, 0f) || normalDot < 0)
                                {
                                    slopeAngle = 0f;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                isGrounded = false;
                hitGround = false;
                groundHitDistance = 0f;
            }
        }

        //Landed & left ground actions
        if (this.isGrounded && (this.isGroundedPreviously == false))
        {
            this.OnLanded();
        }
        else if ((this.isGrounded == false) && this.isGroundedPreviously)
        {
            this.OnLeavingGround();
        }
    }

    /// <summary>
    /// Runs only from OnLeavingGround.
    /// </summary>
    private void ProcessPlatformLeap()
    {
        if (this.canJump == false)
        {
            return;
        }

        if (hasMovementInput == false)
        {
            return;
        }

        if (this.velocity.y > 0f)
        {
            return;
        }

        if (!isRunning || runElapsedTime < minRunElapsedTimeToLeap)
        {
            return;
        }

        if ((this.groundHitCollider != null) && this.groundHitCollider.CompareTag("DisablePlatformLeap"))
        {
            return;
        }

        bool heightSatisfied = true;
        RaycastHit hitInfo;
        var origin = this.groundCheckOrigin.position;

        // With the defaults both 1, any hit within the ray fails the check, so a leap needs no
        // ground within 1 unit below.
        if (Physics.Raycast(origin, -transform.up, out hitInfo, platformHeightCheckDistance, platformLayers, QueryTriggerInteraction.Ignore))
        {
            heightSatisfied = hitInfo.distance > minPlatformHeightToLeap;
        }

        if (heightSatisfied == false)
        {
            return;
        }


        float height = this.platformLeapHeight;
        float force = platformLeapForce;

        if (this.isDashing)
        {
            height *= this.dashLeapHeightMultiplier;
            force *= this.dashLeapForceMultiplier;

            // A dash leap blocks further dashes until landing or ResetDash.
            dashLocked = true;
        }

        this.Jump(height);
        // The forward push adds to current velocity; the planar cap in the next UpdateMovement
        // limits the result.
        this.velocity += transform.forward * force;
    }

    /// <summary>
    /// Probes a short ray forward at foot height for a vertical wall facing the character. It then
    /// casts down from just inside the wall's top, starting maxPlatformHeightForHopping above the
    /// hit. Example: a top 0.5 above the origin passes the 0.2 minimum and hops. A wall taller than
    /// the limit gives no hit because the ray starts inside its collider.
    /// </summary>
    private void ProcessPlatformHop()
    {
        if (this.canJump == false)
        {
            return;
        }

        if (this.isGrounded == false)
        {
            return;
        }

        if (hasMovementInput == false)
        {
            return;
        }

        RaycastHit hitInfo;
        bool hitInFront = Physics.Raycast(this.groundCheckOrigin.position, this.transform.forward, out hitInfo, radius + 0.1f, hoppableObjectLayers, QueryTriggerInteraction.Ignore);

        if (hitInFront == false)
        {
            return;
        }

        Vector3 hitNormal = hitInfo.normal;

        bool sameGroundHopped = Mathf.Abs(Vector3.Dot(hitNormal, Vector3.up)) > 0.01f;

        if (sameGroundHopped)
        {
            return;
        }

        bool wallFacingDirection = Vector3.Dot(hitNormal, transform.forward) <= this.maxHopDirectionDot;

        if (wallFacingDirection == false)
        {
            return;
        }

        // The tiny nudge into the wall places the downward ray over the top face instead of beside
        // it.
        Vector3 platformOrigin = hitInfo.point + (-hitNormal * 0.001f) + Vector3.up * maxPlatformHeightForHopping;
        bool hitPlatformCheck = Physics.Raycast(platformOrigin, Vector3.down, out hitInfo, maxPlatformHeightForHopping, hoppableObjectLayers, QueryTriggerInteraction.Ignore);

        if (hitPlatformCheck == false)
        {
            return;
        }

        if ((hitInfo.point.y - groundCheckOrigin.position.y) < minPlatformHeightForHopping)
        {
            return;
        }

        this.Jump(platformHopHeight);
    }

    private void OnLeavingGround()
    {
        ProcessPlatformLeap();
    }

    private void OnJumped()
    {
        if (playerAnimatorController != null)
        {
            playerAnimatorController.Jump();
        }
    }

    private void OnWallLeaped()
    {
        if (this.playerAnimatorController != null)
        {
            playerAnimatorController.WallLeap();
        }
    }

    private void OnLanded()
    {
        // Landing is the only frame-driven reset of these locks, allowing one air dash and one
        // hover per airtime.
        dashStartInAir = false;
        dashLocked = false;
        hoverLocked = false;

        if (playerAnimatorController != null)
        {
            playerAnimatorController.Landed(hasMovementInput);
        }

        if (LandedEvent != null)
        {
            LandedEvent();
        }
    }

    public void StartDash()
    {
        if (isDashing)
        {
            return;
        }

        if (dashLocked)
        {
            return;
        }

        // The interval is measured from the last dash start in real time.
        if ((Time.realtimeSinceStartup - dashStartTime) < this.minDashInterval)
        {
            return;
        }

        // Only one dash may begin in the air before landing.
        if (dashStartInAir && this.isGrounded == false)
        {
            return;
        }

        this.isDashing = true;
        this.elapsedDashTime = 0f;
        this.dashStartTime = Time.realtimeSinceStartup;
        this.dashStartInAir = (this.isGrounded == false);

        // Clears knockback and vertical speed, then adds dashForce to the current planar velocity.
        // With defaults, the 20 planar cap still applies on the next movement step.
        this.externalForce = Vector3.zero;
        this.velocity.y = 0f;

        Vector3 dashDirection = hasMovementInput ? planarMovementDirection : transform.forward;
        this.velocity += dashDirection * this.dashForce;

        if (this.playerAnimatorController != null)
        {
            this.playerAnimatorController.StartDash();
        }
    }

    private void UpdateDash()
    {
        if (!isDashing)
        {
            return;
        }

        // Dash duration runs on scaled deltaTime, unlike the real-time start interval.
        this.elapsedDashTime += this.deltaTime;

        if (this.elapsedDashTime < this.dashDuration)
        {
            Vector3 dashDirection = hasMovementInput ? planarMovementDirection : transform.forward;
            this.velocity += dashDirection * dashAccel * deltaTime;
        }
        else
        {
            this.EndDash();
        }
    }

    public void EndDash()
    {
        if (!this.isDashing)
        {
            return;
        }

        this.isDashing = false;

        if (this.playerAnimatorController != null)
        {
            this.playerAnimatorController.EndDash();
        }
    }

    public void ResetDash()
    {
        this.EndDash();
        this.dashLocked = false;
        this.dashStartInAir = false;
    }

    public void StartHover()
    {
        if (this.isHovering)
        {
            return;
        }

        if (this.hoverLocked)
        {
            return;
        }

        this.isHovering = true;
        this.elapsedHoverTime = 0f;
        // The lock holds until landing or disable, so a hover cannot restart mid-air after ending.
        this.hoverLocked = true;

        // From the ground, the character first jumps; UpdateHover freezes it once the apex is
        // reached. In the air, it freezes at once.
        if (this.isGrounded)
        {
            this.Jump(this.hoverJumpHeight);
        }
        else
        {
            this.velocity.y = 0f;

            this.applyGravity = false;
            this.canJump = false;
        }

        if (this.playerAnimatorController != null)
        {
            this.playerAnimatorController.StartHover();
        }
    }

    private void UpdateHover()
    {
        if (isHovering == false)
        {
            return;
        }

        this.elapsedHoverTime += deltaTime;

        if (elapsedHoverTime < hoverDuration)
        {
            // While still rising from the hover jump, gravity is left on so the ascent can finish.
            if (this.velocity.y <= 0f)
            {
                this.velocity.y = 0f;

                this.applyGravity = false;
                this.canJump = false;
            }
        }
        else
        {
            this.EndHover();
        }
    }

    public void EndHover()
    {
        if (isHovering == false)
        {
            return;
        }

        this.isHovering = false;

        // Re-enables gravity and jumping unconditionally, overriding any values set elsewhere
        // meanwhile.
        this.applyGravity = true;
        this.canJump = true;

        if (playerAnimatorController != null)
        {
            playerAnimatorController.EndHover();
        }
    }

    public void StartPushOrPulling()
    {
        this.isPushingOrPullingObject = true;

        if (this.playerAnimatorController != null)
        {
            this.playerAnimatorController.StartPush();
        }
    }

    public void EndPushOrPulling()
    {
        this.isPushingOrPullingObject = false;

        if (this.playerAnimatorController != null)
        {
            this.playerAnimatorController.EndPush();
            this.playerAnimatorController.EndPull();
        }
    }

    /// <summary>
    /// Hands control to the Rigidbody and its collider when true, and back to the
    /// CharacterController when false. Velocity keeps integrating either way.
    /// </summary>
    public void TogglePhysics(bool enablePhyscis)
    {
        this.updateMover = !enablePhyscis;
        this.mover.enabled = !enablePhyscis;
        this.attachedRigidbody.isKinematic = !enablePhyscis;

        this.physicsCollider.enabled = enablePhyscis;
    }

    public void SetGravityFactor(float value)
    {
        this.gravityFactor = value;
    }

    public void ResetGravityFactor()
    {
        this.gravityFactor = 1f;
    }

    /// <summary>
    /// Keeps the animator's update mode matched to the time scale controller, so unscaled mode
    /// animates regardless of Time.timeScale.
    /// </summary>
    private void OnUpdateModeChanged(TimeScaleController.UpdateMode updateMode)
    {
        if (updateMode == TimeScaleController.UpdateMode.UnscaledTime)
        {
            if (this.playerAnimatorController != null)
            {
                this.playerAnimatorController.animator.updateMode = AnimatorUpdateMode.UnscaledTime;
            }
        }
        else
        {
            if (this.playerAnimatorController != null)
            {
                this.playerAnimatorController.animator.updateMode = AnimatorUpdateMode.Normal;
            }
        }
    }
}
