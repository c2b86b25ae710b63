/*
 * Keeps a list of effect components, each on a child object, and ages them in Update so that
 * Remove runs once an effect's elapsedTime reaches its duration. Add either restarts the timer of
 * an effect type already held, or creates, registers and applies a new effect and then tells the
 * owner. Remove undoes this in reverse order: it unregisters the effect, calls OnRemoved, notifies
 * the owner and destroys the object. Add does nothing while owner is null, so the owner must be
 * set beforehand or found above this object in Awake.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the status effects of one entity, each on its own child object, and removes them when
/// their time runs out. A disabled controller takes no new effects and its effects do not age.
/// </summary>
public class StatusEffectController : MonoBehaviour
{
    /// <summary>
    /// Joined with the effect type's name to form the Resources path that CreateEffect loads, e.g.
    /// "StatusEffects/StatusEffect_Stun".
    /// </summary>
    private const string PrefabFolderInResources = "StatusEffects/";

    public Entity owner;

    /// <summary>
    /// Only read back through GetPositionOffset, which picks one by anchor.
    /// </summary>
    public Vector3 positionOffsetTop;
    public Vector3 positionOffsetCenter;
    public Vector3 positionOffsetBottom;

    private readonly List<StatusEffect> effects = new List<StatusEffect>();

    private void Awake()
    {
        if (owner == null)
        {
            owner = GetComponentInParent<Entity>();
        }
    }

    private void Update()
    {
        // Walks backward so that removing the effect at i leaves the indexes still to be visited
        // in place.
        for (int i = effects.Count - 1; i >= 0; i--)
        {
            // Remove runs OnRemoved and the owner's notification; if those shrink the list by more
            // than one, i can already be past its end.
            if (i >= effects.Count)
            {
                continue;
            }

            StatusEffect effect = effects[i];
            // Scaled time, so effects stop aging while the time scale is zero, and not at all
            // while the controller is disabled, since Update then does not run.
            effect.elapsedTime += Time.deltaTime;

            // E.g. with duration 3 at 60 frames per second, elapsedTime passes 3 after about 180
            // frames, and the effect is removed in that frame.
            if (effect.elapsedTime >= effect.duration)
            {
                Remove(effect);
            }
        }
    }

    public Vector3 GetPositionOffset(StatusEffectPositionAnchor anchor)
    {
        switch (anchor)
        {
            case StatusEffectPositionAnchor.Top:
                return positionOffsetTop;
            case StatusEffectPositionAnchor.Bottom:
                return positionOffsetBottom;
            default:
                // Center also serves any anchor other than Top and Bottom.
                return positionOffsetCenter;
        }
    }

    /// <summary>
    /// Lasts for the effect's own duration.
    /// </summary>
    public void Add<T>() where T : StatusEffect
    {
        // A negative duration tells Add to keep the duration the effect already has, i.e. its
        // field default or its prefab value.
        Add<T>(-1f);
    }

    /// <summary>
    /// An effect of a type already held is not added twice: its timer restarts with the new
    /// duration instead.
    /// </summary>
    public void Add<T>(float duration) where T : StatusEffect
    {
        if (!enabled || owner == null)
        {
            return;
        }

        // The first held effect that is a T or derives from it counts as a match, so asking for a
        // base type matches any of its subtypes.
        T effect = GetEffect<T>();
        if (effect != null)
        {
            // Refreshing does not call OnAdded again or notify the owner, so the effect is applied
            // only once however often it is added.
            effect.elapsedTime = 0f;
            if (duration >= 0f)
            {
                effect.duration = duration;
            }
            return;
        }

        effect = CreateEffect<T>();
        // Set before OnAdded, because the effects read effectController.owner there.
        effect.effectController = this;
        effect.elapsedTime = 0f;
        if (duration >= 0f)
        {
            effect.duration = duration;
        }

        effects.Add(effect);
        effect.OnAdded();
        owner.NotifyStatusEffectAdded(effect);
    }

    /// <summary>
    /// Ailment types not listed in the switch are ignored.
    /// </summary>
    public void AddStatusAilment(StatusAilmentType statusAilment, float duration)
    {
        switch (statusAilment)
        {
            case StatusAilmentType.Stun:
                Add<StatusEffect_Stun>(duration);
                break;
            case StatusAilmentType.Paralyze:
                Add<StatusEffect_Paralyze>(duration);
                break;
            case StatusAilmentType.BecomePlayer:
                Add<StatusEffect_BecomePlayer>(duration);
                break;
        }
    }

    public bool HasEffect<T>() where T : StatusEffect
    {
        return GetEffect<T>() != null;
    }

    public void ClearAll()
    {
        // Same backward walk and bounds guard as in Update.
        for (int i = effects.Count - 1; i >= 0; i--)
        {
            if (i < effects.Count)
            {
                Remove(effects[i]);
            }
        }
    }

    /// <summary>
    /// True as soon as one held effect immobilizes; false for an empty list.
    /// </summary>
    internal bool HasImmobilizingEffect()
    {
        for (int i = 0; i < effects.Count; i++)
        {
            if (effects[i].isImmobilizing)
            {
                return true;
            }
        }
        return false;
    }

    internal void RemoveEffectsOnHurt()
    {
        // Only effects with removeOnHurt set are taken off; the rest keep running.
        for (int i = effects.Count - 1; i >= 0; i--)
        {
            if (i < effects.Count && effects[i].removeOnHurt)
            {
                Remove(effects[i]);
            }
        }
    }

    private T GetEffect<T>() where T : StatusEffect
    {
        for (int i = 0; i < effects.Count; i++)
        {
            if (effects[i] is T)
            {
                return (T)effects[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Uses the prefab in Resources/StatusEffects named after the type when there is one, else a
    /// bare object carrying the component.
    /// </summary>
    private T CreateEffect<T>() where T : StatusEffect
    {
        T effect = null;

        // Resources.Load returns null when no prefab has that name, which selects the bare-object
        // branch.
        GameObject prefab = Resources.Load<GameObject>(PrefabFolderInResources + typeof(T).Name);
        if (prefab != null)
        {
            GameObject instance = Instantiate(prefab, transform);
            effect = instance.GetComponent<T>();
            // A prefab without the component still gets one added, so effect is not null after
            // this branch.
            if (effect == null)
            {
                effect = instance.AddComponent<T>();
            }
        }
        else
        {
            GameObject instance = new GameObject(typeof(T).Name);
            // Passing false keeps the new object at the controller's local origin instead of
            // preserving its world position.
            instance.transform.SetParent(transform, false);
            effect = instance.AddComponent<T>();
        }

        effect.transform.localPosition = Vector3.zero;
        return effect;
    }

    private void Remove(StatusEffect effect)
    {
        // Returns when the effect is not held, so a second Remove of the same effect neither runs
        // OnRemoved again nor destroys it again.
        if (!effects.Remove(effect))
        {
            return;
        }

        // Runs before Destroy, so the effect can still write back the owner's saved values.
        effect.OnRemoved();

        if (owner != null)
        {
            owner.NotifyStatusEffectRemoved(effect);
        }

        Destroy(effect.gameObject);
    }
}
