/*
 * Editor-created asset that maps disguise ids to entity infos. GetEntityInfo returns the first
 * matching entry, or null when the list is null, empty or has no match.
 */
using UnityEngine;

[CreateAssetMenu]
public class DisguisableEntityDataSet : ScriptableObject
{
	public DisguisableEntityInfo[] entityInfoList;

	public DisguisableEntityInfo GetEntityInfo(DisguisableEntityId id)
	{
		if (entityInfoList == null || entityInfoList.Length == 0) {
			return null;
		}

		for (int i = 0; i < entityInfoList.Length; i++) {
			if (entityInfoList [i].id == id) {
				return entityInfoList [i];
			}
		}

		return null;
	}
}
