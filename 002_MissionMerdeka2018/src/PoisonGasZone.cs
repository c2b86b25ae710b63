/*
 * Poisons entities standing in a trigger volume while the gas is on and the game has started.
 * Entities reported by the trigger are kept in detectedEntities whether or not the gas is on. When
 * the gas is on, each unprotected entity is also put in affectedEntities and given a pooled
 * contamination timer, stored in entityTimerLookup. Each frame every timer's rate goes up, and
 * entities that reach 1 are killed. Switching the gas off removes every effect and timer. Leaving
 * the volume, deactivation or death removes the effect from one entity.
 */
using UnityEngine;
using System.Collections.Generic;

public class PoisonGasZone : SwitchableObject
{
    public EntityTrigger entityTrigger;
    public EntityContaminationTimer timerPrefab;
    public float contaminationSpeed = 0.1f;

    /// <summary>
    /// Entities currently inside the trigger, tracked even while the gas is off so switching it on
    /// can poison them at once.
    /// </summary>
    private List<Entity> detectedEntities = new List<Entity>();
    /// <summary>
    /// Entities under contamination; each one has a matching timer in entityTimerLookup.
    /// </summary>
    private List<Entity> affectedEntities = new List<Entity>();
    private Dictionary<Entity, EntityContaminationTimer> entityTimerLookup = new Dictionary<Entity, EntityContaminationTimer>();

    /// <summary>
    /// Reused each frame to collect kills so they run after the scan of affectedEntities.
    /// </summary>
    private List<Entity> entitiesToDestroy = new List<Entity>();

    /// <summary>
    /// Listeners are registered before base.Start runs.
    /// </summary>
    protected override void Start()
    {
        entityTrigger.onTriggerEnter.AddListener(OnEntityTriggerEnter);
        entityTrigger.onTriggerExit.AddListener(OnEntityTriggerExit);

        base.Start();
    }

    void Update()
    {
        if (isOn == false)
            return;
        if (Singleton<GameManager>.instance.gameState != GameState.Started)
            return;

        UpdateEntitiesEffect();
    }

    /// <summary>
    /// Contamination grows linearly with time: with contaminationSpeed 0.1, a timer goes from 0 to
    /// 1 in 10 seconds of active gas.
    /// </summary>
    private void UpdateEntitiesEffect()
    {
        entitiesToDestroy.Clear();
        for(int i = 0; i < affectedEntities.Count; i++)
        {
            var entity = affectedEntities[i];

            // Clear pointer
            if(entity == null)
            {
                affectedEntities.RemoveAt(i);
                // RemoveEffect removed index i from affectedEntities, so stepping back revisits
                // the entry that shifted into it.
                i--;
                continue;
            }

            // Deactivated
            if(entity.gameObject.activeInHierarchy == false)
            {
                RemoveEffect(entity);
                i--;
                continue;
            }

            // Indexing is valid because ApplyEffect always attaches a timer right after adding to
            // affectedEntities.
            var timer = entityTimerLookup[entity];
            timer.contaminationRate += contaminationSpeed * Time.deltaTime;

            // Death
            if(timer.contaminationRate >= 1f)
            {
                entitiesToDestroy.Add(entity);
            }
        }

        // Kill entities
        for(int i = 0; i < entitiesToDestroy.Count; i++)
        {
            entitiesToDestroy[i].Kill(null, true);
        }
    }

    /// <summary>
    /// Ignores null, already affected and PoisonGasProtector-carrying entities, so an entity never
    /// gets two timers.
    /// </summary>
    private void ApplyEffect(Entity entity)
    {
        if (entity == null)
            return;
        if (affectedEntities.Contains(entity))
            return;

        // Check protection
        PoisonGasProtector protector = entity.GetComponent<PoisonGasProtector>();
        if (protector != null)
            return;

        affectedEntities.Add(entity);

        // Subscribe events
        entity.DeathEvent -= OnEntityDeath;
        // Unsubscribing first keeps the handler from being attached twice.
        entity.DeathEvent += OnEntityDeath;

        // Attach Timer
        AttachTimer(entity);
    }

    private void OnEntityDeath(Entity entity, Entity attacker)
    {
        RemoveEffect(entity);
    }

    private void RemoveEffect(Entity entity)
    {
        if (entity == null)
            return;

        affectedEntities.Remove(entity);

        // Unsubscribe events
        entity.DeathEvent -= OnEntityDeath;

        // Remove Timer
        RemoveTimer(entity);
    }

    private void AttachTimer(Entity entity)
    {
        if (entity == null)
            return;

        // The timer comes from the pool and sits above the entity at its status effect top anchor;
        // RemoveTimer returns it to the pool.
        var timer = ObjectPool.Spawn(timerPrefab);
        var trans = timer.transform;
        trans.SetParent(entity.transform);
        trans.localPosition = entity.statusEffectController.GetPositionOffset(StatusEffectPositionAnchor.Top);
        trans.localRotation = Quaternion.identity;
        timer.Initialize();

        entityTimerLookup[entity] = timer;
    }

    private void RemoveTimer(Entity entity)
    {
        EntityContaminationTimer timer = null;
        if(entityTimerLookup.TryGetValue(entity, out timer))
        {
            ObjectPool.Recycle(timer.gameObject);
            entityTimerLookup.Remove(entity);
        }
    }

    // When the gas is enabled
    private void ApplyEffectToAllEntities()
    {
        for(int i = 0; i < detectedEntities.Count; i++)
        {
            // Clear runtime pointer
            if(detectedEntities[i] == null)
            {
                detectedEntities.RemoveAt(i);
                i--;
                continue;
            }

            ApplyEffect(detectedEntities[i]);
        }
    }

    // When the gas is disabled
    private void ClearAllEntitiesEffect()
    {
        for(int i = 0; i < affectedEntities.Count; i++)
        {
            // Clear runtime pointer
            if(affectedEntities[i] == null)
            {
                affectedEntities.RemoveAt(i);
                i--;
                continue;
            }

            RemoveEffect(affectedEntities[i]);
            // RemoveEffect removed this index from the list, so the loop stays on i until the list
            // is empty.
            i--;
        }

        affectedEntities.Clear();
        // Clearing after the loop also drops lookup entries whose entities were null and never
        // reached RemoveTimer.
        entityTimerLookup.Clear();
    }

    private void OnEntityTriggerEnter(Entity entity)
    {
        if (entity == null)
            return;

        if (detectedEntities.Contains(entity) == false)
            detectedEntities.Add(entity);

        // Only affect the entities when the gas is enabled
        if (isOn)
            ApplyEffect(entity);
    }

    private void OnEntityTriggerExit(Entity entity)
    {
        if (entity == null)
            return;

        detectedEntities.Remove(entity);
        // When the gas is off, ClearAllEntitiesEffect has already removed every effect, so only
        // the detection list changes.
        if(isOn)
            RemoveEffect(entity);
    }

    protected override void OnValueChanged()
    {
        base.OnValueChanged();

        if (isOn)
            ApplyEffectToAllEntities();
        else
            ClearAllEntitiesEffect();
    }
}
