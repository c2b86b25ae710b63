/*
 * Plays, cancels and checks the hammer head's ground slam animation on layer 0, and passes the
 * slam's impact moment to the enemy.
 */
using UnityEngine;

public class EnemyCodeHammerHeadAnimationController : MonoBehaviour
{
    public EnemyCodeHammerHead enemy;
    public Animator animator;

    readonly int AnimState_Move = Animator.StringToHash("Move");
    readonly int AnimState_GroundSlam = Animator.StringToHash("GroundSlam");

    public void GroundSlam ()
    {
        animator.Play(AnimState_GroundSlam);
    }

    public void CancelGroundSlam ()
    {
        animator.CrossFade(AnimState_Move, 0.1f);
    }

    public bool IsPlayingGroundSlamAnimation ()
    {
        return animator.GetCurrentAnimatorStateInfo(0).shortNameHash == AnimState_GroundSlam;
    }

    /// <summary>
    /// Private and not called from C#, so it runs through Unity messaging such as an animation
    /// event.
    /// </summary>
    void OnGroundSlamHit ()
    {
        enemy.OnGroundSlamHit();
    }
}
