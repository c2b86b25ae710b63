/*
 * Plays the yoyo throw states on animator layer 2 from normalized time 0, so a repeated call
 * restarts the clip from its beginning.
 */
using UnityEngine;

public class PlayerAnimatorController_Ali : PlayerAnimatorController
{
    private const int AnimatorUpperPartLayer = 2;
    protected readonly int AnimState_ThrowYoyo = Animator.StringToHash("ThrowYoyo");
    protected readonly int AnimState_ThrowYoyoHook = Animator.StringToHash("ThrowYoyoHook");


    public void ThrowYoyo()
    {
        animator.Play(AnimState_ThrowYoyo, AnimatorUpperPartLayer, 0f);
    }

    public void ThrowYoyoHook()
    {
        animator.Play(AnimState_ThrowYoyoHook, AnimatorUpperPartLayer, 0f);
    }
}
