/*
 * Reads the primary action stick each update while the primary action is enabled. Once the stick
 * passes a dead zone, it turns the stick into a camera-relative world direction and hands it to
 * the mech animator controller as the upper-body aim. The animator's rotation-input flag is
 * rewritten on every such update, so it follows the stick.
 */
using UnityEngine;

public class ActionController_CTechMech : PlayerActionController
{
    public AnimatorController_CTechMech animatorController;
    public EntityModelBinder modelBinder;

    public float lookRotationAxisThreshold = 0.3f;
    public float lookRotationSpeed = 10f;
    public float transformRotationResetSpeed = 10f;

    private Vector2 primaryActionButtonInputAxis;
    private bool hasRotationInput;
    private bool hasMovementInput;
    private Vector3 upperPartLookDirection;

    public override void UpdateAction()
    {
        base.UpdateAction();
        if (!enabled) {
            return;
        }

        if (enablePrimaryAction) {
            UpdateUpperPartLookRotationConfig();
        }
    }

    private void UpdateUpperPartLookRotationConfig()
    {
        primaryActionButtonInputAxis = Singleton<GameInput>.instance.GetPrimaryActionButtonInputAxis();

        // The squared magnitude is compared with the squared threshold. With 0.3 that gives 0.09,
        // so a stick at (0.2, 0.2), squared 0.08, counts as no input.
        if (primaryActionButtonInputAxis.sqrMagnitude < Mathf.Pow(lookRotationAxisThreshold, 2)) {
            hasRotationInput = false;
        }
        else {
            hasRotationInput = true;
        }

        if (hasRotationInput) {
            // The direction is pushed only while input is held, so the animator keeps the last aim
            // after release.
            upperPartLookDirection = GameInput.ConvertInputDirectionToWorldDirectionInView(primaryActionButtonInputAxis, MainCameraController.mainCameraTransform);
            animatorController.SetUpperPartLookDirection(upperPartLookDirection);
        }

        animatorController.hasRotationInput = hasRotationInput;
    }
}
