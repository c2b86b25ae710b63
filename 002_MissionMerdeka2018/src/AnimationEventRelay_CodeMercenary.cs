/// <summary>
/// Forwards an animation event's force string to the player animator controller's AddForce.
/// </summary>
public class AnimationEventRelay_CodeMercenary : PlayerAnimationEventRelay {
    public void AddForce(string forceVectorString) {
        playerAnimatorController.AddForce(forceVectorString);
    }
}
