/*
 * Moves an object back and forth forever between its start position and offset.
 */
using UnityEngine;
using DG.Tweening;

public class SimpleMover : MonoBehaviour
{
    public Vector3 offset;
    public float duration = 0.5f;
    public Ease ease = Ease.Linear;

    private Tween tween;

    /// <summary>
    /// Start phase between 0 and 1: with duration 0.5, t 0.5 starts the loop at 0.25 s.
    /// </summary>
    public float t;

    void OnEnable()
    {
        if(tween != null)
            tween.Play();
    }

    void OnDisable()
    {
        if(tween != null)
            tween.Pause();
    }

    void Start()
    {
        tween = transform.DOLocalMove(transform.localPosition + offset, duration).SetEase(ease).SetLoops(-1, LoopType.Yoyo);
        tween.Goto(Mathf.Lerp(0f, duration, t), true);
    }

    void OnDrawGizmosSelected()
    {
        // Shows the offset in world space by rotating it with the object's rotation.
        Gizmos.DrawLine(transform.position, transform.position + transform.rotation * offset);
    }
}
