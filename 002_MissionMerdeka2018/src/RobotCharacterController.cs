/*
 * Tank-style movement for the robot: stick X turns the mover, stick Y drives it along its forward,
 * and height is held after each move. Update does nothing while paused. It moves the robot only in
 * a started match with control and input allowed, and then runs the action controller, which may
 * call ChargeForward. isCharging stays true while ChargeForward runs each frame; LateUpdate clears
 * it after a frame with no call.
 */
using UnityEngine;

public class RobotCharacterController : PlayerCharacterController
{
    public float robotRotateSpeed = 10;
    public float robotMoveSpeed = 10;
    public float robotChargeSpeed = 10;

    public bool isWalking { get; private set; }
    public bool isCharging { get; private set; }

    bool isChargingNow = false;

    protected override void Update()
    {
        if (Singleton<GameManager>.instance.isPaused)
        {
            return;
        }

        bool isMatchInProgress = Singleton<GameManager>.instance.gameState == GameState.Started;
        // Stored in the inherited field, so ChargeForward later in the frame uses the same clamped
        // step.
        deltaTime = GameTime.ClampDeltaTime(_timeScaleController.deltaTime);

        if (canControl && isMatchInProgress && shouldProcessInput)
        {
            UpdateRobotMovement();
        }

        if (checkGrounded)
        {
            GroundCheck();
        }

        if (canControl && isMatchInProgress)
            playerActionController.UpdateAction();
    }

    /// <summary>
    /// isChargingNow marks a ChargeForward call in the current frame and is reset here for the next
    /// frame.
    /// </summary>
    private void LateUpdate()
    {
        if (!isChargingNow)
            isCharging = false;

        isChargingNow = false;
    }

    void UpdateRobotMovement()
    {
        Vector2 vStick = Singleton<GameInput>.instance.GetMovementInputAxis(null);

        Vector3 rotateVS = Vector3.zero;
        rotateVS.y = vStick.x * robotRotateSpeed;
        mover.transform.Rotate(rotateVS * deltaTime);

        // The y before the move is saved and written back, so Move never changes height.
        Vector3 movementVector = transform.position;

        Vector3 moveVector = mover.transform.forward * robotMoveSpeed * vStick.y * deltaTime;
        mover.Move(moveVector);

        Vector3 newTransformPosition = transform.position;
        newTransformPosition.y = movementVector.y;
        transform.position = newTransformPosition;
        
        // Threshold of 0.01 units per frame, compared squared to skip a square root.
        if(moveVector.sqrMagnitude > Mathf.Pow(0.01f, 2))
        {
            isWalking = true;
        }
        else
        {
            isWalking = false;
        }
    }

    public void ChargeForward()
    {
        isChargingNow = true;
        isCharging = true;

        // Same height lock as normal movement, so charging only moves the robot horizontally.
        Vector3 movementVector = transform.position;
        
        Vector3 forwardVec = mover.transform.forward;

        mover.Move(forwardVec * robotChargeSpeed * deltaTime);

        Vector3 newTransformPosition = transform.position;
        newTransformPosition.y = movementVector.y;
        transform.position = newTransformPosition;
    }
}
