/*
 * Shows a path as a row of dot objects spaced about particleInterval apart along a polyline,
 * limited to resolution dots. SetPoints places the active dots and records their positions. Each
 * LateUpdate slides every dot toward the next recorded position, with the phase wrapping at 1 so
 * the dots seem to flow along the path. The dots are created on the first SetPoints and then
 * reused.
 */
using System.Collections.Generic;
using UnityEngine;

public class TrajectoryLine : MonoBehaviour
{
    public Transform lineDotPrefab;
    public int resolution = 30;
    public float particleInterval = 1f;
    public float dotsAdvanceSpeed = 2f;

    private List<Transform> dots;
    private Vector3[] dotPositions;
    private float dotsAdvanceTime;

    private int activeDotsCount;

    void LateUpdate()
    {
        AdvanceDots();
    }

    void AdvanceDots()
    {
        if (activeDotsCount <= 0)
            return;

        if (dotPositions == null || dotPositions.Length <= 1)
            return;

        dotsAdvanceTime += dotsAdvanceSpeed * Time.deltaTime;
        // The phase stays in [0,1): 0.9 plus 0.2 becomes about 0.1, so each dot jumps back to its
        // own point and starts again.
        dotsAdvanceTime %= 1f;

        int count = Mathf.Min(dotPositions.Length, activeDotsCount);
        // The last active dot has no next position, so it stays on the path's final point.
        for (int i = 0; i < count - 1; i++)
        {
            dots[i].position = Vector3.Lerp(dotPositions[i], dotPositions[i + 1], dotsAdvanceTime);
        }
    }

    void Initialize()
    {
        // Rebuilding destroys the earlier dots before making a fresh set of resolution dots.
        if (dots != null)
        {
            // delete old particles
            for (int i = 0; i < dots.Count; i++)
            {
                if (dots[i].gameObject != null)
                {
                    Destroy(dots[i].gameObject);
                }
            }
            dots.Clear();
        }
        else
        {
            dots = new List<Transform>();
        }

        for (int i = 0; i < resolution; i++)
        {
            var dot = Instantiate(lineDotPrefab);
            dot.gameObject.SetActive(false);
            dot.SetParent(transform, false);
            dots.Add(dot);
        }

        dotPositions = new Vector3[resolution];
    }

    public void SetPoints(IList<Vector3> points)
    {
        if (dots == null)
        {
            Initialize();
        }

        // Fewer than two points cannot form a segment, so every dot is hidden.
        if (points == null || points.Count <= 1)
        {
            // Deactivate all
            for (int i = 0; i < dots.Count; i++)
            {
                dots[i].gameObject.SetActive(false);
            }

            activeDotsCount = 0;
            return;
        }

        int particlePointIndex = 0;
        // skip last one, last particle will be placed differently
        for (int i = 0; i < points.Count - 1; i++)
        {
            var diff = points[i + 1] - points[i];

            var normDir = diff.normalized;
            var segmentLength = diff.magnitude;
            // For example, a 3.4-unit segment with interval 1 gets 3 dots about 1.13 apart; a very
            // short segment still gets one dot at its start.
            var numParticles = Mathf.Max(1, Mathf.RoundToInt(segmentLength / particleInterval));
            var interval = segmentLength / numParticles;

            for (int j = 0; j < numParticles; j++)
            {
                // j stops before numParticles, so each segment's end is covered by the next
                // segment's first dot or by the final dot below.
                var position = points[i] + (normDir * j * interval);

                SetParticle(particlePointIndex, position);
                particlePointIndex++;
            }
        }

        SetParticle(particlePointIndex, points[points.Count - 1]);

        // Deactivate unused ones
        for (int i = particlePointIndex + 1; i < dots.Count; i++)
        {
            dots[i].gameObject.SetActive(false);
        }

        activeDotsCount = particlePointIndex + 1;
    }

    void SetParticle(int index, Vector3 position)
    {
        // Indices at or past resolution are skipped, so long paths are cut off; AdvanceDots limits
        // its count to dotPositions.Length for the same reason.
        if (index < 0 || index >= resolution)
            return;

        var dot = dots[index];
        dot.gameObject.SetActive(true);
        dot.position = position;

        dotPositions[index] = position;
    }
}
