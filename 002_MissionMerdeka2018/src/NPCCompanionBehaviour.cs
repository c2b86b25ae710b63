/*
 * A singleton that spawns a companion from a prefab and takes over the PlayerCharacterController
 * it carries. Activate enables this object, spawns a companion when shouldSpawnNew allows, and
 * turns off input processing on agent. SpawnCompanion replaces agent with the spawned controller
 * and clears shouldSpawnNew. The death and game-over handlers raise CompanionDeathEvent and set
 * shouldSpawnNew so that the next Activate spawns again; only the death handler calls Activate
 * immediately.
 */
using System;
using UnityEngine;

public class NPCCompanionBehaviour : Singleton<NPCCompanionBehaviour>
{
    public GameObject companionPrefab;
    public PlayerCharacterController agent;
    public Transform spawnPoint;
    public bool activateOnStart;
    public bool attachToAgent;

    protected GameObject companion;

    /// <summary>
    /// Starts true so the first Activate spawns. It is cleared after each spawn, so repeated
    /// Activate calls keep the same companion.
    /// </summary>
    public bool shouldSpawnNew = true;

    public event Action CompanionDeathEvent;

    protected virtual void Start()
    {
        if (attachToAgent)
        {
            // agent must be assigned when attachToAgent is on, because agent.transform is read
            // without a null check.
            transform.SetParent(agent.transform);
        }

        if (activateOnStart)
        {
            Activate();
        }
    }

    public virtual void Initialize(Entity ownerEntity)
    {

    }

    public virtual void Activate()
    {
        gameObject.SetActive(true);
        
        if (companionPrefab != null && shouldSpawnNew)
        {
            SpawnCompanion();
        }

        // With no agent, for example when no prefab is set and none was assigned, Activate stops
        // after enabling this object.
        if (agent == null)
        {
            return;
        }

        // Disable control to player
        agent.shouldProcessInput = false;
    }

    public virtual void Deactivate()
    {
        gameObject.SetActive(false);

        if (agent == null)
        {
            return;
        }
    }

    public virtual void SpawnCompanion()
    {
        // spawnPoint must be assigned. agent becomes the spawned object's controller, or null if
        // the spawned object has none.
        companion = ObjectPool.Spawn(companionPrefab, spawnPoint.position);
        agent = companion.GetComponent<PlayerCharacterController>();

        shouldSpawnNew = false;
    }

    public virtual void OnCompanionDeathEvent()
    {
        if (CompanionDeathEvent != null)
        {
            CompanionDeathEvent();
        }

        shouldSpawnNew = true;

        // Because shouldSpawnNew was just set, this Activate spawns a fresh companion whenever
        // companionPrefab is set.
        Activate();
    }

    public virtual void OnGameOverEvent()
    {
        if (CompanionDeathEvent != null)
        {
            CompanionDeathEvent();
        }

        shouldSpawnNew = true;
    }
}
