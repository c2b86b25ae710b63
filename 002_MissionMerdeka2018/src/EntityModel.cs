/*
 * Base component exposing a model's Animator and main Renderer, with an overridable initialization
 * hook.
 */
using UnityEngine;

public class EntityModel : MonoBehaviour
{
    public Animator animator;
    public Renderer mainRenderer;

    public virtual void Initialize(Entity ownerEntity)
    {
    }
}
