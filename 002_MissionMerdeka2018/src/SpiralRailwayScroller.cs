/*
 * Animates the segments of a spiral track. Each frame scrollAmount grows by scrollSpeed times
 * delta time, and every segment gets the same y rotation from it. Each segment is stacked at its
 * index times segmentOffsetY, shifted by the scroll's vertical movement, and its height is passed
 * through MathHelper.Wrap with a band centred on zero.
 */
using UnityEngine;

public class SpiralRailwayScroller : MonoBehaviour
{
    public Transform[] segments;
    public float scrollAmount;
    public float segmentOffsetY;

    [Space]
    public float scrollSpeed;
    public float segmentRotationAmount = 1f;
    public float segementVerticalMovement = 1f;

    private void Update()
    {
        scrollAmount += scrollSpeed * Time.deltaTime;
        UpdateSegments();
    }

    private void UpdateSegments()
    {
        for (var i = 0; i < segments.Length; i++)
        {
            var segment = segments[i];
            var rot = Vector3.zero;
            rot.y = scrollAmount * segmentRotationAmount;
            segment.localEulerAngles = rot;
            var pos = Vector3.zero;
            pos.y = i * segmentOffsetY;
            pos.y += scrollAmount * segementVerticalMovement;

            // The band is half the stack height on each side; for example, 6 segments spaced 2
            // apart give range 6, so heights are wrapped with bounds -6 and 6.
            var range = segments.Length * segmentOffsetY * 0.5f;
            pos.y = MathHelper.Wrap(pos.y, -range, range);

            segment.localPosition = pos;
        }
    }
}
