/*
 * Holds one player's saved progress: currency, mission tokens, daily reward chain, level, arena
 * and ranked mission records, inventory, equipment, gadgets and statistics, along with the rules
 * that update them. GameDataManager deserializes or creates an instance and then calls OnLoaded.
 * OnLoaded restores the obscured currency from its serialized backup, estimates missing play time
 * and grants default costumes. It also credits mission tokens for time that passed while the game
 * was closed and resets a broken daily chain. Before each save, OnPreSave adds elapsed play time
 * and copies currency back into the serialized field. Level and ranked mission records live both
 * in a list and in a dictionary cache built from that list on first use, and each add or clear
 * updates both.
 */
using UnityEngine;

using System;
using System.Collections.Generic;
using System.Linq;

using CodeStage.AntiCheat.ObscuredTypes;

using Random = UnityEngine.Random;

[Serializable]
public class GameData : IGameData
{
    public const string CurrencyName = "Cron";
	/// <summary>
	/// GetFormattedCurrencyWithUnit appends this unit after the amount, e.g. 1500 becomes "1500
	/// CR".
	/// </summary>
	public const string CurrencyUnit = "CR";
	/// <summary>
	/// Upper bounds enforced by the currency and premiumCurrency setters through Mathf.Clamp; a
	/// larger assigned value is stored as the maximum.
	/// </summary>
	public const int MaxCurrency = 999999999;
    public const int MaxPremiumCurrency = 999999999;

    /// <summary>
    /// Length of one daily reward chain: ClaimDailyReward resets the chain after this many claims,
    /// and GetTodayRewardIndex wraps indexes modulo this value.
    /// </summary>
    public const int MaxDailyRewardDays = 5;

    /// <summary>
    /// Cap enforced by the missionToken setter; ConsumeMissionToken starts the refill timer only
    /// when a token is taken from a full stock.
    /// </summary>
    private const int MaxMissionToken = 3;
	/// <summary>
	/// UpdateMissionTokenRefill credits one token per elapsed period of this many seconds, and
	/// GetProgressToNextMissionToken divides the remaining time by it.
	/// </summary>
	private const int MissionTokenRefillDuration = 86400; // 24 hours

    // Assuming a player can clear a level within 1 minute on average.
	private const float EstimatedPlayTimePerLevel = 60;

    /// <summary>
    /// Excluded from serialization; the value survives a save through _currency, which OnPreSave
    /// fills and OnLoaded reads back.
    /// </summary>
    [NonSerialized]
    private ObscuredInt _obscuredCurrency = 0;
	
	private GameStatistics _gameStatistics;
	/// <summary>
	/// Like the other object and list properties below, the getter creates an empty instance when
	/// the field is null, so data deserialized without this member still works.
	/// </summary>
	public GameStatistics gameStatistics 
	{ 
		get
		{
			if ( _gameStatistics == null ) 
			{ 
				_gameStatistics = new GameStatistics(); 
			}
			return _gameStatistics;
		}
		set { _gameStatistics = value; }
	}

	private LevelObjectRecord _levelObjectRecord;
	public LevelObjectRecord levelObjectRecord 
	{ 
		get
		{
			if ( _levelObjectRecord == null ) 
			{ 
				_levelObjectRecord = new LevelObjectRecord(); 
			}
			return _levelObjectRecord;
		}
		set { _levelObjectRecord = value; }
	}
	
	private PlayerLevelStats _playerLevelStats;
	public PlayerLevelStats playerLevelStats 
	{ 
		get
		{
			if ( _playerLevelStats == null ) 
			{ 
				_playerLevelStats = new PlayerLevelStats(); 
			}
			return _playerLevelStats;
		}
		set { _playerLevelStats = value; }
	}
	
	private PlayerInventory _playerInventory;
	/// <summary>
	/// The new inventory is stored in the field before InitializePlayerInventory runs, so that
	/// method's own reads of playerInventory get this instance instead of re-entering the creation
	/// branch.
	/// </summary>
	public PlayerInventory playerInventory 
	{ 
		get
		{
			if ( _playerInventory == null ) 
			{ 
				_playerInventory = new PlayerInventory();
				InitializePlayerInventory();
			}
			return _playerInventory;
		}
		set { _playerInventory = value; }
	}
	
	private PlayerEquipments _playerEquipments;
	/// <summary>
	/// InitializePlayerEquipments assigns the default equipments through the setter, replacing the
	/// empty instance just created, so the getter returns the default set.
	/// </summary>
	public PlayerEquipments playerEquipments 
	{ 
		get
		{
			if ( _playerEquipments == null ) 
			{ 
				_playerEquipments = new PlayerEquipments();
				InitializePlayerEquipments();
			}
			return _playerEquipments;
		}
		set { _playerEquipments = value; }
	}

