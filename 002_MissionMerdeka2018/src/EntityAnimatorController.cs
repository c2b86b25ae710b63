/*
 * Drives an entity's Animator from gameplay code: movement and carry states become bool, float and
 * trigger parameters that the controller's transitions read, or direct CrossFade and Play calls
 * that jump to a state. Carrying turns layer 1 of the Animator on and off through its weight.
 * AddForce parses a force string and applies it in the entity's local frame. The Raise methods
 * forward a call to the matching C# event, doing nothing when no listener is subscribed.
 */
using System;
using System.Globalization;
using UnityEngine;

public class EntityAnimatorController : MonoBehaviour
{
    #region Constants
    /*--------------------------------------
	 * Constants
	--------------------------------------*/
    protected const int CarryObjectLayer = 1;
    #endregion

    #region Var-Animation-State
    /*---------------------------------------------
	 * Animation-State
	--------------------------------------------*/
    protected static readonly int AnimState_Run = Animator.StringToHash("Run");
    /// <summary>
    /// Hashes are computed once per type; each must match a state name in the Animator controller,
    /// or CrossFade and Play will not reach the intended state.
    /// </summary>
    protected static readonly int AnimState_Jumping = Animator.StringToHash("Jumping");
    protected static readonly int AnimState_Hurt = Animator.StringToHash("Hurt");
    protected static readonly int AnimState_Dash = Animator.StringToHash("Dash");
    protected static readonly int AnimState_Landed = Animator.StringToHash("Landed");
    protected static readonly int AnimState_BeingCarried = Animator.StringToHash("BeingCarried");
    protected static readonly int AnimState_BeingDropped = Animator.StringToHash("BeingDropped");
    protected static readonly int AnimState_BeingThrown = Animator.StringToHash("BeingThrown");
    /// <summary>
    /// Public so other classes can compare the current state against them.
    /// </summary>
    public static readonly int AnimState_PickUp = Animator.StringToHash("PickUp");
    public static readonly int AnimState_Drop = Animator.StringToHash("Drop");
    public static readonly int AnimState_Throw = Animator.StringToHash("Throw");
    #endregion

    #region Var-Animation-Params
    /*---------------------------------------------
	 * Animation-Params
	--------------------------------------------*/
    protected static readonly int AnimParam_IsGrounded = Animator.StringToHash("isGrounded");
    /// <summary>
    /// These must match parameter names in the Animator controller.
    /// </summary>
    protected static readonly int AnimParam_Running = Animator.StringToHash("running");
    protected static readonly int AnimParam_Falling = Animator.StringToHash("falling");
    protected static readonly int AnimParam_Hurting = Animator.StringToHash("hurting");
    protected static readonly int AnimParam_Dashing = Animator.StringToHash("dashing");
    protected static readonly int AnimParam_Pushing = Animator.StringToHash("pushing");
    protected static readonly int AnimParam_Pulling = Animator.StringToHash("pulling");
    protected static readonly int AnimParam_Carrying = Animator.StringToHash("carrying");
    protected static readonly int AnimParam_SpeedY = Animator.StringToHash("speedY");
    protected static readonly int AnimParam_WallLeap = Animator.StringToHash("wallLeap");
    #endregion

    #region Vars
    /*--------------------------------------
	 * Vars
	--------------------------------------*/
    public Entity entity;
    public Animator animator;

    public event Action PickUpAnimationCompletedEvent;
    public event Action DropAnimationCompletedEvent;
    public event Action ThrowAnimationCompletedEvent;
    public event Action ThrowOutAnimationEvent;
    #endregion

    #region Actions
    /*---------------------------------------------
	 * Actions
	--------------------------------------------*/
    public virtual void ResetParameters()
    {
        // Clears the movement bools but leaves isGrounded, speedY and the carry layer weight
        // unchanged.
        animator.SetBool(AnimParam_Running, false);
        animator.SetBool(AnimParam_Falling, false);
        animator.SetBool(AnimParam_Hurting, false);
        animator.SetBool(AnimParam_Dashing, false);
        animator.SetBool(AnimParam_Pushing, false);
        animator.SetBool(AnimParam_Pulling, false);
        animator.SetBool(AnimParam_Carrying, false);
    }

    public virtual void UpdateSpeed(Vector3 velocity)
    {
        // Only the vertical speed is passed on; the animator uses it for rising or falling poses.
        animator.SetFloat(AnimParam_SpeedY, velocity.y);
    }

    public virtual void UpdateRun(bool isRunning)
    {
        animator.SetBool(AnimParam_Running, isRunning);
    }

    public void UpdateFalling(bool isFalling)
    {
        animator.SetBool(AnimParam_Falling, isFalling);
    }

    public void UpdateGrounded(bool isGrounded)
    {
        animator.SetBool(AnimParam_IsGrounded, isGrounded);
    }

    public void Jump()
    {
        // CrossFade durations here are fractions of the target state's length, not seconds.
        animator.CrossFade(AnimState_Jumping, 0.05f);
    }

