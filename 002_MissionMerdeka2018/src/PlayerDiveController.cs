/*
 * Takes over the selected player for a tilt-controlled dive. Normal character input is switched
 * off, and each frame the player's rigidbody velocity is set from a constant downward vector plus
 * device acceleration. The body is kept inside the camera view, and the model turns with sideways
 * tilt. Initialize must run first, either from Start after the virtual pad shows or from an
 * outside call, because Update does nothing until the player, rigidbody and model have been
 * cached. Each Initialize call that finds a selected player raises the static OnDiveBegins event.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerDiveController : MonoBehaviour
{
    /// <summary>
    /// Because the event is static, its handlers hear dives started by any instance.
    /// </summary>
    public static event Action OnDiveBegins;

    public float moveSpeed = 20f;
    public float gravityForce = 10f;
    public bool attachToTargetPlayer = true;
    public float maxAngle;

    public bool initOnStart = false;

    public Vector3 downwardForce;
    public Vector3 playerRotationOffset;

    // target stuff
    private PlayerEntity targetPlayer;
    private Rigidbody targetRigidbody;
    private Transform targetModel;
    private Quaternion initialModelRotation;

    /// <summary>
    /// Initialize sets this to false when the pad was visible. Update then hides the control UI,
    /// shows the player panel once, and sets it back to true.
    /// </summary>
    private bool shouldVirtualPadActive = true;
    private bool shouldDive
    {
        get
        {
            // Unity's object truthiness treats destroyed objects as missing, so the dive stops if
            // any of the three is destroyed.
            return targetPlayer && targetRigidbody && targetModel;
        }
    }

    // movement stuffs
    private float horizontalMovementInput;
    private float verticalMovementInput;

    // Start is called before the first frame update
    private IEnumerator Start()
    {
        // wait if really needed
        yield return new WaitForFixedUpdate();

        // Start waits here until the virtual pad content is active, so with initOnStart set, the
        // dive begins only after the pad appears.
        yield return new WaitUntil(() => Singleton<VirtualPadController>.instance.content.activeSelf);

        if (initOnStart)
        {
            Initialize();
        }
    }

    public void Initialize()
    {
        targetPlayer = Singleton<PlayerCharactersManager>.instance.selectedPlayer;
        if (targetPlayer == null)
        {
            return;
        }

        // Switches off the character controller's own input and control before the dive drives the
        // rigidbody.
        targetPlayer.playerCharacterController.shouldProcessInput = false;
        targetPlayer.playerCharacterController.canControl = false;
        targetPlayer.playerCharacterController.TogglePhysics(true);

        if (attachToTargetPlayer)
        {
            transform.SetParent(targetPlayer.transform);
        }

        targetRigidbody = targetPlayer.GetComponent<Rigidbody>();
        var playerModel = targetPlayer.GetComponentInChildren<PlayerModel>();
        // Without a PlayerModel, shouldDive stays false and Update never moves the player.
        targetModel = playerModel != null ? playerModel.transform : null;
        if (targetModel != null)
        {
            targetModel.localRotation = Quaternion.Euler(playerRotationOffset);
            // This starting rotation is the reference that ClampRotation measures against.
            initialModelRotation = targetModel.localRotation;
        }

        if (Singleton<VirtualPadController>.instance.content.activeSelf)
        {
            shouldVirtualPadActive = false;
        }

        BeginDiving();
    }

    private void Update()
    {
        if (!shouldDive)
        {
            return;
        }

        if (!shouldVirtualPadActive)
        {
            GameEventUtil.ToggleControlUI(false);

            Singleton<PlayerPanelController>.instance.ToggleActive(true);

            shouldVirtualPadActive = true;
        }

        horizontalMovementInput = Input.acceleration.x * moveSpeed;
        // Tilt on the device's y axis maps onto world z. Example: an acceleration x of 0.25 with
        // moveSpeed 20 gives 5 units per second sideways.
        verticalMovementInput = Input.acceleration.y * moveSpeed;

        // Velocity is overwritten every frame, so the previous frame's velocity is discarded.
        targetRigidbody.velocity = downwardForce;
        targetRigidbody.velocity += new Vector3(horizontalMovementInput, 0f, verticalMovementInput);

        ClampPosition();
        ClampRotation();
    }

    /// <summary>
    /// Keeps the player inside the camera view, x from 0 to 1 and y up to 0.9 of the viewport,
    /// while its world height stays as it was.
    /// </summary>
    private void ClampPosition()
    {
        // The clamped value should (conditionally) be received, as the perspective rotated upon
        var objectY = targetRigidbody.transform.position.y;
        var objectPositionAsViewPort = Camera.main.WorldToViewportPoint(targetRigidbody.transform.position);
        objectPositionAsViewPort.x = Mathf.Clamp01(objectPositionAsViewPort.x);
        objectPositionAsViewPort.y = Mathf.Clamp(objectPositionAsViewPort.y, 0f, 0.9f);

        // The viewport z keeps the original distance from the camera, so the round trip moves the
        // point only across the screen.
        var clampedPosition = Camera.main.ViewportToWorldPoint(objectPositionAsViewPort);
        clampedPosition.y = objectY;

        targetRigidbody.transform.position = clampedPosition;
    }

    private void ClampRotation()
    {
        // Turns by half the sideways input in degrees, about the downward axis. For example, an
        // input of 5 turns the model 2.5 degrees this frame, and the turns add up over frames.
        var rotationOffset = Quaternion.AngleAxis(horizontalMovementInput / 2, -Vector3.up);
        var modelRotation = targetModel.localRotation * rotationOffset;
        // A turn is kept only while its angle from the start rotation stays below maxAngle plus
        // 90. With maxAngle 30, the model can turn up to 120 degrees away.
        if (Quaternion.Angle(initialModelRotation, modelRotation) - 90 < maxAngle)
        {
            targetModel.localRotation = modelRotation;
        }
    }

    #region Invokers

    void BeginDiving()
    {
        if (OnDiveBegins != null)
        {
            OnDiveBegins();
        }
    }

    #endregion
}
