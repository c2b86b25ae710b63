/*
 * Door whose two panels tween to their open or closed local positions, and scales if enabled. All
 * tweens start together in one sequence.
 */
using UnityEngine;
using DG.Tweening;

public class SlidingDoor : GenericDoor 
{
    public Transform doorLeft;
    public Transform doorRight;

    public Vector3 doorLeftPosition_Opened;
    public Vector3 doorLeftPosition_Closed;
    public Vector3 doorRightPosition_Opened;
    public Vector3 doorRightPosition_Closed;
    public bool animateScale;
    public Vector3 doorLeftScale_Opened = Vector3.one;
    public Vector3 doorLeftScale_Closed = Vector3.one;
    public Vector3 doorRightScale_Opened = Vector3.one;
    public Vector3 doorRightScale_Closed = Vector3.one;
    public float openDuration = 0.3f;

    private Sequence doorTweenSequence;

    void OnDestroy()
    {
        if(doorTweenSequence != null)
            doorTweenSequence.Kill();
    }

    protected virtual Sequence CreateAnimationSequence()
    {
        // SetUpdate(true) makes the sequence ignore Time.timeScale.
        Sequence sequence = DOTween.Sequence().SetUpdate(true);

        // Animate position
        Tween t = doorLeft.DOLocalMove(isOpened ? doorLeftPosition_Opened : doorLeftPosition_Closed, openDuration);
        // All tweens go in at time 0 so they run in parallel and start from the panels' current
        // pose.
        sequence.Insert(0f, t);
        t = doorRight.DOLocalMove(isOpened ? doorRightPosition_Opened : doorRightPosition_Closed, openDuration);
        sequence.Insert(0f, t);

        // Animate scale
        if(animateScale)
        {
            t = doorLeft.DOScale(isOpened ? doorLeftScale_Opened : doorLeftScale_Closed, openDuration);
            sequence.Insert(0f, t);
            t = doorRight.DOScale(isOpened ? doorRightScale_Opened : doorRightScale_Closed, openDuration);
            sequence.Insert(0f, t);
        }

        return sequence;
    }

    protected override void PlayDoorAnimation()
    {
        // Killing the running sequence lets a reversal midway start from where the panels stopped.
        if(doorTweenSequence != null)
            doorTweenSequence.Kill();

        doorTweenSequence = CreateAnimationSequence();
        doorTweenSequence.Play();
    }
}