	private List<CharacterId> debutCharacters = new List<CharacterId>();
	public List<CharacterId> DebutCharacters 
	{ 
		get
		{
			if ( debutCharacters == null )
			{
				debutCharacters = new List<CharacterId>();
			}
			return debutCharacters; 
		}
		set { debutCharacters = value; }
	}
	
	private List<EnemyId> debutEnemies = new List<EnemyId>();
	public List<EnemyId> DebutEnemies 
	{ 
		get
		{
			if ( debutEnemies == null )
			{
				debutEnemies = new List<EnemyId>();
			}
			return debutEnemies; 
		}
		set { debutEnemies = value; }
	}

	[SerializeField]
	private int _currency;
	/// <summary>
	/// Reads and writes go through the obscured copy; writes are clamped to 0..MaxCurrency, so
	/// subtracting more than the balance leaves 0.
	/// </summary>
	public ObscuredInt currency 
	{ 
		get { return _obscuredCurrency; }
		set { _obscuredCurrency = Mathf.Clamp( value, 0, MaxCurrency ); }
	}
	
	public string formattedCurrencyWithUnit
	{
		get { return GetFormattedCurrencyWithUnit( currency ); }
	}

	[SerializeField]
	private int _premiumCurrency = 0;
	public int premiumCurrency 
	{ 
		get { return _premiumCurrency; }
		set { _premiumCurrency = Mathf.Clamp( value, 0, MaxPremiumCurrency ); }
	}

	/// <summary>
	/// New data starts with a full stock; the setter clamps to 0..MaxMissionToken, so
	/// UpdateMissionTokenRefill can add more tokens than fit and the stock stops at the cap.
	/// </summary>
	[SerializeField]
	private int _missionToken = MaxMissionToken;
	public int missionToken
	{
		get { return _missionToken; }
		set { _missionToken = Mathf.Clamp( value, 0, MaxMissionToken ); }
	}

	/// <summary>
	/// Moment the next token is due; GetTimeToNextMissionToken subtracts DateTime.Now from it, so a
	/// time in the past gives a negative span.
	/// </summary>
	[SerializeField]
	public DateTime missionTokenRefillEndTime;

	/// <summary>
	/// Realtime clock value at the previous save. It starts at 0 each session, so the first save of
	/// a session adds every second since startup.
	/// </summary>
	[NonSerialized]
	private float lastSavedTime = 0;

	[SerializeField]
	private float _totalPlayTime = 0;
	public float totalPlayTime 
	{ 
		get { return _totalPlayTime; }
		set { _totalPlayTime = value; }
	}

	[SerializeField]
	private bool _noAds = false;
	/// <summary>
	/// A paid build reports no ads regardless of the stored flag, though the setter still writes
	/// the flag.
	/// </summary>
	public bool noAds 
	{ 
		get 
		{ 
			if ( ApplicationInfo.IsPaidVersion ) 
			{
				return true;
			}
			else
			{
				return _noAds;
			}
		}
		set { _noAds = value; }
	}


	[SerializeField]
	private int _selectedDailyRewardSetIndex = 0;
	public int selectedDailyRewardSetIndex 
	{ 
		get { return _selectedDailyRewardSetIndex; }
		set { _selectedDailyRewardSetIndex = value; }
	}

	[SerializeField]
	private int _collectedDailyRewardCount = 0;
	public int collectedDailyRewardCount 
	{ 
		get { return _collectedDailyRewardCount; }
		set { _collectedDailyRewardCount = value; }
	}

	/// <summary>
	/// Local midnight after the last claim. It stays DateTime.MinValue until the first claim, which
	/// makes CheckDailyRewardChain reset and select a reward set on load and lets
	/// CanClaimDailyReward pass its time check.
	/// </summary>
	[SerializeField]
	public DateTime nextDailyRewardDay = DateTime.MinValue;



	private List<PlayerStatsData> playerStatsDataList = new List<PlayerStatsData>();
	public List<PlayerStatsData> PlayerStatsDataList 
	{ 
		get
		{
			if ( playerStatsDataList == null )
			{
				playerStatsDataList = new List<PlayerStatsData>();
			}
			return playerStatsDataList; 
		}
		set { playerStatsDataList = value; }
	}
	
	private List<GadgetStatsData> gadgetStatsDataList = new List<GadgetStatsData>();
	public List<GadgetStatsData> GadgetStatsDataList 
	{ 
		get
		{
			if ( gadgetStatsDataList == null )
			{
				gadgetStatsDataList = new List<GadgetStatsData>();
			}
			return gadgetStatsDataList; 
		}
		set { gadgetStatsDataList = value; }
	}
	
