using UnityEngine;

public static class AnimatorStateMachineUtility
{
    /// <summary>
    /// The entity's animator controller beside the Animator, or on its parent for models whose
    /// Animator sits on a child object.
    /// </summary>
    public static T GetEntityAnimatorController<T>(this Animator animator) where T : EntityAnimatorController
    {
        T animatorController = animator.GetComponent<T>();
        if (animatorController == null && animator.transform.parent != null)
        {
            animatorController = animator.transform.parent.GetComponent<T>();
        }
        return animatorController;
    }
}
