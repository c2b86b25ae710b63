/*
 * Asset that lists action panel prefabs by pad type. CreateActionPanel instantiates the first
 * prefab whose type matches and returns null when none does. The new copy is not parented;
 * ChangeVirtualPad does that.
 */
using UnityEngine;

public class VirtualPadDataset : ScriptableObject
{
	public VirtualPadActionPanelController[] actionPanelPrefabs;

	public VirtualPadActionPanelController GetActionPanelPrefab (VirtualPadType virtualPadType)
	{
		for (int i = 0; i < actionPanelPrefabs.Length; i++) {
			if (actionPanelPrefabs [i].virtualPadType == virtualPadType) {
				return actionPanelPrefabs [i];
			}
		}

		return null;
	}

	public VirtualPadActionPanelController CreateActionPanel (VirtualPadType virtualPadType)
	{
		VirtualPadActionPanelController prefab = GetActionPanelPrefab (virtualPadType);
		if (prefab == null) {
			return null;
		}

		// Create new action panel.
		VirtualPadActionPanelController actionPanel = Instantiate (prefab);
		return actionPanel;
	}
}
