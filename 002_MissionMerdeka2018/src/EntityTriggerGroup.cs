/*
 * Merges several EntityTrigger components into one pair of enter and exit events. Start adds
 * listeners to every non-null trigger in the list, and each callback raises the group's event
 * again with the same entity.
 */
using UnityEngine;
using System.Collections.Generic;

public class EntityTriggerGroup : MonoBehaviour
{
    public EntityTrigger.EntityTriggerEvent onTriggerEnter;
    public EntityTrigger.EntityTriggerEvent onTriggerExit;
    public List<EntityTrigger> entityTriggers = new List<EntityTrigger>();

    /// <summary>
    /// Triggers added to the list after Start are not connected.
    /// </summary>
    private void Start()
    {
        for (int i = 0; i < entityTriggers.Count; i++)
        {
            var item = entityTriggers[i];
            if (item == null)
                continue;

            item.onTriggerEnter.AddListener(OnEntityTriggerEnter);
            item.onTriggerExit.AddListener(OnEntityTriggerExit);
        }
    }
    
    private void OnEntityTriggerEnter(Entity entity)
    {       
        if (onTriggerEnter != null)
            onTriggerEnter.Invoke(entity);
    }

    private void OnEntityTriggerExit(Entity entity)
    {
        if (onTriggerExit != null)
            onTriggerExit.Invoke(entity);
    }
}
