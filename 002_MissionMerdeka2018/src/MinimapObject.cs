/*
 * Marks an object for the minimap, holds its icon settings, and registers with MinimapManager on
 * Start to obtain its icon.
 */
using UnityEngine;

public class MinimapObject : MonoBehaviour {
	public MinimapIcon iconPrefab;
	public Vector3 iconPositionOffset;
	public bool shouldClampWithinMapBounds;
	public bool syncRotation;

	public MinimapIcon icon { get; private set; }

	private void Start() {
		icon = MinimapManager.RegisterMapObject(this);
	}
}
