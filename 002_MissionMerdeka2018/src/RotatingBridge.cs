using UnityEngine;
using System.Collections;
using DG.Tweening;

public class RotatingBridge : ObjectCarrier
{
    public float rotationDuration = 1f;
    public float rotationAngle = 90f;
    public Ease rotationEase = Ease.Linear;

    /// <summary>
    /// True from the start of a turn until its tween completes; new turns are ignored meanwhile.
    /// </summary>
    public bool isRotating { get; private set; }

    private Tween rotationTween;
    private Vector3 previousAngles;

    void Update()
    {
        if(Input.GetKeyDown(KeyCode.I))
            StartCoroutine(Rotate_Counterclockwise());

        if(Input.GetKeyDown(KeyCode.O))
            StartCoroutine(Rotate_Clockwise());
    }

    public IEnumerator Rotate_Clockwise()
    {
        return Rotate(rotationAngle, rotationDuration);
    }

    public IEnumerator Rotate_Counterclockwise()
    {
        return Rotate(-rotationAngle, rotationDuration);
    }

    public IEnumerator Rotate(float angle, float duration)
    {
        if(isRotating)
            yield break;

        isRotating = true;

        // Used by OnRotationUpdate to measure the yaw change between tween updates.
        previousAngles = transform.eulerAngles;
        Vector3 targetAngles = transform.eulerAngles + Vector3.up * angle;
        rotationTween = transform.DORotate(targetAngles, rotationDuration).OnUpdate(OnRotationUpdate);

        yield return rotationTween.WaitForCompletion();

        isRotating = false;
    }

    private void OnRotationUpdate()
    {
        // The yaw change since the last update is applied to passengers around the bridge's
        // position, then the reference is advanced.
        float deltaAngle = transform.eulerAngles.y - previousAngles.y;

        previousAngles = transform.eulerAngles;

        for(int i = 0; i < passengers.Count; i++)
        {
            if(passengers[i] == null)
            {
                passengers.RemoveAt(i);
                i--;
                continue;
            }

            passengers[i].transform.RotateAround(transform.position, Vector3.up, deltaAngle);
        }
    }
}
