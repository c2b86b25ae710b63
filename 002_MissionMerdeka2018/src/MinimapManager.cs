/*
 * Keeps one static manager that spawns pooled icons for registered MinimapObjects and repositions
 * them every frame from their world positions. The origin follows the origin object loosely and
 * moves only when that object's icon drifts beyond originRange. Setting the origin shifts content
 * the opposite way. Icons whose objects have been destroyed are recycled to the pool during
 * Update. Registration before any Awake has run returns null.
 */
using System.Collections.Generic;
using UnityEngine;

public class MinimapManager : MonoBehaviour {
	public Transform map;
	public Transform content;
	public Transform mapIconContainer;
	public MinimapObject originMapObject;

	private Vector3 _origin;
	public Vector3 origin {
		get {
			return _origin;
		}
		set {
			_origin = value;
			// Moving content by the negated origin keeps the origin point at content's parent
			// position.
			content.localPosition = -_origin;
		}
	}

	public float mapBounds = 10f;
	public float mapScale = 1f;
	public float originRange = 10f;

	private List<MinimapIcon> icons = new List<MinimapIcon>();
	private Dictionary<MinimapIcon, MinimapObject> mapObjectLookup = new Dictionary<MinimapIcon, MinimapObject>();

	/// <summary>
	/// Assigned in Awake, so the most recently awakened manager receives all registrations.
	/// </summary>
	private static MinimapManager instance {
		get;
		set;
	}

	public static MinimapIcon RegisterMapObject(MinimapObject mapObject) {
		if(instance == null) {
			return null;
		}

		// An object that is already registered gets null rather than a second icon.
		foreach(var pair in instance.mapObjectLookup) {
			if(pair.Value == mapObject) {
				return null;
			}
		}

		var iconPrefab = mapObject.iconPrefab;
		ObjectPool.CreatePool(iconPrefab, 0);

		var icon = ObjectPool.Spawn(iconPrefab);
		icon.Initialize(mapObject);

		instance.icons.Add(icon);
		instance.mapObjectLookup.Add(icon, mapObject);

		Transform iconTransform = icon.transform;
		iconTransform.SetParent(instance.mapIconContainer);
		iconTransform.localRotation = Quaternion.identity;
		// Divides by mapScale, the factor Start applies to map; e.g. mapScale 2 gives icons scale
		// 0.5.
		iconTransform.localScale = Vector3.one / instance.mapScale;

		instance.UpdateIcon(icon, mapObject);

		return icon;
	}
	
	private void Awake() {
		instance = this;
	}

	private void Start() {
		map.localScale = Vector3.one * mapScale;
	}

	private void Update() {
		if(originMapObject != null && originMapObject.icon != null) {
			UpdateIcon(originMapObject.icon, originMapObject);

			Vector3 localPosIcon = originMapObject.icon.transform.localPosition;
			Vector3 posToOrigin = localPosIcon - origin;
			Vector3 toOrigin = Vector3.zero;
			// Pulls the origin only by the excess distance; with originRange 10 and the icon 15
			// away, origin moves 5 toward it, leaving it exactly 10 away.
			if(posToOrigin.sqrMagnitude > originRange * originRange) {
				toOrigin = posToOrigin.normalized * (posToOrigin.magnitude - originRange);
			}

			origin += toOrigin;
		}

		for(int i = 0; i < icons.Count; i++) {
			MinimapIcon icon = icons[i];

			MinimapObject mapObject = null;
			mapObjectLookup.TryGetValue(icon, out mapObject);

			// The origin object's icon was already updated above this loop.
			if(originMapObject != null && mapObject == originMapObject) {
				continue;
			} else if(mapObject == null) {
				icons.RemoveAt(i);
				mapObjectLookup.Remove(icon);
				ObjectPool.Recycle(icon.gameObject);
				// Stepping back keeps the element that shifted into slot i from being skipped.
				i--;
			} else {
				UpdateIcon(icon, mapObject);
			}
		}
	}

	private void UpdateIcon(MinimapIcon icon, MinimapObject mapObject) {
		icon.gameObject.SetActive(mapObject.gameObject.activeInHierarchy);

		Transform mapObjectTransform = mapObject.transform;
		Transform iconTransform = icon.transform;

		// The world position is used directly as the icon's local position in the container, so
		// world units map one-to-one before the map's scaling.
		Vector3 position = mapObjectTransform.position + mapObject.iconPositionOffset;

		// When applicable, clamp icon position to be within the bounds of the minimap
		if(mapObject.shouldClampWithinMapBounds) {			
			Vector3 positionToOrigin = position - origin;
			if(positionToOrigin.sqrMagnitude > mapBounds * mapBounds) {
				// With mapBounds 10 and the object 25 from origin, the icon is placed 10 from
				// origin in the same direction.
				position = origin + (positionToOrigin.normalized * mapBounds);
			}
		}

		iconTransform.localPosition = position;

		if(mapObject.syncRotation) {
			// Copies world rotation into the icon's local rotation.
			iconTransform.localRotation = mapObjectTransform.rotation;
		}
	}
}
