using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Tracks entities inside the trigger and raises enter and exit events, filtered by layer, trigger
/// colliders and tags.
/// </summary>
public class EntityTrigger : MonoBehaviour
{
	#region Public Variables

	/// <summary>
	/// An event that is called when an entity is detected.
	/// </summary>
	public EntityTriggerEvent onTriggerEnter;
	/// <summary>
	/// An event that is called when an entity is no longer detected.
	/// </summary>
	public EntityTriggerEvent onTriggerExit;
	/// <summary>
	/// A list of entity tags to be ignored.
	/// </summary>
	public List<EntityTag> ignoreEntityTags;
	/// <summary>
	/// Indicates whether disguised entities should be ignored.
	/// </summary>
	public bool ignoreDisguisedEntity;
	/// <summary>
	/// Indicates whether the script should deactivate its GameObject when an entity triggers it.
	/// </summary>
	public bool deactivateOnTriggerEnter;
	/// <summary>
	/// Indicates wheather the script should deactivate its GameObject when an entity exits the trigger.
	/// </summary>
	public bool deactivateOnTriggerExit;
	/// <summary>
	/// A layer mask that defines which objects can be triggered.
	/// </summary>
	public LayerMask detectableObjectsLayers = -1;
	/// <summary>
	/// Indicates whether triggers should be ignored. If true, the script will ignore triggers.
	/// </summary>
	public bool ignoreTriggerCollider = true;

	#endregion

	#region Private Variables

	/// <summary>
	/// Holds entities that entered and have not yet left or been disabled; exit events fire only
	/// for these.
	/// </summary>
	private List<Entity> detectedEntities = new List<Entity>();

	#endregion
	
	#region Private Methods

	private void InvokeTriggerEnterEvent(Entity entity)		
	{
		if(onTriggerEnter!= null)
			onTriggerEnter.Invoke(entity);
	}

	private void InvokeTriggerExitEvent(Entity entity)	
	{
		if(onTriggerExit!= null)
			onTriggerExit.Invoke(entity);
	}

	#endregion

	#region Event Handlers

	private void OnTriggerEnter(Collider otherCollider)
	{
		// Unity still sends trigger messages to disabled components, so the check is explicit.
		if(!enabled)
			return;

		if(ignoreTriggerCollider && otherCollider.isTrigger == true)
			return;

		if(!LayerHelper.ContainsLayer(detectableObjectsLayers, otherCollider.gameObject.layer))
			return;

		var entity = otherCollider.GetComponent<Entity>();

		if(entity==null)
			return;

		var entityTag = entity.entityTag;

		if (!ignoreDisguisedEntity)
		{
			var disguiseIdentity = entity.GetComponent<DisguiseIdentity>();

			if (disguiseIdentity != null)
			{
				// Disguised entities are judged by their fake tag unless disguises are ignored.
				entityTag = disguiseIdentity.fakeEntityTag;
			}
		}

		if (ignoreEntityTags != null && ignoreEntityTags.Contains(entityTag))
			return;

		if(!detectedEntities.Contains(entity)){			
			detectedEntities.Add(entity);

			// Unsubscribing first keeps the handler from being attached twice on re-entry.
			entity.DisabledEvent -= OnEntityDisabled;
			entity.DisabledEvent += OnEntityDisabled;
		}
			
		// Fires on every qualifying enter, even if the entity was already tracked.
		InvokeTriggerEnterEvent(entity);

		if (deactivateOnTriggerEnter)
			gameObject.SetActive(false);
	}

	private void OnTriggerExit(Collider otherCollider)
	{	
		if(!enabled)
			return;

		if (ignoreTriggerCollider && otherCollider.isTrigger == true)
			return;

		// Exit skips the layer and tag filters; an untracked entity is ignored below instead.
		var entity = otherCollider.GetComponent<Entity>();
		if(entity==null)
			return;

		if(!detectedEntities.Contains(entity))
			return;


		detectedEntities.Remove(entity);
		
		InvokeTriggerExitEvent(entity);

		if (deactivateOnTriggerExit)
			gameObject.SetActive(false);
	}
	
	/// <summary>
	/// A disabled entity never sends OnTriggerExit, so this raises the exit event for it.
	/// </summary>
	private void OnEntityDisabled(Entity entity)
	{
		if(entity == null)
			return;

		entity.DisabledEvent -= OnEntityDisabled;
		
		if(detectedEntities.Contains(entity)){
			detectedEntities.Remove(entity);
			InvokeTriggerExitEvent(entity);
		}
	}

	#endregion

	#region Events

	[Serializable]
	public class EntityTriggerEvent : UnityEvent<Entity>
	{
		
	}
	#endregion
}
