/*
 * Casts a sphere along a beam on each update and damages or pushes the first entity it touches. It
 * draws the beam with a line renderer, plus an optional glow and optional spark transforms.
 * OnEnable shows the visuals and computes the beam at once; after that, Update recomputes it only
 * while the line is visible to a camera or alwaysUpdate is set. UpdateLaser finds the two beam
 * ends, runs the cast, applies the hit rules, and then shortens the drawn beam to the hit point.
 * ToggleLaserLine serves both enable and disable, showing or hiding each visual part that is
 * assigned.
 */
using UnityEngine;
using System;

public class Laser : MonoBehaviour
{
    /// <summary>
    /// When set, endPoint is ignored and the beam runs maxDistance along this transform's forward
    /// axis.
    /// </summary>
    public bool isInfinite;
    public Transform startPoint;
	public Transform endPoint;
    public LineRenderer line;
    public Transform sparkStart;
    public Transform sparkEnd;

    /// <summary>
    /// Radius of the sphere used for the cast, so objects that only graze the beam's axis can still
    /// be hit.
    /// </summary>
    public float radius = 0.2f;
	public float maxDistance = 100f;
    public LayerMask hitableObjectLayers = ~0;
    public bool breakDefense;
    
    public int damage = 1;
    public float damageForce = 50f;
    /// <summary>
    /// Minimum unscaled seconds between two damage hits. Zero or less damages on every UpdateLaser
    /// call that finds a valid target. There is one timer per laser, not one per target.
    /// </summary>
    public float damageInterval = -1f;
    public bool pushWhenNoDamage;
    public bool isLethalToPlayer;
    public GameObject damageEffectPrefab;
    public LineRenderer lineGlow;
    public float defaultGlowThickness = 0.5f;
    public float glowThicknessExpansionRange = 0.5f;

    /// <summary>
    /// Attacker passed to ApplyDamage. Its attackMultiplier scales the damage, and neither it nor
    /// its own hurt boxes take damage from this beam.
    /// </summary>
    public Entity ownerEntity;

    public bool alwaysUpdate;
	
    /// <summary>
    /// Rounds damage times the owner's attackMultiplier, or times 1 with no owner. For example,
    /// damage 1 with a multiplier of 1.5 gives 1.5, which rounds to 2.
    /// </summary>
    protected int finalDamage
    {
        get
        {
            float attackMultiplier = 1f;

            if (ownerEntity != null)
            {
                attackMultiplier = ownerEntity.attackMultiplier;
            }

            return Mathf.RoundToInt(damage * attackMultiplier);
        }
    }

    private float lastDamageTime;

    private void OnEnable()
	{
		ToggleLaserLine(true);

		// Computes the beam right away so the line and sparks are in place before the first
		// Update.
		UpdateLaser();
	}

    private void OnDisable()
    {
        ToggleLaserLine(false);
    }

    private void Update()
	{
		// Off-screen lasers are not recomputed, so they deal no damage unless alwaysUpdate is set.
		if (alwaysUpdate || line.isVisible)
        {
            UpdateLaser();
        }
	}

    public void ToggleLaserLine(bool active)
    {
        if (line != null)
        {
            line.gameObject.SetActive(active);
        }

        if (lineGlow != null)
        {
            lineGlow.gameObject.SetActive(active);
        }
		
		if (sparkStart != null)
		{
			sparkStart.gameObject.SetActive(active);
		}

		if (sparkEnd != null)
		{
			sparkEnd.gameObject.SetActive(active);
		}
	}
	
