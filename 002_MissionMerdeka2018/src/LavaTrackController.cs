/*
 * Builds a path once at Start from the world positions of trackSegmentGroup's children, in child
 * order. A coroutine then spawns lava containers at the path's first point and tweens each one
 * along the path forever. Spawning stops once the list holds maxLavaContainerCount containers.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Controller that spawns lava containers on the lava scene.
/// </summary>
public class LavaTrackController : MonoBehaviour
{
    public Transform lavaContainerGroup;
    public Transform trackSegmentGroup;

    public Transform lavaContainerPrefab;
    public float lavaContainerSpeed = 10;
    public float lavaContainerLookAhead = 0.1f;
    public float lavaContainerSpawnInterval = 5;
    public int maxLavaContainerCount = 5;

    List<Transform> lavaContainers = new List<Transform>();
    Vector3[] path;

    void Start()
    {
        InitializePath();
        StartCoroutine(SpawnLavaContainer());
    }

    void InitializePath()
    {
        // At least one child is needed, since each container is placed at path[0].
        path = new Vector3[trackSegmentGroup.childCount];
        for (int i = 0; i < trackSegmentGroup.childCount; i++)
        {
            path[i] = trackSegmentGroup.GetChild(i).position;
        }
    }

    IEnumerator SpawnLavaContainer()
    {
        while (true)
        {
            Transform lavaContainer = Instantiate(lavaContainerPrefab);
            lavaContainers.Add(lavaContainer);
            lavaContainer.SetParent(lavaContainerGroup);
            lavaContainer.position = path[0];
            lavaContainer.localRotation = Quaternion.identity;
            lavaContainer.localScale = Vector3.one;
            // SetSpeedBased makes lavaContainerSpeed a speed in units per second, and SetLoops(-1)
            // repeats the path without end.
            lavaContainer.DOPath(path, lavaContainerSpeed, PathType.Linear, PathMode.Full3D).SetLookAt(lavaContainerLookAhead).SetSpeedBased().SetEase(Ease.Linear).SetLoops(-1);

            // The check comes after the spawn, so a maximum of 0 or 1 still spawns one container.
            if (lavaContainers.Count >= maxLavaContainerCount)
                break;

            // With the defaults, 5 / 10 gives 0.5 s, so containers start about 5 units apart along
            // the track.
            float waitDuration = lavaContainerSpawnInterval / lavaContainerSpeed;

            yield return new WaitForSeconds(waitDuration);
        }
    }
}
