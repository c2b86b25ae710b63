/*
 * Plays two upper-body action states from their start, and forwards a command-effect call to the
 * equipped weapon cast to ROWeapon.
 */
using UnityEngine;

public class PlayerAnimatorController_Khai : PlayerAnimatorController
{
    protected readonly int AnimState_CommandRO = Animator.StringToHash("CommandRO");
    protected readonly int AnimState_ThrowYoyoHook = Animator.StringToHash("ThrowYoyoHook");

    const int AnimatorUpperPartLayer = 2;

    public void CommandRO()
    {
        // normalizedTime 0 restarts the state even if it is already playing.
        animator.Play(AnimState_CommandRO, AnimatorUpperPartLayer, 0);
    }

    public void ThrowYoyoHook()
    {
        animator.Play(AnimState_ThrowYoyoHook, AnimatorUpperPartLayer, 0);
    }

    public void ActivateCommandEffect()
    {
        (playerActionController.equippedWeapon as ROWeapon).ActivateCommandEffect();
    }
}
