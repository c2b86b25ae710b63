/*
 * Keeps the ids of collected treasure chests in a list without repeats; recording an id already
 * present does nothing, and the getter recreates the list when it is null after deserialization.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class LevelObjectRecord
{
	private List<string> _collectedTreasureChestIds = new List<string>();
	public List<string> collectedTreasureChestIds
	{
		get
		{
			if ( _collectedTreasureChestIds == null )
			{
				_collectedTreasureChestIds = new List<string>();
			}
			return _collectedTreasureChestIds;
		}
		set { _collectedTreasureChestIds = value; }
	}

	public bool IsTreasureChestCollected( string treasureChestId )
	{
		return collectedTreasureChestIds.Contains( treasureChestId );
	}

	public void RecordCollectedTreasureChest( string treasureChestId )
	{
		if ( collectedTreasureChestIds.Contains( treasureChestId ) )
		{
			return;
		}

		collectedTreasureChestIds.Add( treasureChestId );
	}
}
