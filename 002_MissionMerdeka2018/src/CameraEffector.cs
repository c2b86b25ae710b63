/*
 * Trigger volumes that change the main camera while a player is inside. An entering player is
 * tracked along with the collider that touched, and is registered both with the camera controller
 * and with a CameraEffectorLink on the player; an exit removes both registrations. Each frame,
 * Update also drops players whose object went inactive or whose collider was disabled, once they
 * are outside the volume's bounds. Subclasses define the camera change in ApplyEffect and
 * RevertEffect, and OnAdded and OnRemoved call these.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public delegate void CameraEffectorEvent(CameraEffector effector);

[RequireComponent(typeof(Collider))]
public abstract class CameraEffector : MonoBehaviour
{
	private Collider _collider;
	/// <summary>
	/// Stays false until one fixed step has passed after the first enable, so trigger callbacks in
	/// that window are ignored; it is never set back to false.
	/// </summary>
	private bool readyToTrigger = false;

	private List<Entity> triggerEntities = new List<Entity>();
	/// <summary>
	/// Holds the collider each tracked player entered with, so Update can check whether that
	/// collider is still enabled.
	/// </summary>
	private Dictionary<Entity, Collider> triggerColliderLookup = new Dictionary<Entity, Collider>();

	protected virtual void Start()
	{
		_collider = GetComponent<Collider>();
	}

	protected virtual void OnEnable()
	{
		if (!readyToTrigger)
		{
			StartCoroutine(DelayInitialized());
		}
	}

	private IEnumerator DelayInitialized()
	{
		yield return new WaitForFixedUpdate();
		readyToTrigger = true;
	}

	protected virtual void Update()
	{
		if (triggerEntities.Count > 0)
		{
			for (int i = 0; i < triggerEntities.Count; i++)
			{
				Entity _entity = triggerEntities[i];
				if (_entity == null)
				{
					triggerEntities.RemoveAt(i);
					// Steps the index back so the entry that shifted into this slot is not
					// skipped.
					i--;
				}
				else
				{
					// Check if it is inactive or its collider is disabled
					bool _shouldCheckLeaving = false;
					if (!_entity.gameObject.activeInHierarchy)
					{
						_shouldCheckLeaving = true;
					}

					Collider _entityCollider = triggerColliderLookup[_entity];
					if (_entityCollider == null || !_entityCollider.enabled)
					{
						_shouldCheckLeaving = true;
					}

					// An inactive object or a disabled collider stops producing trigger exits, so
					// leaving is judged here by position; an entity still inside the bounds stays
					// registered.
					if (_shouldCheckLeaving && !IsWithinEffectorBounds(_entity.transform))
					{
						RemoveEffector(_entity.transform);
						triggerColliderLookup.Remove(_entity);
						triggerEntities.RemoveAt(i);
						i--;
					}
				}
			}
		}
	}

	private void OnTriggerEnter(Collider otherCollider)
	{
		if (!readyToTrigger)
		{
			return;
		}

		PlayerEntity _player = otherCollider.GetComponent<PlayerEntity>();
		// Make sure the effector only add once for no duplicated layers of colliders
		if (_player != null && !triggerEntities.Contains(_player))
		{
			triggerEntities.Add(_player);
			triggerColliderLookup.Add(_player, otherCollider);
			AddEffector(_player.transform);
		}
	}

	private void OnTriggerExit(Collider otherCollider)
	{
		if (!readyToTrigger)
		{
			return;
		}

		PlayerEntity _player = otherCollider.GetComponent<PlayerEntity>();
		if (_player != null)
		{
			triggerEntities.Remove(_player);
			triggerColliderLookup.Remove(_player);
			RemoveEffector(_player.transform);
		}
	}

	protected bool IsWithinEffectorBounds(Transform target)
	{
		// Uses the collider's world-space axis-aligned bounds, so for a rotated box the corners of
		// its enclosing box also count as inside.
		return _collider.bounds.Contains(target.position);
	}

	protected void AddEffector(Transform triggerTarget)
	{
		if (triggerTarget == null)
		{
			return;
		}
		Singleton<MainCameraController>.instance.AddEffector(triggerTarget, this);

		CameraEffectorLink _link = triggerTarget.gameObject.GetComponent<CameraEffectorLink>();
		if (_link == null)
		{
			// The link is created on first use, so the player carries the list of effectors acting
			// on it.
			_link = triggerTarget.gameObject.AddComponent<CameraEffectorLink>();
		}
		_link.AddEffector(this);
	}

	protected void RemoveEffector(Transform triggerTarget)
	{
		if (triggerTarget == null)
		{
			return;
		}
		Singleton<MainCameraController>.instance.RemoveEffector(triggerTarget, this);

		CameraEffectorLink _link = triggerTarget.gameObject.GetComponent<CameraEffectorLink>();
		if (_link != null)
		{
			_link.RemoveEffector(this);
		}
	}

	public abstract void ApplyEffect();

	public abstract void RevertEffect();

	public virtual void OnAdded()
	{
		ApplyEffect();
	}

	/// <summary>
	/// Passing false removes the effector without undoing its camera change.
	/// </summary>
	public virtual void OnRemoved(bool shouldRevertEffect = true)
	{
		if (shouldRevertEffect)
		{
			RevertEffect();
		}
	}
}