	private List<MissionRecord> missionRecords = new List<MissionRecord>();
	public List<MissionRecord> MissionRecords 
	{ 
		get
		{
			if ( missionRecords == null )
			{
				missionRecords = new List<MissionRecord>();
			}
			return missionRecords; 
		}
		set { missionRecords = value; }
	}
	
	private List<AchievementId> claimedAchievements = new List<AchievementId>();
	public List<AchievementId> ClaimedAchievements 
	{ 
		get
		{
			if ( claimedAchievements == null )
			{
				claimedAchievements = new List<AchievementId>();
			}
			return claimedAchievements; 
		}
		set { claimedAchievements = value; }
	}
	
	private List<ArenaRecord> arenaRecords = new List<ArenaRecord>();
	public List<ArenaRecord> ArenaRecords 
	{ 
		get
		{
			if ( arenaRecords == null )
			{
				arenaRecords = new List<ArenaRecord>();
			}
			return arenaRecords; 
		}
		set { arenaRecords = value; }
	}
	
	private RankedMissionRankingRecord rankedMissionRankingRecord =  new RankedMissionRankingRecord();
	public RankedMissionRankingRecord RankedMissionRankingRecord 
	{ 
		get
		{
			if ( rankedMissionRankingRecord == null )
			{
				rankedMissionRankingRecord = new RankedMissionRankingRecord( 1 );
			}
			return rankedMissionRankingRecord; 
		}
		set { rankedMissionRankingRecord = value; }
	}
	
	private List<RankedMissionRecord> rankedMissionRecords = new List<RankedMissionRecord>();
	public List<RankedMissionRecord> RankedMissionRecords 
	{ 
		get
		{
			if ( rankedMissionRecords == null )
			{
				rankedMissionRecords = new List<RankedMissionRecord>();
			}
			return rankedMissionRecords; 
		}
		set { rankedMissionRecords = value; }
	}

    /// <summary>
    /// Built on first access from RankedMissionRecords. Dictionary.Add throws if two records share
    /// an id, so ids in the list must be unique.
    /// </summary>
    private Dictionary<string, RankedMissionRecord> _rankedMissionRecordsLookup;
	private Dictionary<string, RankedMissionRecord> rankedMissionRecordsLookup
	{
		get
		{
			if ( _rankedMissionRecordsLookup == null )
			{
				_rankedMissionRecordsLookup = new Dictionary<string, RankedMissionRecord>();
				foreach ( var record in RankedMissionRecords )
				{
					_rankedMissionRecordsLookup.Add( record.id, record );
				}
			}
			return _rankedMissionRecordsLookup;
		}
	}

	private List<LevelRecord> levelRecords = new List<LevelRecord>();
	public List<LevelRecord> LevelRecords 
	{ 
		get
		{
			if ( levelRecords == null )
			{
				levelRecords = new List<LevelRecord>();
			}
			return levelRecords; 
		}
		set { levelRecords = value; }
	}
	/// <summary>
	/// Built on first access from LevelRecords and keyed by level; two records with the same level
	/// would make Dictionary.Add throw.
	/// </summary>
	private Dictionary<int, LevelRecord> _levelRecordsLookup;
	private Dictionary<int, LevelRecord> levelRecordsLookup
	{
		get
		{
			if ( _levelRecordsLookup == null )
			{
				_levelRecordsLookup = new Dictionary<int, LevelRecord>();
				foreach ( var record in LevelRecords )
				{
					_levelRecordsLookup.Add( record.level, record );
				}
			}
			return _levelRecordsLookup;
		}
	}

	private List<string> levelPassProductIds = new List<string>();
	public List<string> LevelPassProductIds
	{
		get
		{
			if ( levelPassProductIds == null )
			{
				levelPassProductIds = new List<string>();
			}
			return levelPassProductIds;
		}
		set
		{
			levelPassProductIds = value;
		}
	}

    #region Initialize

    /// <summary>
    /// Runs after deserialization or creation. It restores currency first, then backfills play
    /// time, grants default costumes, credits tokens earned while closed and finally checks the
    /// daily chain against the current date.
    /// </summary>
    public void OnLoaded()
	{
		// Convert _currency to ObscuredInt
		currency = _currency;

		// Backfill for data without play time, e.g. 12 completed levels give 12 * 60 = 720
		// seconds; LoadGameData compares this value to decide which save is newer.
		if ( totalPlayTime <= 0 )
		{
			int levelCount = GetCompletedLevelCount();

			totalPlayTime = levelCount * EstimatedPlayTimePerLevel;
		}

		InitializePlayerDefaultCostume();

		// Missing Mission Token
		UpdateMissionTokenRefill();

		// Update daily reward
		CheckDailyRewardChain();
	}

