/*
 * Copies the character controller's isWalking and isCharging flags into matching Animator bool
 * parameters every frame.
 */
using UnityEngine;

public class RobotPlayerAnimationController : MonoBehaviour
{
	public Animator animator;
    public RobotCharacterController robotCharacterController;

	/// <summary>
	/// Hashing once avoids a string lookup on each SetBool.
	/// </summary>
	protected static readonly int AnimParam_IsWalking = Animator.StringToHash("isWalking");
	protected static readonly int AnimParam_IsCharging = Animator.StringToHash("isCharging");

    private void Update()
    {
        UpdateWalking(robotCharacterController.isWalking);
        UpdateCharging(robotCharacterController.isCharging);
    }

    public void UpdateWalking(bool isWalking)
    {
        animator.SetBool(AnimParam_IsWalking, isWalking);
    }

    public void UpdateCharging(bool isCharging)
    {
        animator.SetBool(AnimParam_IsCharging, isCharging);
    }
}
