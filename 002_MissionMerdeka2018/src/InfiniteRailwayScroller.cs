/*
 * Makes a row of track segments look endless by placing them along the container's local z axis
 * around a follow target. Each frame scrollAmount grows by scrollSpeed times delta time. Each
 * segment's z comes from the target's z times parallaxMultiplier, its index offset centred on
 * zero, and the scroll. The result is then wrapped into a window one total track length wide,
 * centred on the target.
 */
using UnityEngine;

public class InfiniteRailwayScroller : MonoBehaviour
{
    public Transform followTarget;

    public float scrollAmount;
    public float scrollSpeed;

    public Transform segmentContainer;
    public Transform[] segments;
    public float segmentLength;
    public float segmentMovement;
    public float parallaxMultiplier;

    private void Update()
    {
        scrollAmount += scrollSpeed * Time.deltaTime;
        UpdateSegments();
    }

    private void UpdateSegments()
    {
        var followTargetLocalPosition = segmentContainer.InverseTransformPoint(followTarget.position);
        var totalSegmentLength = segmentLength * segments.Length;
        var minZ = -totalSegmentLength * 0.5f + followTargetLocalPosition.z;
        var maxZ = totalSegmentLength * 0.5f + followTargetLocalPosition.z;

        for (var i = 0; i < segments.Length; i++)
        {
            var segment = segments[i];
            var pos = Vector3.zero;
            pos.z = followTargetLocalPosition.z * parallaxMultiplier;
            pos.z += i * segmentLength;
            pos.z += -segmentLength * ((segments.Length - 1) * 0.5f);
            pos.z += scrollAmount * segmentMovement;

            if (pos.z < minZ)
            {
                // Example: 4 segments of length 10 give a total of 40, and with the target at z=0
                // the window is -20..20; a segment at z=-25 gets diff=(20+25)%40=5 and moves to
                // z=15, which is 40 further along.
                var diff = (maxZ - pos.z) % totalSegmentLength;
                pos.z = maxZ - diff;
            }
            else if (pos.z > maxZ)
            {
                var diff = (pos.z - minZ) % totalSegmentLength;
                pos.z = minZ + diff;
            }

            segment.localPosition = pos;
        }
    }
}
