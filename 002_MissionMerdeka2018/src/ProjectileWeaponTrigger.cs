/*
 * Enables a ProjectileWeapon only while the trigger is activated and valid entities are inside it.
 * OnTriggerEnter records each entity once, with the collider it entered by, and OnTriggerExit
 * drops it. Update prunes stale entries and sets weapon.enabled by whether any entities remain.
 */
using UnityEngine;
using System.Collections.Generic;

public class ProjectileWeaponTrigger : MonoBehaviour, ISwitchable
{
	[SerializeField]
	bool _isActivated;

	public ProjectileWeapon weapon;
	public LayerMask targetObjectsLayers = -1;
	public List<EntityTag> ignoreEntityTags;

	List<Entity> triggerEntities = new  List<Entity> ();
	Dictionary<Entity, Collider> triggerColliderLookup = new Dictionary<Entity, Collider> ();

	public bool isActivated {
		get {
			return _isActivated;
		}
		set {
			_isActivated = value;
			weapon.enabled = _isActivated;
		}
	}

	void Start ()
	{
		// Assigning the property to itself runs the setter, which copies the serialized value into
		// weapon.enabled.
		isActivated = isActivated;
	}

	void Update ()
	{
		if (!isActivated) {
			return;
		}

		if (triggerEntities.Count > 0) {
			for (int i = 0; i < triggerEntities.Count; i++) {
				bool needToRemove = false;
				// Unity's == treats destroyed objects as null. An entry is also removed when its
				// object is inactive or its recorded collider is gone or disabled.
				if (triggerEntities [i] == null) {
					needToRemove = true;
				} else {
					if (!triggerEntities [i].gameObject.activeInHierarchy) {
						needToRemove = true;
					}

					var collider = triggerColliderLookup [triggerEntities [i]];
					if (collider == null || !collider.enabled) {
						needToRemove = true;
					}
				}
				if (needToRemove) {
					triggerColliderLookup.Remove (triggerEntities [i]);
					// i-- revisits the index that the next entry has shifted into.
					triggerEntities.RemoveAt (i--);
				}
			}
		}

		if (triggerEntities.Count > 0) {
			weapon.enabled = true;
		} else {
			weapon.enabled = false;
		}
	}

	void OnTriggerEnter (Collider otherCollider)
	{
		if (!LayerHelper.ContainsLayer (targetObjectsLayers, otherCollider.gameObject.layer)) {
			return;
		}

		var otherEntity = otherCollider.GetComponent<Entity> ();
		if (otherEntity != null) {
			if (otherEntity.invisible) {
				return;
			}

			if (ignoreEntityTags != null && ignoreEntityTags.Contains (otherEntity.entityTag)) {
				return;
			}

			if (!triggerEntities.Contains (otherEntity)) {
				triggerEntities.Add (otherEntity);
				triggerColliderLookup.Add (otherEntity, otherCollider);
			}
		}
	}

	void OnTriggerExit (Collider otherCollider)
	{
		var otherEntity = otherCollider.GetComponent<Entity> ();
		if (otherEntity != null) {
			// Exit has no layer filter, and any single collider leaving removes the whole entity.
			triggerEntities.Remove (otherEntity);
			triggerColliderLookup.Remove (otherEntity);
		}
	}

	public bool isOn {
		get {
			return isActivated;
		}
		set {
			isActivated = value;
		}
	}
}
