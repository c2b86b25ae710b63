using UnityEngine;

/// <summary>
/// An effect held by a StatusEffectController: applied to the owner in OnAdded and taken back in
/// OnRemoved, which runs once duration seconds have passed.
/// </summary>
public class StatusEffect : MonoBehaviour
{
    public float duration = 10f;
    public bool removeOnHurt = true;

    internal float elapsedTime;

    public StatusEffectController effectController { get; internal set; }

    /// <summary>
    /// While an immobilizing effect is held, the owner reports isImmobilize.
    /// </summary>
    public virtual bool isImmobilizing
    {
        get { return false; }
    }

    public virtual void OnAdded()
    {
    }

    public virtual void OnRemoved()
    {
    }
}
