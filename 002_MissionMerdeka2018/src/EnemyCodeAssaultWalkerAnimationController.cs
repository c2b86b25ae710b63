/*
 * Drives an Animator from gameplay code: walking, laser charging and firing, shock, activation and
 * landing each set bool or float parameters, cross-fade straight into a named state, or both. The
 * parameter and state hashes are computed once per instance, so no string lookups happen per call.
 * The walker states in this document switch the walk animation only through StartWalking and
 * StopWalking. Footsteps play as a positional sound only when a clip is assigned.
 */
using UnityEngine;

public class EnemyCodeAssaultWalkerAnimationController : MonoBehaviour
{
    public Animator animator;
    public AudioClip footstepSound;

    private readonly int AnimState_Shocked = Animator.StringToHash("Shocked");
    private readonly int AnimState_LaserCharging = Animator.StringToHash("LaserCharging");
    private readonly int AnimState_Landed = Animator.StringToHash("Landed");
    private readonly int AnimParam_IsWalking = Animator.StringToHash("isWalking");
    private readonly int AnimParam_IsLaserCharging = Animator.StringToHash("isLaserCharging");
    private readonly int AnimParam_IsLaserFiring = Animator.StringToHash("isLaserFiring");
    private readonly int AnimParam_IsShocked = Animator.StringToHash("isShocked");
    private readonly int AnimParam_IsActivated = Animator.StringToHash("isActivated");
    private readonly int AnimParam_WalkSpeedMultiplier = Animator.StringToHash("walkSpeedMultiplier");

    /// <summary>
    /// The multiplier is written on every call, so calling again with 2 after 1 changes the
    /// playback rate of a walk that is already running.
    /// </summary>
    public void StartWalking(float speedMultiplier = 1f)
    {
        this.animator.SetFloat(this.AnimParam_WalkSpeedMultiplier, speedMultiplier);
        this.animator.SetBool(this.AnimParam_IsWalking, true);
    }

    public void StopWalking()
    {
        this.animator.SetBool(this.AnimParam_IsWalking, false);
    }

    /// <summary>
    /// Clears the firing flag and cross-fades into the charging state over 0.1 normalized time, so
    /// charging starts even from the middle of another state.
    /// </summary>
    public void StartLaserCharging()
    {
        this.animator.SetBool(this.AnimParam_IsLaserCharging, true);
        this.animator.SetBool(this.AnimParam_IsLaserFiring, false);
        this.animator.CrossFade(this.AnimState_LaserCharging, 0.1f);
    }

    public void StartLaserFiring()
    {
        this.animator.SetBool(this.AnimParam_IsLaserCharging, false);
        this.animator.SetBool(this.AnimParam_IsLaserFiring, true);
    }

    public void StopLaserFiring()
    {
        this.animator.SetBool(this.AnimParam_IsLaserCharging, false);
        this.animator.SetBool(this.AnimParam_IsLaserFiring, false);
    }

    /// <summary>
    /// Returns early while isShocked is already set, so repeated calls don't restart the
    /// cross-fade; otherwise both laser flags are cleared before shocking.
    /// </summary>
    public void EnterShockedState()
    {
        if (this.animator.GetBool(this.AnimParam_IsShocked))
        {
            return;
        }

        this.StopLaserFiring();
        this.animator.SetBool(this.AnimParam_IsShocked, true);
        this.animator.CrossFade(this.AnimState_Shocked, 0.1f);
    }

    public void ExitShockedState()
    {
        this.animator.SetBool(this.AnimParam_IsShocked, false);
    }

    public void ToggleActivactionState(bool value)
    {
        this.animator.SetBool(this.AnimParam_IsActivated, value);
    }

    public void Landed()
    {
        this.animator.CrossFade(this.AnimState_Landed, 0.1f);
    }

    public void PlayFootstepSound()
    {
        if (this.footstepSound != null)
        {
            AudioManager.PlaySoundAtPoint(this.footstepSound, this.transform.position);
        }
    }
}
