/*
 * Forwards an animation event's force string unchanged to the player animator controller's
 * AddForce.
 */
using UnityEngine;

public class AnimationEventRelay_CodeSoldier : PlayerAnimationEventRelay {
    public void AddForce(string forceVectorString)
    {
        playerAnimatorController.AddForce(forceVectorString);
    }
}
