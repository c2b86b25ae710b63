/*
 * Gives gameplay code one place to read touch input, with a public enable switch and an optional
 * X-flip for movement. Stick axes come from VirtualPadController and CnInputManager. Button
 * queries add an optional controller id to the button name before asking the pad. Start subscribes
 * to GameManager events, so the pad shows only while the game is unpaused and in the Started
 * state. A static helper turns stick input into a flat world direction relative to the camera.
 */
using CnControls;
using UnityEngine;

public class GameInput : Singleton<GameInput>
{
    public bool enableInput = true;
    public bool flipMovementAxisX;

    Vector2 movementInputAxis;
    Vector2 actionButtonInputAxis;

    public Vector2 GetMovementInputAxis(string controllerId = null)
    {
        // The joystick is read again on every call. flipMovementAxisX negates only X, so changing
        // the flag takes effect on the next call.
        this.movementInputAxis = Singleton<VirtualPadController>.instance.movementJoystickAdapter.GetAxis();
        if (this.flipMovementAxisX)
        {
            this.movementInputAxis.x *= -1f;
        }
        return this.movementInputAxis;
    }

    public Vector2 GetActionButtonInputAxis(string horizontalAxisName, string verticalAxisName)
    {
        this.actionButtonInputAxis.x = CnInputManager.GetAxis(horizontalAxisName);
        this.actionButtonInputAxis.y = CnInputManager.GetAxis(verticalAxisName);
        return this.actionButtonInputAxis;
    }

    public Vector2 GetPrimaryActionButtonInputAxis()
    {
        return this.GetActionButtonInputAxis("Horizontal_Action1", "Vertical_Action1");
    }

    void Start()
    {
        Singleton<GameManager>.instance.GamePausedEvent += OnGamePaused;
        Singleton<GameManager>.instance.GameStateChangedEvent += OnGameStateChanged;
    }

    // Get Button

    public bool GetButtonDown(string buttonName, string controllerId = null)
    {
        // A null controllerId concatenates as an empty string and leaves the name unchanged.
        // Otherwise the id is appended directly, so "Jump" with "2" queries "Jump2". GetButton and
        // GetButtonUp build the name the same way.
        buttonName += controllerId;

        return Singleton<VirtualPadController>.instance.GetButtonDown(buttonName);
    }

    public bool GetButton(string buttonName, string controllerId = null)
    {
        buttonName += controllerId;

        return Singleton<VirtualPadController>.instance.GetButton(buttonName);
    }

    public bool GetButtonUp(string buttonName, string controllerId = null)
    {
        buttonName += controllerId;

        return Singleton<VirtualPadController>.instance.GetButtonUp(buttonName);
    }

    // Public Static

    public static Vector3 ConvertInputDirectionToWorldDirectionInView(Vector2 inputDirection, Transform cameraTransform)
    {
        Vector3 forwardCameraDirection = cameraTransform.TransformDirection(Vector3.forward);
        // Zeroing Y keeps the result on the ground plane even when the camera is pitched.
        forwardCameraDirection.y = 0f;
        forwardCameraDirection = forwardCameraDirection.normalized;

        // Turning forward 90 degrees about Y gives the right vector. A camera facing (0,0,1) gives
        // right (1,0,0), so input (1,1) becomes (1,0,1) and normalizes to about (0.71,0,0.71).
        Vector3 rightCameraDirection = new Vector3(forwardCameraDirection.z, 0f, -forwardCameraDirection.x);

        Vector3 result = (inputDirection.x * rightCameraDirection) + (inputDirection.y * forwardCameraDirection);

        result.Normalize();
        return result;
    }

    // Event Handler

    private void OnGamePaused(bool isPaused)
    {
        this.ToggleVirtualPad(!isPaused);
    }

    private void OnGameStateChanged(GameState gameState)
    {
        // Any state other than Started hides the pad.
        if (gameState == GameState.Started)
        {
            this.ToggleVirtualPad(true);
        }
        else
        {
            this.ToggleVirtualPad(false);
        }
    }

    // Others

    public void ToggleVirtualPad(bool active)
    {
        Singleton<VirtualPadController>.instance.ToggleActive(active);
    }
}
