/*
 * A switchable flame beam. While activated, each Update sphere-casts forward up to maxDistance and
 * acts on the first entity hit. Projectiles are destroyed. Other entities not owned by
 * ownerEntity, not already hurt and hittable take damage with a sideways push, at most once per
 * damageInterval. The activation state also plays or stops the flame particles and any AudioSource
 * on the same object.
 */
using UnityEngine;

public class Flamethrower : MonoBehaviour, ISwitchable
{
    public ParticleSystem flame;
    public float radius = 0.2f;
    public float maxDistance = 5.0f;
    public LayerMask hitableObjectLayers = ~0;
    public int damage = 1;
    public float damageForce = 50;
    public bool breakDefense;
    public GameObject damageEffectPrefab;
    public Entity ownerEntity;
    public float damageInterval = -1f;
    public bool activateOnStart = true;

    private bool _isActivated = false;
    public bool isActivated
    {
        get
        {
            return _isActivated;
        }
        set
        {
            _isActivated = value;
            if (_isActivated)
            {
                flame.Play();
            }
            else
            {
                flame.Stop();
            }

            if (soundSource != null)
            {
                if (_isActivated)
                {
                    soundSource.Play();
                }
                else
                {
                    soundSource.Stop();
                }
            }
        }
    }

    /// <summary>
    /// One timestamp for the whole beam, in unscaled time, so the interval is shared by all targets
    /// and ignores Time.timeScale.
    /// </summary>
    float lastDamageTime;
    AudioSource soundSource;

    private void Start()
    {
        soundSource = GetComponent<AudioSource>();
        isActivated = activateOnStart;
    }

    private void Update()
    {
        if (!isActivated)
        {
            return;
        }

        Vector3 direction = transform.forward;

        // damage exist entities in the beam
        RaycastHit hitInfo;
        if (Physics.SphereCast(transform.position, radius, direction, out hitInfo, maxDistance, hitableObjectLayers.value))
        {
            Entity hitEntity = hitInfo.collider.GetComponent<Entity>();
            if (hitEntity != null)
            {
                // The owner and any hurt box belonging to the owner both count as the owner, so
                // the beam skips its wielder.
                bool isOwnerEntity = false;
                if (hitEntity == ownerEntity)
                {
                    isOwnerEntity = true;
                }
                else if (hitEntity is HurtBox)
                {
                    isOwnerEntity = ((HurtBox)hitEntity).ownerEntity == ownerEntity;
                }

                if (!isOwnerEntity)
                {
                    if (hitEntity is Projectile)
                    {
                        // Projectiles are destroyed on contact regardless of damageInterval.
                        hitEntity.Kill(null, true);
                    }
                    else if (!hitEntity.isHurt)
                    {
                        bool canHit = true;
                        IHitable hitable = hitEntity.GetComponent<IHitable>();
                        if (hitable != null)
                        {
                            canHit = hitable.canHit;
                        }
                        if (canHit)
                        {
                            // A zero or negative interval damages every frame. With an interval of
                            // 0.5 and a hit at 10.0, no further damage lands until unscaled time
                            // passes 10.5.
                            if (damageInterval <= 0 || (Time.unscaledTime - lastDamageTime) > damageInterval)
                            {
                                int prevHp = hitEntity.hp;
                                hitEntity.ApplyDamage(damage, transform.position, null, breakDefense);
                                // Measures HP actually lost, so a target whose HP did not drop
                                // still gets the spawned effect but no push.
                                int hpDamaged = prevHp - hitEntity.hp;
                                if (damageEffectPrefab != null)
                                {
                                    ObjectPool.Spawn(damageEffectPrefab, hitEntity.transform.position);
                                }
                                if (hpDamaged > 0)
                                {
                                    Vector3 forceDirection = new Vector3();
                                    // The push is the part of the hit offset perpendicular to the
                                    // beam, flattened. With the beam along +z and a hit offset of
                                    // (1, 0, 3), the projection is (0, 0, 3) and the push points
                                    // along +x. A hit right on the beam axis falls back to pushing
                                    // along the beam. Because y is cleared after normalizing, a
                                    // perpendicular with a vertical part gives a shorter push.
                                    Vector3 toEntityDirection = hitInfo.point - transform.position;
                                    Vector3 projection = Vector3.Project(toEntityDirection, direction);
                                    forceDirection = (toEntityDirection - projection).normalized;
                                    forceDirection.y = 0;
                                    if (forceDirection == Vector3.zero)
                                    {
                                        forceDirection = direction.normalized;
                                    }
                                    hitEntity.AddForce(forceDirection * damageForce, ForceMode.Force);
                                }
                                // Updated even when no HP was lost, so any qualifying hit restarts
                                // the interval.
                                lastDamageTime = Time.unscaledTime;
                            }
                        }
                    }
                }
            }
        }
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawLine(transform.position, transform.position + transform.forward * maxDistance);
    }

    public bool isOn
    {
        get
        {
            return isActivated;
        }
        set
        {
            isActivated = value;
        }
    }
}