	/// <summary>
	/// Called by GameDataManager.Save just before serializing.
	/// </summary>
	public void OnPreSave()
	{
		// Update play time
		float currentTime = Time.realtimeSinceStartup;
		float delta = currentTime - lastSavedTime;
		// The guard skips a zero or negative delta, so total play time never decreases here.
		if ( delta > 0 )
		{
			totalPlayTime += delta;
		}
		

		// Backup ObscuredInt value
		_currency = currency;
		
		// Update last saved time
		lastSavedTime = currentTime;
	}

	#endregion

	#region Currency
	
	public static string GetFormattedCurrencyWithUnit( int currency )
	{
		return string.Format( "{0} {1}", currency, CurrencyUnit );
	}
	
	/// <summary>
	/// The statistic receives the full amount even when the clamp drops part of it: at 999999990,
	/// adding 100 leaves currency at 999999999 but raises collectedCurrencyTotal by 100.
	/// </summary>
	public void AddCurrency( int amount )
	{
		// Will clamp in setter.
		currency += amount;

		gameStatistics.collectedCurrencyTotal += amount;

		Messenger.Broadcast( "CurrencyUpdated" );
	}
	
	/// <summary>
	/// Touches no statistic; a result below zero is clamped to 0.
	/// </summary>
	public void SubstractCurrency( int amount ) 
	{
		// Will clamp in setter.
		currency -= amount;

		Messenger.Broadcast( "CurrencyUpdated" );
	}
    #endregion
	#region Player Inventory
	/// <summary>
	/// Called only from the playerInventory getter when a new inventory is created; adds each
	/// default entry with its quantity.
	/// </summary>
	private void InitializePlayerInventory()
	{
		// Add initial items.
		DefaultInventoryInfo info = ItemDataManager.LoadDefaultInventoryInfo();
		
		foreach ( InventoryEntry entry in info.defaultInventoryEntries )
		{
			playerInventory.AddItem( entry.itemId, entry.quantity );
		}
	}
	#endregion
	#region Player Equipments
	/// <summary>
	/// Called only from the playerEquipments getter; replaces the freshly created equipments with
	/// the default set.
	/// </summary>
	private void InitializePlayerEquipments()
	{
		// Add initial items.
		DefaultInventoryInfo info = ItemDataManager.LoadDefaultInventoryInfo();

		playerEquipments = info.defaultPlayerEquipments;
	}
	#endregion
	#region Player Default Costume
	/// <summary>
	/// Initializes the player default costume.
	/// </summary>
	/// <remarks>Needs to be called after all related inventory data are loaded.</remarks>
	private void InitializePlayerDefaultCostume()
	{
		// Get all player id.
		List<PlayerInfo> allPlayerInfo = PlayerInfoManager.GetAllPlayerInfo();
		
		// Runs for each known character on every load; InitializePlayerDefaultEquipment acts only
		// for costumes not yet in the inventory.
		foreach ( PlayerInfo playerInfo in allPlayerInfo )
		{
			string defaultCostumeId = playerInfo.defaultCostumeId;
			
			// Equip default item.
			InitializePlayerDefaultEquipment( playerInfo.id, defaultCostumeId );
		}
	}
	
	/// <summary>
	/// The default costume is granted and equipped only when the inventory lacks it, so on later
	/// loads an owned costume is left as is and the current equipment is not changed.
	/// </summary>
	private void InitializePlayerDefaultEquipment( CharacterId characterId, string equipmentId )
	{
		EquipmentDefinition equipmentDefinition = ItemDataManager.LoadItemDefinition( equipmentId ) as EquipmentDefinition;
		
		if ( ! playerInventory.ContainsItem( equipmentId ) )
		{
			// Player should automatically have access to the default item.
			playerInventory.AddItem( equipmentId, 1 );

			// Automatically equip item
			CharacterEquipmentSet equipmentSet = playerEquipments.GetCharacterEquipmentSet( characterId );
			equipmentSet.Equip( equipmentDefinition );
		}	
	}
	#endregion
	#region Player Stats Data
	/// <summary>
	/// Returns the saved stats for a character, or adopts the matching entry from the default game
	/// data in Resources on first request. The adopted entry is added to the list so later calls
	/// find it there. Returns null when neither source has the character.
	/// </summary>
	public PlayerStatsData GetPlayerStatsData( CharacterId playerId )
	{
		PlayerStatsData playerStatsData = null;

		for ( int i = 0; i < PlayerStatsDataList.Count; i ++ )
		{
			if ( PlayerStatsDataList[ i ].playerId == playerId )
			{
				playerStatsData = PlayerStatsDataList[ i ];
				break;
			}
		}

		// Create data.
		if ( playerStatsData == null )
		{
			// Deserializes the whole default game data each time a character is missing from the
			// list.
			GameData defaultGameData = GameDataManager.LoadDefaultGameDataInResources();
			
			for ( int i = 0; i < defaultGameData.PlayerStatsDataList.Count; i ++ )
			{
				if ( defaultGameData.PlayerStatsDataList[ i ].playerId == playerId )
				{
					playerStatsData = defaultGameData.PlayerStatsDataList[ i ];
					PlayerStatsDataList.Add( playerStatsData );
					
					break;
				}
			}
		}
		
		return playerStatsData;
	}
	#endregion
	#region Gadget Stats Data

