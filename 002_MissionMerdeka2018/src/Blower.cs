/*
 * Pushes entities inside a relayed trigger volume along the object's up axis. Enter and exit
 * events from triggerArea fill three collections keyed by entity. Each Update first drops stale
 * entries, then applies blowForce to every remaining entity while the blower is activated,
 * skipping entities with an enabled WindResistor or an obstacle in the way. IsBlockedByObstacle
 * sphere-casts from obstacleCheckOrigin along the blow direction for blowDistance. The isActivated
 * setter keeps the particle effect, fan rotation and sound in step with the on state, and isOn
 * exposes the same switch through ISwitchable.
 */
using System.Collections.Generic;
using UnityEngine;

public class Blower : MonoBehaviour, ISwitchable
{
    public CollisionMessageRelay triggerArea;
    public BoxCollider triggerAreaCollider;
    public float blowDistance;
    public float blowForce = 10.0f;
    public Transform obstacleCheckOrigin;
    public LayerMask obstacleLayers = -1;
    public float obstacleCheckRadius = 0.5f;
    public ParticleSystem windEffect;
    public AutoRotate fanRotator;
    public bool activateOnStart = true;

    private AudioSource soundSource;
    private bool _isActivated;
    /// <summary>
    /// triggerEntities and triggerColliderLookup are filled together on enter, and all three
    /// collections are cleared together, so the collider lookup in Update finds an entry for every
    /// listed entity.
    /// </summary>
    private List<Entity> triggerEntities = new List<Entity>();
    private Dictionary<Entity, Collider> triggerColliderLookup = new Dictionary<Entity, Collider>();
    private Dictionary<Entity, WindResistor> windResistorLookup = new Dictionary<Entity, WindResistor>();

    public bool isActivated
    {
        get => _isActivated;
        // Setting the property, even to its current value, replays or stops the effect, fan and
        // sound; null components are skipped.
        set
        {
            _isActivated = value;
            if (windEffect != null)
            {
                if (_isActivated) { windEffect.Play(); }
                else { windEffect.Stop(); }
            }
            if (fanRotator != null)
            {
                fanRotator.enabled = _isActivated;
            }
            if (soundSource != null)
            {
                if (_isActivated) { soundSource.Play(); }
                else { soundSource.Stop(); }
            }
        }
    }

    /// <summary>
    /// Local up in world space, so rotating the blower rotates the wind; both the pushing force and
    /// the obstacle cast use it.
    /// </summary>
    public Vector3 blowDirection => transform.up;

    private void Start()
    {
        // Fetched before isActivated is assigned below, so the setter can start or stop the sound
        // on its first call.
        soundSource = GetComponent<AudioSource>();

        triggerArea.TriggerEnterEvent += OnTriggerAreaEnter;
        triggerArea.TriggerExitEvent += OnTriggerAreaExit;

        isActivated = activateOnStart;
    }

    private void Update()
    {
        if (triggerEntities.Count > 0)
        {
            for (int i = 0; i < triggerEntities.Count; i++)
            {
                bool remove = false;

                // Unity's overloaded null check is true for destroyed entities, so an entity
                // destroyed inside the area is dropped here.
                if (triggerEntities[i] == null)
                {
                    remove = true;
                }
                else
                {
                    // An entity also leaves the list when its object is deactivated, or when the
                    // collider that entered is disabled or destroyed, so it stops being pushed
                    // without needing an exit event.
                    if (!triggerEntities[i].gameObject.activeInHierarchy) { remove = true; }
                    Collider col = triggerColliderLookup[triggerEntities[i]];
                    if (col == null || !col.enabled) { remove = true; }
                }

                if (remove)
                {
                    triggerColliderLookup.Remove(triggerEntities[i]);
                    windResistorLookup.Remove(triggerEntities[i]);
                    triggerEntities.RemoveAt(i);
                    // Step back so the element shifted into slot i is checked rather than skipped.
                    i--;
                    continue;
                }

                bool isResisted = false;
                WindResistor resistor;
                if (windResistorLookup.TryGetValue(triggerEntities[i], out resistor) && resistor.enabled) { isResisted = true; }

                // The vector passed on is blowDirection * blowForce, e.g. (0, 10, 0) for an
                // upright blower with blowForce 10, applied with ForceMode.Force on every frame
                // the entity is unresisted and unobstructed.
                if (isActivated && !isResisted && !IsBlockedByObstacle(triggerEntities[i].transform))
                {
                    Vector3 velocity = blowDirection * blowForce;
                    triggerEntities[i].AddForce(velocity, ForceMode.Force);
                }
            }
        }
    }

    private void OnTriggerAreaEnter(CollisionMessageRelay sender, Collider otherCollider)
    {
        Entity entity = otherCollider.GetComponent<Entity>();

        if (entity != null)
        {
            WindResistor wr = entity.GetComponent<WindResistor>();
            if (wr != null)
            {
                windResistorLookup.Add(entity, wr);
            }

            // Only the first collider of an entity to enter is stored, so the stale check in
            // Update follows that collider.
            if (!triggerEntities.Contains(entity))
            {
                triggerEntities.Add(entity);
                triggerColliderLookup.Add(entity, otherCollider);
            }
        }
    }
    private void OnTriggerAreaExit(CollisionMessageRelay sender, Collider otherCollider)
    {
        Entity entity = otherCollider.GetComponent<Entity>();

        if (entity != null)
        {
            // Any collider carrying the entity that leaves removes it from all three collections
            // at once.
            triggerEntities.Remove(entity);
            triggerColliderLookup.Remove(entity);
            windResistorLookup.Remove(entity);
        }
    }

    /// <summary>
    /// Stretches the box trigger along local y to blowDistance and centres it at half that, so it
    /// spans 0 to blowDistance from the collider's origin; blowDistance 4 gives size.y 4 and
    /// center.y 2.
    /// </summary>
    void OnBlowDistanceChanged()
    {
        if (triggerAreaCollider != null)
        {
            var size = triggerAreaCollider.size;
            size.y = blowDistance;
            triggerAreaCollider.size = size;

            var center = triggerAreaCollider.center;
            center.y = blowDistance / 2f;
            triggerAreaCollider.center = center;
        }
    }

    public bool IsBlockedByObstacle(Transform target)
    {
        RaycastHit hit;
        // Ignores trigger colliders and casts only against obstacleLayers; nothing hit within
        // blowDistance counts as not blocked.
        if (Physics.SphereCast(obstacleCheckOrigin.position, obstacleCheckRadius, blowDirection, out hit, blowDistance, obstacleLayers, QueryTriggerInteraction.Ignore))
        {
            // check if blocked by target (considered as not blocked)
            if (hit.transform.gameObject == target.gameObject) { return false; }

            // Any other first hit blocks, so a target lying off the cast path is blocked by
            // whatever the cast reaches first within blowDistance.
            return true;
        }

        return false;
    }

    /// <summary>
    /// ISwitchable access goes through isActivated so switches also drive the effects.
    /// </summary>
    public bool isOn { get => isActivated; set => isActivated = value; }
}
