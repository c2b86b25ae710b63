/*
 * Spawns a ring of pooled bars around this object and triggers each bar's animator in turn,
 * looping forever to make a wave. The bars sit on a horizontal circle of the given radius.
 * OnDisable drops them to world y zero and OnEnable restarts the sequence, because coroutines stop
 * when the object is deactivated.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SequentialBarWave : MonoBehaviour
{
    public Transform barPrefab;

    public int numberOfBars = 8;
    public float radius = 1f;
    public float waitBetweenPeriod = 0.3f;
    public float waitEndPeriod = 0.4f;
    public bool shouldWaitAtTheEnd = false;
    public bool shouldStartAtOppositeSide = false;
    public float heightOffset = 0f;

    private List<Animator> animators;
    private Transform[] barTransforms;
    private bool deactivated = false;

    private void OnEnable()
    {
        // The flag makes the first OnEnable do nothing, since it runs before Start has spawned the
        // bars; Start launches the first sequence itself.
        if (deactivated)
        {
            StartCoroutine(StartSequence());
            deactivated = false;
        }
    }

    private void Start()
    {
        animators = new List<Animator>();
        barTransforms = new Transform[numberOfBars];

        SpawnBars();

        StartCoroutine(StartSequence());
    }

    private void OnDisable()
    {
        deactivated = true;

        for (int i = 0; i < barTransforms.Length; i++)
        {
            var barPos = barTransforms[i].position;
            barPos.y = 0;
            barTransforms[i].position = barPos;
        }
    }

    IEnumerator StartSequence()
    {
        while (true)
        {
            foreach (var animator in animators)
            {
                animator.SetTrigger("StartSequence");

                // With 8 bars and a 0.3 s wait, one pass takes 2.4 s, plus waitEndPeriod when that
                // wait is on.
                yield return new WaitForSeconds(waitBetweenPeriod);
            }

            if (shouldWaitAtTheEnd)
            {
                yield return new WaitForSeconds(waitEndPeriod);
            }
        }
    }

    void SpawnBars()
    {
        Vector3 center = transform.position;
        for (int i = 0; i < numberOfBars; i++)
        {
            // This is integer division, so with 8 bars, bar i sits at 45 * i degrees.
            var angle = 360 / numberOfBars * i;

            if (shouldStartAtOppositeSide)
            {
                angle += 180;
            }

            var barPosition = GetBarPosition(center, angle);

            var barTransform = ObjectPool.Spawn<Transform>(barPrefab, barPosition, Quaternion.identity);
            barTransform.SetParent(transform);
            barTransforms[i] = barTransform;

            var animator = barTransform.GetComponentInChildren<Animator>();
            animators.Add(animator);
        }
    }

    Vector3 GetBarPosition(Vector3 center, int angleBetweenBars)
    {
        float angle = angleBetweenBars;
        Vector3 pos;
        // An angle of 0 lies along +z and 90 lies along +x, measured around the vertical axis
        // through the center.
        pos.x = center.x + radius * Mathf.Sin(angle * Mathf.Deg2Rad);
        pos.y = center.y + heightOffset;
        pos.z = center.z + radius * Mathf.Cos(angle * Mathf.Deg2Rad);
        return pos;
    }
}