    public void WallLeap()
    {
        animator.SetTrigger(AnimParam_WallLeap);
    }

    public virtual void Landed(bool hasMovementInput)
    {
        // landed 상태에서 직접 입력으로 벽을 타고 있을 때 
        // wallslide 상태로 전이되지 않는 문제로 인해 즉시 전이하도록 CrossFade Duration을 조정
        if (hasMovementInput)
        {
            animator.CrossFade(AnimState_Run, 0.2f);
        }
        else
        {
            animator.CrossFade(AnimState_Landed, 0.2f);
        }
    }

    public virtual void StartHurt()
    {
        // The crossfade enters the state at once, while the bool holds it until EndHurt clears it.
        animator.CrossFade(AnimState_Hurt, 0.05f);
        animator.SetBool(AnimParam_Hurting, true);
    }

    public void EndHurt()
    {
        animator.SetBool(AnimParam_Hurting, false);
    }

    public virtual void StartDash()
    {
        animator.CrossFade(AnimState_Dash, 0.05f);
        animator.SetBool(AnimParam_Dashing, true);
    }

    public virtual void EndDash()
    {
        animator.SetBool(AnimParam_Dashing, false);
    }

    public void StartHover()
    {
        animator.CrossFade(AnimState_Jumping, 0.1f);
    }

    public void EndHover()
    {
    }

    public void StartPush()
    {
        // Push and pull are mutually exclusive: starting one clears the other.
        animator.SetBool(AnimParam_Pushing, true);
        animator.SetBool(AnimParam_Pulling, false);
    }

    public void EndPush()
    {
        animator.SetBool(AnimParam_Pushing, false);
    }

    public void StartPull()
    {
        animator.SetBool(AnimParam_Pulling, true);
        animator.SetBool(AnimParam_Pushing, false);
    }

    public void EndPull()
    {
        animator.SetBool(AnimParam_Pulling, false);
    }

    public void BeginPickUp()
    {
        // Play switches without blending, and a weight of 1 shows the carry layer fully.
        animator.Play(AnimState_PickUp);
        animator.SetBool(AnimParam_Carrying, true);
        animator.SetLayerWeight(CarryObjectLayer, 1.0f);
    }

    public void BeginDrop()
    {
        // Drop and throw clear carrying and hide the carry layer, the same as CancelCarrying, but
        // also play their own state.
        animator.Play(AnimState_Drop);
        animator.SetBool(AnimParam_Carrying, false);
        animator.SetLayerWeight(CarryObjectLayer, 0.0f);
    }

    public void BeginThrow()
    {
        animator.Play(AnimState_Throw);
        animator.SetBool(AnimParam_Carrying, false);
        animator.SetLayerWeight(CarryObjectLayer, 0.0f);
    }

    public void CancelCarrying()
    {
        animator.SetBool(AnimParam_Carrying, false);
        animator.SetLayerWeight(CarryObjectLayer, 0.0f);
    }

    /// <summary>
    /// The Being methods animate the entity that is carried, dropped or thrown rather than the one
    /// carrying it.
    /// </summary>
    public void BeingCarried()
    {
        animator.CrossFade(AnimState_BeingCarried, 0.1f);
    }

    public void BeingDropped()
    {
        animator.CrossFade(AnimState_BeingDropped, 0.1f);
    }

    public void BeingThrown()
    {
        animator.CrossFade(AnimState_BeingThrown, 0.1f);
    }

    public virtual void AddForce(string forceVectorString)
    {
        // Any pending force is cancelled first, so repeated calls replace rather than stack.
        entity.CancelForce();

        // Expects "x,y,z" with invariant-culture numbers; empty entries are dropped, so "1,,2,3"
        // reads as 1, 2, 3, while fewer than three values throw and extra values are ignored.
        string[] elements = forceVectorString.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);

        Vector3 vector;
        vector = new Vector3();
        vector[0] = float.Parse(elements[0], CultureInfo.InvariantCulture);
        vector[1] = float.Parse(elements[1], CultureInfo.InvariantCulture);
        vector[2] = float.Parse(elements[2], CultureInfo.InvariantCulture);

        // Rotates the local vector into world space; facing 90 degrees about Y turns (0, 5, 2)
        // into (2, 5, 0).
        Vector3 force = entity.transform.rotation * vector;

        entity.AddForce(force, ForceMode.Force);
    }

    public void RaisePickUpAnimationCompletedEvent()
    {
        if (PickUpAnimationCompletedEvent != null)
        {
            PickUpAnimationCompletedEvent();
        }
    }

    public void RaiseDropAnimationCompletedEvent()
    {
        if (DropAnimationCompletedEvent != null)
        {
            DropAnimationCompletedEvent();
        }
    }

    public void RaiseThrowAnimationCompletedEvent()
    {
        if (ThrowAnimationCompletedEvent != null)
        {
            ThrowAnimationCompletedEvent();
        }
    }

    public void RaiseThrowOutAnimationEvent()
    {
        if (ThrowOutAnimationEvent != null)
        {
            ThrowOutAnimationEvent();
        }
    }
    #endregion
}