	public GadgetStatsData GetGadgetStatsData( GadgetId gadgetId )
	{
		for ( int i = 0; i < GadgetStatsDataList.Count; i ++ )
		{
			if ( GadgetStatsDataList[ i ].gadgetId == gadgetId )
			{
				return GadgetStatsDataList[ i ];
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// A gadget counts as unlocked exactly when a stats entry exists for it; UnlockGadget creates
	/// that entry.
	/// </summary>
	public bool IsGadgetUnlocked( GadgetId gadgetId )
	{
		for ( int i = 0; i < GadgetStatsDataList.Count; i ++ )
		{
			if ( GadgetStatsDataList[ i ].gadgetId == gadgetId )
			{
				return true;
			}
		}

		return false;
	}
	
	/// <summary>
	/// Ignores Undefined and already unlocked gadgets, so each gadget has at most one stats entry.
	/// </summary>
	public void UnlockGadget( GadgetId gadgetId )
	{
		if ( gadgetId == GadgetId.Undefined )
		{
			return;
		}

		if ( IsGadgetUnlocked( gadgetId ) )
		{
			return;
		}
		
		GadgetStatsDataList.Add( new GadgetStatsData( gadgetId ) );
	}
	#endregion
	#region Level Records
	/// <summary>
	/// Looks up through the dictionary cache; returns null for a level never completed.
	/// </summary>
	public LevelRecord GetLevelRecord( int level )
	{
		LevelRecord levelRecord = null;
		levelRecordsLookup.TryGetValue( level, out levelRecord );
		return levelRecord;
	}

	/// <summary>
	/// Keeps the best stars and the best score independently, e.g. a record of 3 stars and score
	/// 500, updated with 2 stars and 800, becomes 3 stars and 800. A new record goes into both the
	/// list and the cache. LevelCompleted is broadcast on every call, and NewLevelRecordAdded only
	/// for the first completion.
	/// </summary>
	public LevelRecord SetLevelRecord( int level, int stars, int score )
	{
		// Retrieve record at indicated level.
		LevelRecord record = GetLevelRecord( level );

		if ( record == null ) 
		{
			// No level record. Add new.
			record = new LevelRecord( level, stars, score );
			LevelRecords.Add( record );
			levelRecordsLookup.Add( level, record );
			
			// Dispatch notifications.
			Messenger.Broadcast( "NewLevelRecordAdded" );
		}
		else
		{
			// Update level record.
			if ( stars > record.stars )
			{
				record.stars = stars;
			}
			
			if ( score > record.score )
			{
				record.score = score;
			}
		}

		Messenger.Broadcast( "LevelCompleted" );

		return record;
	}
	
	/// <summary>
	/// A record exists only once a level is completed, so the record count is the completed count.
	/// </summary>
	public int GetCompletedLevelCount()
	{
		return LevelRecords.Count;
	}
	
	public bool IsLevelCompleted( int level )
	{
        return levelRecordsLookup.ContainsKey( level );
    }
	
	public void ClearAllLevelRecords() 
	{
		LevelRecords.Clear();
		levelRecordsLookup.Clear();
	}
	
	/// <summary>
	/// Records levels 1 through the level total with 3 stars and score 0, keeping any higher
	/// existing score, and broadcasts LevelCompleted once per level.
	/// </summary>
	public void UnlockAllLevels() 
	{
		var levelCount = LevelInfoManager.GetLevelTotal();
		
		for ( var i = 1; i <= levelCount; i ++ ) 
		{
			SetLevelRecord( i, 3, 0 );
		}
	}

	/// <summary>
	/// Returns the record with the highest level among those whose level maps to the given world,
	/// or null when there are none.
	/// </summary>
	public LevelRecord GetLastCompletedLevelRecord( int world )
	{
		if ( LevelRecords == null || LevelRecords.Count == 0 ) {
			return null;
		}
		
		// Filter target records.
		List<LevelRecord> records = new List<LevelRecord>();
		
		for ( int i = 0; i < LevelRecords.Count; i ++ ) 
		{
			if ( LevelInfoManager.GetWorldLevel( LevelRecords[ i ].level ).world == world )
			{
				records.Add( LevelRecords[ i ] );
			}
		}

		if ( records.Count == 0 ) 
		{
			return null;
		}
		
		// Sort collection.
		records = records.OrderBy( i => ( i.level ) ).ToList();
		
		// Retrieve the last record with maximum level.
		return records.Last();
	}
	
	public int GetCompletedGameLevelStarsTotal()
	{
		int total = 0;
		
		foreach ( LevelRecord record in LevelRecords ) 
		{
			total += record.stars;
		}
		
		return total;
	}
	
	public int GetCompletedGameLevelScoreTotal()
	{
		int total = 0;
		
		foreach ( LevelRecord record in LevelRecords ) 
		{
			total += record.score;
		}
		
		return total;
	}
	#endregion
	#region Debuts
	/// <summary>
	/// Ignores Undefined and repeats, so each character appears at most once.
	/// </summary>
	public void AddDebutCharacter( CharacterId characterId )
	{
		if ( characterId == CharacterId.Undefined )
		{
			return;
		}

		if ( DebutCharacters.Contains( characterId ) )
		{
			return;
		}
		
		DebutCharacters.Add( characterId );
	}
	
	public bool IsCharacterDebuted( CharacterId characterId )
	{
		return DebutCharacters.Contains( characterId );
	}
	
	/// <summary>
	/// Skips ids already listed.
	/// </summary>
	public void AddDebutEnemy( EnemyId enemyId )
	{
		if ( DebutEnemies.Contains( enemyId ) )
		{
			return;
		}
		
		DebutEnemies.Add( enemyId );
	}
	
	public bool IsEnemyDebuted( EnemyId enemyId )
	{
		return DebutEnemies.Contains( enemyId );
	}
	#endregion
	#region Level Passes

	/// <summary>
	/// Ordinal string comparison against each owned product id.
	/// </summary>
	public bool HasLevelPass( string levelPassProductId )
	{
		for ( int i = 0; i < LevelPassProductIds.Count; i ++ )
		{
			if ( LevelPassProductIds[ i ] == levelPassProductId )
			{
				return true;
			}
		}
		
		return false;
	}
	
	public void AddLevelPass( string levelPassProductId )
	{
		if ( LevelPassProductIds.Contains( levelPassProductId ) ) 
		{
			return;
		}
		
		LevelPassProductIds.Add( levelPassProductId );
	}
	
	/// <summary>
	/// Grants every level pass listed by LevelInfoManager; AddLevelPass skips passes already owned.
	/// </summary>
	public void UnlockAllLevelPasses()
	{
		List<LevelPassInfo> allLevelPasses = LevelInfoManager.GetLevelPassInfoList();
		
		for ( int i = 0; i < allLevelPasses.Count; i ++ )
		{
			AddLevelPass( allLevelPasses[ i ].productId );
		}
	}

    #endregion

    #region Mission

    #region Mission Record
    /// <summary>
    /// Linear search that returns the first record with the id, or null.
    /// </summary>
    public MissionRecord GetMissionRecord( string id )
	{
		for ( int i = 0; i < MissionRecords.Count; i ++ )
		{
			if ( MissionRecords[ i ].id == id )
			{
				return MissionRecords[ i ];
			}
		}
		
		return null;
	}

	/// <summary>
	/// Appends without looking for an existing record with the same id.
	/// </summary>
	public void AddMissionRecord( MissionRecord missionRecord )
	{
		MissionRecords.Add( missionRecord );
	}
	
	public void RemoveMissionRecord( MissionRecord missionRecord )
	{
		MissionRecords.Remove( missionRecord );
	}
	#endregion

	/// <summary>
	/// Negative once the refill end time has passed.
	/// </summary>
	public TimeSpan GetTimeToNextMissionToken()
	{
		return missionTokenRefillEndTime - DateTime.Now;
	}

	/// <summary>
	/// Fraction of the current refill period already elapsed: with 21600 seconds remaining, 1 -
	/// 21600/86400 = 0.75. The result is not clamped, so it exceeds 1 once the end time has passed
	/// until UpdateMissionTokenRefill runs.
	/// </summary>
	public float GetProgressToNextMissionToken()
	{
		return ( float )( 1 - GetTimeToNextMissionToken().TotalSeconds / MissionTokenRefillDuration );
	}

	public void AddMissionToken() 
	{
		missionToken = missionToken + 1;
	}

	/// <summary>
	/// Does nothing with no tokens. When the stock was full (3 to 2), a new 24-hour period starts;
	/// below full, the running timer is kept, so a refill in progress is not restarted.
	/// </summary>
	public void ConsumeMissionToken()
	{
		if ( missionToken <= 0 )
		{
			return;
		}
		
		int oldMissionToken = missionToken;

		// Decrease mission token.
		missionToken = missionToken - 1;
		
		if ( oldMissionToken == MaxMissionToken )
		{
			// Start refill if reached max capacity.
			StartRefillMissionToken();
		}
	}

	public void StartRefillMissionToken()
	{
		missionTokenRefillEndTime = DateTime.Now.AddSeconds( MissionTokenRefillDuration );
	}

	/// <summary>
	/// Credits tokens for each refill period that has ended and rebases the timer. Example: an end
	/// time 100000 seconds in the past gives floor(100000/86400) + 1 = 2 tokens, clamped to 3 by
	/// the setter. The remainder, 100000 % 86400 = 13600 seconds, is taken off a new 86400-second
	/// period, so the next token is due in 72800 seconds.
	/// </summary>
	public void UpdateMissionTokenRefill()
	{
		if ( missionToken >= MaxMissionToken )
		{
			// No need to refill.
			return;
		}

		TimeSpan timeToNextRefill = GetTimeToNextMissionToken();

		// Payback for the past refill duration, if game was closed.
		float totalSeconds = ( float )( timeToNextRefill.TotalSeconds );

		// A positive remaining time means the current period is still running and nothing changes.
		if ( totalSeconds <= 0 )
		{
			// Add mission token.
			// At least 1 token: the end reached, plus one for each full period after it.
			int tokenCount = Mathf.FloorToInt( Mathf.Abs( totalSeconds ) / MissionTokenRefillDuration ) + 1;
			
			missionToken += tokenCount;

			missionTokenRefillEndTime = DateTime.Now.AddSeconds( MissionTokenRefillDuration );
			
			float timeOffset = Mathf.RoundToInt( Mathf.Abs( totalSeconds ) % MissionTokenRefillDuration );
			// Compensate time by adding time offset in negative direction.
			missionTokenRefillEndTime = missionTokenRefillEndTime.AddSeconds( -timeOffset );
		}
	}
	#endregion

	/// <summary>
	/// True if any mission record is marked completed.
	/// </summary>
	public bool HasCompletedMission()
	{
		for ( int i = 0; i < MissionRecords.Count; i ++ )
		{
			if ( MissionRecords[ i ].isCompleted )
			{
				return true;
			}
		}

		return false;
	}
	
	public bool IsAchievementRewardClaimed( AchievementId achievementId )
	{
		return ClaimedAchievements.Contains( achievementId );
	}
	
	/// <summary>
	/// The id is recorded at most once, while RewardManager.GiveReward runs on each call whose
	/// achievement data has a reward.
	/// </summary>
	public void ClaimAchievementReward( AchievementId achievementId )
	{
		AchievementData data = AchievementManager.GetAchievementData( achievementId );

		if ( ! ClaimedAchievements.Contains( achievementId ) )
		{
			ClaimedAchievements.Add( achievementId );
		}

		if ( data.reward != null )
		{
			RewardManager.GiveReward( data.reward );
		}
	}
	
	public TimeSpan GetTimeToNextDailyReward()
	{
		return nextDailyRewardDay - DateTime.Now;
	}

	/// <summary>
	/// Needs at least one completed level; after that, the reward is claimable once the current
	/// time is past nextDailyRewardDay.
	/// </summary>
	public bool CanClaimDailyReward()
	{
		if ( levelRecords.Count <= 0 )
		{
			return false;
		}

		return DateTime.Now > nextDailyRewardDay;
	}

	/// <summary>
	/// After the fifth claim the count returns to 0 and a new set is chosen. The next claim opens
	/// at local midnight tomorrow, a notification is scheduled for that moment, and the data is
	/// saved at once.
	/// </summary>
	public void ClaimDailyReward( Reward reward )
	{
		RewardManager.GiveReward( reward );

		// Update daily reward set information.
		collectedDailyRewardCount ++;
		if ( collectedDailyRewardCount == MaxDailyRewardDays )
		{
			ResetDailyReward();
		}

		// Update timer if claimed.
		nextDailyRewardDay = DateTime.Today.AddDays( 1 );

		// Reset notification
		NotificationManager.ScheduleLocalNotification( NotificationId.DailyReward, nextDailyRewardDay, true );

		GameDataManager.Save();
	}

	/// <summary>
	/// Example: a claim on day 9 sets nextDailyRewardDay to the start of day 10. Opening the game
	/// at any time on day 10 keeps the chain, and from day 11 on it resets.
	/// </summary>
	public void CheckDailyRewardChain()
	{
		// Reset reward if user has not claimed the reward for a day.
		if ( ( DateTime.Now - nextDailyRewardDay ).TotalDays > 1 )
		{
			ResetDailyReward();
		}
	}

	// - Start a different reward chain
	public void ResetDailyReward()
	{
		// The chain restarts from its first reward, and RewardManager picks which set is used.
		collectedDailyRewardCount = 0;
		selectedDailyRewardSetIndex = RewardManager.SelectDailyRewardSetIndex();
	}

	/// <summary>
	/// Index of the reward shown for today. After today's claim nextDailyRewardDay is tomorrow, so
	/// the index steps back one with wraparound: a count of 2 gives 1, and a count reset to 0 by
	/// the fifth claim gives (0 - 1 + 5) % 5 = 4. Before claiming, the count itself is the next
	/// index.
	/// </summary>
	public int GetTodayRewardIndex()
	{
		int index = 0;
		if ( nextDailyRewardDay > DateTime.Today )
		{
			// Already claimed.
			index = ( collectedDailyRewardCount - 1 + MaxDailyRewardDays ) % MaxDailyRewardDays;
		}
		else
		{
			// Not claimed.
			index = collectedDailyRewardCount;
		}
		return index;
	}

	public ArenaRecord GetArenaRecord( ArenaId id )
	{
		for ( int i = 0; i < ArenaRecords.Count; i ++ )
		{
			if ( ArenaRecords[ i ].arenaId == id )
			{
				return ArenaRecords[ i ];
			}
		}

		return null;
	}
	
	/// <summary>
	/// timeUsed is overwritten by the latest run, while cleared round and score keep their best
	/// values; the current player level is stamped on each call.
	/// </summary>
	public void SetArenaRecord( ArenaId arenaId, int clearedRound, float timeUsed, int score )
	{
		ArenaRecord arenaRecord = GetArenaRecord( arenaId );

		if ( arenaRecord == null ) 
		{
			// No arena record. Add new.
			arenaRecord = new ArenaRecord();
			arenaRecord.arenaId = arenaId;
			
			// Add it to the list.
			ArenaRecords.Add( arenaRecord );
		}
		
		// Update level record.
		arenaRecord.timeUsed = timeUsed;
		
		if ( clearedRound > arenaRecord.clearedRound ) 
		{
			arenaRecord.clearedRound = clearedRound;
		}
		
		if ( score > arenaRecord.score ) 
		{
			arenaRecord.score = score;
		}

		arenaRecord.playerLevel = playerLevelStats.level;
	}

	public RankedMissionRecord GetRankedMissionRecord( string id )
	{
		RankedMissionRecord rankedMissionRecord = null;
		rankedMissionRecordsLookup.TryGetValue( id, out rankedMissionRecord );
		return rankedMissionRecord;
	}
	
	/// <summary>
	/// rank and level are set only when the record is created. Later calls raise the best score and
	/// can change isCompleted from false to true, but never back.
	/// </summary>
	public RankedMissionRecord SetRankedMissionRecord( string id, int rank, int level, bool isCompleted, int score )
	{
		// Retrieve record at indicated level.
		RankedMissionRecord record = GetRankedMissionRecord( id );
		
		if ( record == null ) 
		{
			// No level record. Add new.
			record = new RankedMissionRecord( id, rank, level, isCompleted, score );
			RankedMissionRecords.Add( record );
			rankedMissionRecordsLookup.Add( id, record );
			
			// Dispatch notifications.
			Messenger.Broadcast( "NewRankMissionRecordAdded" );
		}
		else
		{
			// Update level record.
			if ( score > record.score )
			{
				record.score = score;
			}

			// Prevent marking a completed ranked mission back to incomplete.
			if ( ! record.isCompleted )
			{
				record.isCompleted = isCompleted;
			}
		}
		
		return record;
	}

	/// <summary>
	/// Advances the highest rank to currentRank + 1 once completed ranked missions, counted over
	/// all ranks, reach currentRank * 10; rank 2 needs 20, for example. Returns the ranking record
	/// either way.
	/// </summary>
	public RankedMissionRankingRecord SetHighestRankAchieved( int currentRank )
	{
		int completedRankedMissionCnt = GetCompletedRankedMissionCount();

		if ( completedRankedMissionCnt >= currentRank * 10 )
		{
			//Player can only move to new rank when all is 100% complete.

			RankedMissionRankingRecord.SetHighestRankAchieved( currentRank + 1 );
		}

		return RankedMissionRankingRecord; 
	}

	public int GetCompletedRankedMissionCount()
	{
		return RankedMissionRecords.FindAll( record => record.isCompleted ).Count;
	}

	public bool IsRankedMissionCompleted( string id )
	{
        RankedMissionRecord record = GetRankedMissionRecord( id );
        return record != null && record.isCompleted;
    }

	/// <summary>
	/// Clears both the list and its cache. The ranking record is nulled, so the next read of
	/// RankedMissionRankingRecord builds a new one with constructor argument 1.
	/// </summary>
	public void ClearAllRankedMissionRecords() 
	{
		RankedMissionRecords.Clear();
		rankedMissionRecordsLookup.Clear();
		RankedMissionRankingRecord = null;
	}
}
