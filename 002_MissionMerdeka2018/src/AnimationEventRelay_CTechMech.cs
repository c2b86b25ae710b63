/*
 * Relays left and right foot-landing calls to the mech animator controller by casting the
 * inherited controller reference; a controller of another type throws InvalidCastException.
 */
using UnityEngine;

public class AnimationEventRelay_CTechMech : PlayerAnimationEventRelay
{
    private void OnFootLanded_Left()
    {
        ((AnimatorController_CTechMech)playerAnimatorController).OnFootLanded_Left();
    }

    private void OnFootLanded_Right()
    {
        ((AnimatorController_CTechMech)playerAnimatorController).OnFootLanded_Right();
    }
}
