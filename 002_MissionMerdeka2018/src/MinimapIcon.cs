/*
 * Base minimap icon that records which MinimapObject it represents.
 */
using UnityEngine;

public class MinimapIcon : MonoBehaviour {
	public MinimapObject minimapObject { get; private set; }

	public virtual void Initialize(MinimapObject minimapObject) {
		this.minimapObject = minimapObject;
	}
}
