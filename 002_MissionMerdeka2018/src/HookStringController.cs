/*
 * Throws a hook from origin toward a destination, moves it there each frame using
 * GameTime.deltaTime, and draws a two-point line from origin to the hook. The first trigger the
 * hook touches, other than the owner, ends the throw. If that collider is a hookable IHookable,
 * the target is recorded and TargetHookedEvent is raised just before CancelHook clears it.
 * Reaching the destination with nothing hooked also cancels, which spawns vanish effects for the
 * line and the hook.
 */
using System;
using UnityEngine;

public class HookStringController : MonoBehaviour
{
    public YoyoHookGadget yoyoHookGadget;
    public GameObject owner;
    public Transform origin;
    public Transform hook;
    public CollisionMessageRelay hookCollisionRelay;
    public LineRenderer line;
    public Transform lineVanishEffectPrefab;
    public Transform hookVanishEffectPrefab;

    public float hookSpeed = 10;
    public float hookDistance = 10;
    public float hookReachedDestinationDistance = 0.3f;

    public bool isHookThrownOut { get; private set; }

    private Vector3 hookDestination;

    public event Action TargetHookedEvent;

    public IHookable hookedTarget { get; private set; }
    public Transform hookedTargetTransform { get; private set; }

    private void Start()
    {
        hookCollisionRelay.TriggerEnterEvent += OnHookTriggerEnter;
        hook.gameObject.SetActive(false);
        line.gameObject.SetActive(false);
        line.positionCount = 2;
    }

    private void Update()
    {
        UpdateHook();
    }

    void UpdateHook()
    {
        if (isHookThrownOut)
        {
            var toDestination = hookDestination - hook.position;
            // Within hookReachedDestinationDistance (0.3, so 0.09 squared), the hook snaps to the
            // destination instead of stepping further.
            if (toDestination.sqrMagnitude < Mathf.Pow(hookReachedDestinationDistance, 2))
            {
                hook.position = hookDestination;
                OnHookReachedDestination();
            }
            else
            {
                hook.position += toDestination.normalized * hookSpeed * GameTime.deltaTime;
            }

            line.SetPosition(0, origin.position);
            line.SetPosition(1, hook.position);
        }
    }

    public void ThrowHook(Vector3 direction)
    {
        // The direction is normalized, so only hookDistance sets the reach: direction (3,0,4) with
        // distance 10 puts the destination 6 along x and 8 along z from origin.
        var destination = origin.position + (direction.normalized * hookDistance);
        ThrowHookAt(destination);
    }

    public void ThrowHookAt(Vector3 destination)
    {
        // A throw already in flight is not redirected.
        if (isHookThrownOut)
        {
            return;
        }

        isHookThrownOut = true;
        hookDestination = destination;

        hook.position = origin.position;
        // Detaching the hook keeps its path in the world independent of the owner's movement.
        hook.SetParent(null);
        hook.gameObject.SetActive(true);
        line.gameObject.SetActive(true);
    }

    public void CancelHook()
    {
        isHookThrownOut = false;
        hookedTarget = null;
        hookedTargetTransform = null;

        if (line.gameObject.activeInHierarchy)
        {
            OnLineVanished();
        }
        line.gameObject.SetActive(false);

        if (hook != null)
        {
            if (hook.gameObject.activeInHierarchy)
            {
                OnHookVanished();
            }
            hook.gameObject.SetActive(false);
        }
    }

    bool HasHookedTarget()
    {
        return (hookedTargetTransform != null && hookedTargetTransform.gameObject.activeInHierarchy);
    }

    private void OnHookReachedDestination()
    {
        if (HasHookedTarget() == false)
        {
            CancelHook();
        }
    }

    void OnHookTriggerEnter(CollisionMessageRelay sender, Collider otherCollider)
    {
        if (HasHookedTarget())
        {
            return;
        }

        // The owner's own collider is ignored. Any other collider ends the throw below, whether it
        // is hookable or not.
        if (otherCollider.gameObject == owner)
        {
            return;
        }

        var hookable = otherCollider.GetComponent<IHookable>();
        if (hookable != null)
        {
            if (hookable.isHookable)
            {
                hookedTarget = hookable;
                hookedTargetTransform = otherCollider.transform;

                if (hookedTarget != null && hookedTargetTransform != null)
                {
                    // Subscribers must read hookedTarget inside the event, because the CancelHook
                    // call that follows sets it back to null.
                    OnTargetHooked();
                }
            }
        }

        CancelHook();
    }

    void OnLineVanished()
    {
        if (lineVanishEffectPrefab != null)
        {
            var fromPoint = line.GetPosition(0);
            var toPoint = line.GetPosition(1);

            var lineEffect = ObjectPool.Spawn(lineVanishEffectPrefab);
            lineEffect.position = fromPoint;
            lineEffect.LookAt(toPoint);
            // The effect is stretched along its forward axis to the line's length: endpoints 10
            // units apart give a z scale of 10.
            lineEffect.localScale = new Vector3(1, 1, (toPoint - fromPoint).magnitude);
        }
    }

    void OnHookVanished()
    {
        if (hookVanishEffectPrefab != null)
        {
            ObjectPool.Spawn(hookVanishEffectPrefab, hook.position);
        }
    }

    void OnTargetHooked()
    {
        if (TargetHookedEvent != null)
        {
            TargetHookedEvent();
        }
    }
}
