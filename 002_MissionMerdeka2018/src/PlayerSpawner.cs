using System;
using UnityEngine;

/// <summary>
/// Spawns the specified player at the game object position and rotation.
/// </summary>
public class PlayerSpawner : MonoBehaviour
{
    /// <summary>
    /// The character id to spawn.
    /// </summary>
    public CharacterId characterId;
    /// <summary>
    /// A player prefab object to spawn. If specified, the spawner will spawn this prefab instead of finding one based on the specified character ID.
    /// </summary>
    public PlayerEntity playerPrefab;
    /// <summary>
    /// Indicates the spawn order. The first spawned player can be controlled by human player.
    /// </summary>
    public int order;
    /// <summary>
    /// Indicates whether to apply <see cref="PlayerEntity.spawnPositionOffset"/>.
    /// </summary>
    public bool applySpawnPositionOffset;
    /// <summary>
    /// If true, initialPlayerCostumeName replaces the equipped costume.
    /// </summary>
    public bool overrideInitialPlayerCostume;
    /// <summary>
    /// The initial player costume name.
    /// </summary>
    public string initialPlayerCostumeName;
    /// <summary>
    /// The controller id of the controller used to control this character.
    /// </summary>
    public string controllerId;
    /// <summary>
    /// A <see cref="MinimapObject"/> component to attach to the spawned player.
    /// </summary>
    public MinimapObject minimapObject;
    /// <summary>
    /// Indicates whether to spawn the player during the Awake call.
    /// </summary>
    public bool spawnOnAwake = true;
    /// <summary>
    /// Indicates whether to record the spawned player into the game's debut characters record.
    /// </summary>
    public bool recordDebutPlayer = true;

    /// <summary>
    /// Raised after spawning; receives null if no prefab was found.
    /// </summary>
    public event Action<PlayerEntity> PlayerSpawnedEvent;

	public PlayerEntity playerEntity{ get; private set; }

	/// <summary>
	/// Spawning in Awake lets the player exist before other Start methods run.
	/// </summary>
	private void Awake()
	{
        if(spawnOnAwake)
		    SpawnPlayer();
	}

	public void SpawnPlayer(){
        if(playerPrefab != null)
        {
            playerEntity = SpawnPlayer(playerPrefab, transform.position, 
            transform.rotation, order, applySpawnPositionOffset, overrideInitialPlayerCostume, 
            initialPlayerCostumeName, recordDebutPlayer, controllerId);
        }
        else
        {
            playerEntity = SpawnPlayer(characterId, transform.position, 
            transform.rotation, order, applySpawnPositionOffset, overrideInitialPlayerCostume, 
            initialPlayerCostumeName, recordDebutPlayer, controllerId);
        }
		
		// The spawner hides itself so the same spawn is not repeated.
		gameObject.SetActive(false);

        if(PlayerSpawnedEvent!=null)
        PlayerSpawnedEvent(playerEntity);

        if (minimapObject != null)
		{
			var t = minimapObject.transform;
			// Reparents the minimap marker and resets it to the player's origin at unit scale; a
			// failed spawn with null playerEntity throws here.
			t.SetParent(playerEntity.transform);
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
		}
	}

	/// <summary>
	/// Spawns a player.
	/// </summary>
	public static PlayerEntity SpawnPlayer(CharacterId characterId,
	Vector3 spawnPosition,
	Quaternion spawnRotation,
	int order,
	bool applySpawnPositionOffset,
	bool overrideInitialPlayerCostume = false,
	string initialPlayerCostumeName = null,
    bool recordDebutPlayer = true,
	string controllerId = null)
	{
		GameObject prefab = PlayerInfoManager.LoadPlayerPrefab(characterId);
		if(prefab!=null){
			var playerPrefab = prefab.GetComponent<PlayerEntity>();
            return SpawnPlayer(playerPrefab, spawnPosition, spawnRotation, order, applySpawnPositionOffset,
            overrideInitialPlayerCostume, initialPlayerCostumeName, recordDebutPlayer, controllerId);
		}

		// Returns null when no prefab exists for the character id.
		return null;
	}

    public static PlayerEntity SpawnPlayer(PlayerEntity playerPrefab,
	Vector3 spawnPosition,
	Quaternion spawnRotation,
	int order,
	bool applySpawnPositionOffset,
	bool overrideInitialPlayerCostume = false,
	string initialPlayerCostumeName = null,
    bool recordDebutPlayer = true,
	string controllerId = null)
	{
		if(playerPrefab!=null){
			if(applySpawnPositionOffset){
				// Offset comes from the prefab, so it is known before instantiation.
				spawnPosition += playerPrefab.spawnPositionOffset;
			}

            var playerInstance = UnityEngine.Object.Instantiate<PlayerEntity>(playerPrefab, spawnPosition, spawnRotation);
			
            if(recordDebutPlayer)
				GameDataManager.gameData.AddDebutCharacter(playerPrefab.characterId);
			
			// order decides the player's position among controlled characters; order 0
			// conventionally spawns the human-controlled one.
			Singleton<PlayerCharactersManager>.instance.AddPlayer(playerInstance, order);
			
			if(playerInstance.playerCostumeController!=null)
			{				
				if (overrideInitialPlayerCostume)
				{
					playerInstance.playerCostumeController.initialSelectedModelName = initialPlayerCostumeName;
				}
				else
				{
					// Without an override, the costume is the one equipped for this character in
					// saved game data.
					CharacterEquipmentSet set = GameDataManager.gameData.playerEquipments.GetCharacterEquipmentSet(playerPrefab.characterId);

					string equippedCostume = set.GetEquipment(EquipmentType.Costume);
					playerInstance.playerCostumeController.initialSelectedModelName = equippedCostume;
				}
			}
			
			// Set after registration, so the manager sees the player before its controller id.
			playerInstance.controllerId = controllerId;
			return playerInstance;
		}
		
		return null;
	}
}