    public void UpdateLaser()
	{
		Vector3 startPosition = new Vector3();
		Vector3 endPosition = new Vector3();
		
        if (startPoint != null)
		{
			startPosition = startPoint.position;
		}
		else
		{
			startPosition = transform.position;
		}

        // With no endPoint, or with isInfinite set, the far end is measured from this transform
        // rather than from startPoint.
        if (endPoint != null && !isInfinite)
		{
			endPosition = endPoint.position;
		}
		else
		{
			endPosition = transform.position + transform.forward * maxDistance;
		}

        // The length of this vector is also the cast distance, so the cast stops exactly at the
        // far end.
        Vector3 shootDirection = endPosition - startPosition;

        RaycastHit hit;
        if (Physics.SphereCast(startPosition, radius, shootDirection, out hit, shootDirection.magnitude, (int)hitableObjectLayers))
        {
            Entity entity = hit.collider.GetComponent<Entity>();

            if (entity != null)
            {
                bool damageEntity = false;
                // damageEntity is true for the owner itself or for a hurt box that belongs to the
                // owner. Such hits receive nothing, though the beam still stops at them.
                if (entity == ownerEntity)
                {
                    damageEntity = true;
                }
                else if (entity is HurtBox && ((HurtBox)entity).ownerEntity == ownerEntity)
                {
                    damageEntity = true;
                }

                if (!damageEntity)
                {
                    if (ownerEntity != null)
                    {
                        // When the target asks to ignore this damage, it is told the beam passed
                        // by and the method returns early. This leaves the line and sparks where
                        // the previous update placed them.
                        if (entity.ShouldIgnoreDamageCollision(ownerEntity.gameObject))
                        {
                            entity.OnDamagePassedBy(ownerEntity);
                            return;
                        }
                    }
                    else
                    {
                        if (entity.ShouldIgnoreDamageCollision(gameObject))
                        {
                            entity.OnDamagePassedBy(null);
                            return;
                        }
                    }
                    
                    // Projectiles are killed outright, regardless of damageInterval.
                    if (entity is Projectile)
                    {
                        entity.Kill();
                    }
                    else
                    {
                        // Targets already in a hurt state, or whose IHitable reports canHit as
                        // false, take nothing this update.
                        if (!entity.isHurt)
                        {
                            bool canHit = true;

                            IHitable hitable = entity.GetComponent<IHitable>();
                            if (hitable != null)
                            {
                                canHit = hitable.canHit;
                            }

                            if (canHit)
                            {
                                // With damageInterval 0.5 and the last hit at 10.0 s, the next hit
                                // can land only once unscaled time passes 10.5 s.
                                if (damageInterval <= 0f || Time.unscaledTime - lastDamageTime > damageInterval)
                                {
                                    int prevHP = entity.hp;
                                    entity.ApplyDamage(finalDamage, transform.position, ownerEntity, breakDefense);
                                    // Comparing hp before and after shows whether ApplyDamage
                                    // actually removed health, which decides whether the push
                                    // below happens.
                                    int damageApplied = prevHP - entity.hp;

                                    if(damageEffectPrefab != null)
                                        ObjectPool.Spawn(damageEffectPrefab, entity.transform.position);
                                    if (pushWhenNoDamage || damageApplied > 0)
                                    {
                                        Vector3 forceDirection = new Vector3();

                                        // The push points from the beam axis toward the hit point,
                                        // flattened onto the ground plane. For example, a beam
                                        // along +x from the origin that hits at (5, 0, 1) gives v
                                        // = (5, 0, 1), h = (5, 0, 0), and a push along +z.
                                        Vector3 v = hit.point - startPosition;
                                        Vector3 h = Vector3.Project(v, shootDirection);
                                        forceDirection = (v - h).normalized;
                                        forceDirection.y = 0;

                                        // A hit exactly on the axis, or one offset only
                                        // vertically, leaves no sideways component, so the push
                                        // falls back to the beam direction.
                                        if (forceDirection == Vector3.zero)
                                        {
                                            forceDirection = shootDirection.normalized;
                                        }

                                        entity.AddForce(forceDirection * damageForce, ForceMode.Force);
                                    }

                                    lastDamageTime = Time.unscaledTime;

                                    // During a started game, players with health left vanish and
                                    // respawn instead of dying. Disguised players are excluded,
                                    // and every other target is killed.
                                    if (isLethalToPlayer && entity != null && !(entity is DisguisedPlayerEntity))
                                    {
                                        if (GameManager.instance.gameState == GameState.Started && entity is PlayerEntity && entity.hp > 0)
                                        {
                                            PlayerEntity player = (entity as PlayerEntity);
                                            player.Vanish();
                                            PlayerCharactersManager.instance.RespawnPlayer(player);
                                        }
                                        else
                                        {
                                            entity.Kill();
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // The drawn beam stops at the hit distance measured along the beam axis.
            endPosition = startPosition + shootDirection.normalized * hit.distance;
        }

        Vector3 lineStartPosition = startPosition;
        Vector3 lineEndPosition = endPosition;
        // A line renderer in local space needs its points in its parent's space, so the world
        // points are converted.
        if (!line.useWorldSpace && line.transform.parent != null)
        {
            lineStartPosition = line.transform.parent.InverseTransformPoint(startPosition);
            lineEndPosition = line.transform.parent.InverseTransformPoint(endPosition);
        }

        line.SetPosition(0, lineStartPosition);
        line.SetPosition(1, lineEndPosition);
		if (sparkStart != null)
		{
			sparkStart.position = startPosition;
		}
		if (sparkEnd != null)
		{
			sparkEnd.position = endPosition;
		}

        if (lineGlow != null)
        {
            // The glow width is picked again on each update within the default plus or minus the
            // range. For example, 0.5 ± 0.5 gives a width from 0 to 1, which makes the glow
            // flicker.
            float lineThickness = UnityEngine.Random.Range(-glowThicknessExpansionRange, glowThicknessExpansionRange) + defaultGlowThickness;

            lineGlow.SetPosition(0, lineStartPosition);
            lineGlow.SetPosition(1, lineEndPosition);
            lineGlow.startWidth = lineThickness;
            lineGlow.endWidth = lineThickness;
        }
    }
}
