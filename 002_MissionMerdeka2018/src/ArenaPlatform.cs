/*
 * One arena floor: it exposes its warp point and raises PlayerEnterWarpPointEvent when a
 * PlayerEntity's collider enters that trigger. When entering or leaving, it slides 50 units
 * vertically over 3 seconds and sets isTransitioning during the move.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using DG.Tweening;

public class ArenaPlatform : MonoBehaviour
{
    public event Action<ArenaPlatform, PlayerEntity> PlayerEnterWarpPointEvent;

    public ArenaPlatformType type;
    public Transform warpPoint;
    public float surfacePositionOffsetY;

    public float enemySpawnRadiusMin = 5f;
    public float enemySpanwRadiusMax = 10f;

    public bool isTransitioning { get; protected set; }
    /// <summary>
    /// World y of the walkable surface: the transform's y plus the configured offset.
    /// </summary>
    public float surfacePositionY { get { return transform.position.y + surfacePositionOffsetY; } }

    protected virtual void Start()
    {
        // The warp point needs a CollisionMessageRelay component for this subscription.
        var collisionRelay = warpPoint.GetComponent<CollisionMessageRelay>();
        collisionRelay.TriggerEnterEvent += OnEnterWarpPoint;
    }

    #region Warp Point
    public virtual void ActivateWarpPoint()
    {
        warpPoint.gameObject.SetActive(true);
    }

    public virtual void DeactivateWarpPoint()
    {
        warpPoint.gameObject.SetActive(false);
    }

    protected void OnEnterWarpPoint(CollisionMessageRelay sender, Collider otherCollider)
    {
        // Colliders without a PlayerEntity are ignored.
        var playerEntity = otherCollider.GetComponent<PlayerEntity>();
        if (playerEntity != null)
        {
            if (PlayerEnterWarpPointEvent != null)
            {
                PlayerEnterWarpPointEvent(this, playerEntity);
            }
        }
    }
    #endregion

    #region Platform Transition
    public IEnumerator TransitionIn()
    {
        isTransitioning = true;

        // From() starts the platform 50 units above its current local position and settles it
        // there.
        var tween = transform.DOLocalMove(transform.localPosition + Vector3.up * 50f, 3f).From();
        yield return tween.WaitForCompletion();

        isTransitioning = false;
    }

    public IEnumerator TransitionOut()
    {
        isTransitioning = true;

        // Sinks the platform 50 units below its current local position.
        var tween = transform.DOLocalMove(transform.localPosition - Vector3.up * 50f, 3f);
        yield return tween.WaitForCompletion();

        isTransitioning = false;
    }
    #endregion
}
