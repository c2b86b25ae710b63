/*
 * Owns the single live GameData and moves it between memory and a file under the persistent data
 * path. Awake keeps one persistent instance and loads the file. A missing file is replaced by data
 * built from a Resources template, and a file that fails to load is deleted and rebuilt. Save runs
 * OnPreSave, then writes binary or XML according to UseBinarySerialization, and runs on quit and
 * on pause. Once the anti-cheat detector fires, a flag kept in ObscuredPrefs blocks later saves.
 */
using System;

using UnityEngine;

using System.Collections.Generic;

using CodeStage.AntiCheat.Detectors;
using CodeStage.AntiCheat.ObscuredTypes;

using Random = UnityEngine.Random;

public class GameDataManager : Singleton<GameDataManager>
{
	// If true, will create new game data with DebugGameData.xml. Needs restart to take effect.
	private static bool UseDebugGameDataOnCreateNewGameData = false;

	// Game data file, relative to the persistent data path.
	private const string RelativeGameDataFilePath = "GameData.dat";
	private const string DefaultGameDataInResources = "Data/DefaultGameData";
	private const string DebugGameDataInResources = "Data/DebugGameData";

	private const string KeyGameDataTampered = "GameDataTampered";

	private static GameData _gameData;

	public static event Action GameDataSavedEvent;
	public static event Action GameDataDeletedEvent;
	public event Action CheatingDetectedEvent;

	#region Public Properties
	private static string GameDataFilePath
	{
		get { return Application.persistentDataPath + "/" + RelativeGameDataFilePath; }
	}
	
	public static GameData gameData 
	{ 
		get { return _gameData; }
		private set { _gameData = value; }
	}

	private GameData previewGameData { get; set; }

	public static bool IsGameDataLoaded
	{
		get { return ( gameData != null ); }
	}
    #endregion

    #region Static methods

    /// <summary>
    /// A second instance destroys itself before loading, so only the first one reads the file.
    /// </summary>
    private void Awake()
	{
		// If singleton is created already, destroy self.
		if ( GameDataManager.instance != null && GameDataManager.instance != this )
		{
			Destroy( gameObject );
			return;
		}
		
		// Initialize
		transform.parent = null;
		DontDestroyOnLoad( gameObject );
		
		// Skips loading when data is already in memory, e.g. set earlier through LoadGameData.
		if ( gameData == null )
		{
			Load();
		}
	}

	private void Start()
	{
		// Start detecting cheats.
		ObscuredCheatingDetector.StartDetection( OnObscuredCheatingDetected );
	}

	private void OnApplicationQuit()
	{
		Save();
	}

	private void OnApplicationPause()
	{
		Save();
	}

	public static bool IsGameDataFileExisted()
	{
		return System.IO.File.Exists( GameDataFilePath );
	}

	/// <summary>
	/// Without a file, CreateGameData builds and saves new data. A file that deserializes to null
	/// triggers Reset, which deletes the file and all player prefs and then rebuilds.
	/// </summary>
	public static void Load()
	{
		// Create game data if no file is found.
		if ( ! System.IO.File.Exists( GameDataFilePath ) ) 
		{
			CreateGameData();
			return;
		}

		// Load data
		if ( UseBinarySerialization )
		{
			gameData = DataSerializer.DeserializeBinaryData( GameDataFilePath ) as GameData;
		}
		else
		{
			gameData = DataSerializer.DeserializeXmlFromFile<GameData>( GameDataFilePath );
		}

		if ( gameData == null ) 
		{
			Debug.LogError( "Failed to load data at " + GameDataFilePath );
			// Delete corrupted data.
			Reset();
			return;
		}
		
		gameData.OnLoaded();
	}

	/// <summary>
	/// Accepts external data only when its play time is at least that of the current data; an
	/// incoming 300 seconds against a loaded 500 keeps the loaded data. The file is loaded first if
	/// nothing is in memory, so the comparison is made against saved progress.
	/// </summary>
	public static void LoadGameData( GameData data )
	{
		if ( data == null )
		{
			return;
		}

		// Load game data from file if
		// - Game data is not found.
		// - Game data file exists.
		if ( gameData == null && IsGameDataFileExisted() )
		{
			Load();
		}

		// Game data that has longer play time is considered to be more updated.
		if ( gameData != null && data.totalPlayTime < gameData.totalPlayTime )
		{
			return;
		}
		
		// Replace game data loaded from file.
		gameData = data;
		gameData.OnLoaded();
	}
	
	public static void Save()
	{
		if ( gameData == null ) 
		{
			Debug.LogError( "Game data not exists." );
			return;
		}

		// While the tamper flag is set, Save returns before writing anything.
		if ( IsGameDataTampered() )
		{
			Debug.Log( "Not saving. Game data is tampered." );
			return;
		}

		// OnPreSave.
		gameData.OnPreSave();

		if ( UseBinarySerialization )
		{
			DataSerializer.SerializeBinaryData( gameData, GameDataFilePath );
		}
		else
		{
			DataSerializer.SerializeXmlToFile( gameData, GameDataFilePath );
		}

		if ( GameDataSavedEvent != null )
		{
			GameDataSavedEvent();
		}
	}
	
	public static void Delete() 
	{
		// Delete game data file.
		if ( System.IO.File.Exists( GameDataFilePath ) )
		{
			System.IO.File.Delete( GameDataFilePath );
		}
		
		// Delete all player prefs
		PlayerPrefs.DeleteAll();

		if ( GameDataDeletedEvent != null )
		{
			GameDataDeletedEvent();
		}

		Debug.Log( "Deleted game data." );
	}
	
	public static void Reset() 
	{
		Delete();
		CreateGameData();
	}
	
	public static void CreateGameData() 
	{
		if ( UseDebugGameDataOnCreateNewGameData ) 
		{
			CreateGameData( DebugGameDataInResources );
		} 
		else 
		{
			CreateGameData( DefaultGameDataInResources );
		}
	}
	
	public static GameData LoadGameDataInResources( string gameDataInResources )
	{
		return DataSerializer.DeserializeXmlInResources<GameData>( gameDataInResources );
	}
	
	public static GameData LoadDefaultGameDataInResources()
	{
		return DataSerializer.DeserializeXmlInResources<GameData>( DefaultGameDataInResources );
	}
	
	/// <summary>
	/// Ensures the folder exists and loads the Resources template, falling back to an empty
	/// GameData if it yields null. It then saves, so the next Load finds a file.
	/// </summary>
	public static void CreateGameData( string gameDataInResources ) 
	{
		// Create game data folder.
		string gameDataFolderPath = System.IO.Path.GetDirectoryName( GameDataFilePath );
		if ( ! System.IO.Directory.Exists( gameDataFolderPath ) ) 
		{
			System.IO.Directory.CreateDirectory( gameDataFolderPath );
		}
		
		// Create game data.
		gameData = LoadGameDataInResources( gameDataInResources );
		
		if ( gameData == null ) {
			gameData = new GameData();
		}
		
		gameData.OnLoaded();
		Save();
	}


	private static void SetGameDataTampered()
	{
		ObscuredPrefs.SetBool( KeyGameDataTampered, true );
	}

	public static bool IsGameDataTampered()
	{
		return ObscuredPrefs.GetBool( KeyGameDataTampered, false );
	}
	
	private void OnObscuredCheatingDetected()
	{
		Debug.Log( "Obscured cheating detected!" );

		SetGameDataTampered();
		
		if ( CheatingDetectedEvent != null )
		{
			CheatingDetectedEvent();
		}
	}
	#endregion
	
	#region Debug Methods

	public static void ResetGameDataDefault() 
    {
		Delete();
		CreateGameData( DefaultGameDataInResources );
	}
	
	/// <summary>
	/// UnlockAllLevels changes data without saving, so the final Save persists the unlocked
	/// records.
	/// </summary>
	public static void ResetGameDataDebug() 
    {
		Delete();
		CreateGameData( DebugGameDataInResources );
		gameData.UnlockAllLevels();
		Save();
	}
	
	public static void UnLockAllGadgets()
	{
		List<GadgetInfo> gadgetInfoList = GadgetInfoManager.GetAllGadgetInfo();
		
		for ( int i = 0; i < gadgetInfoList.Count; i ++ )
		{
			gameData.UnlockGadget( gadgetInfoList[ i ].id );
		}
		Save();
	}
	#endregion

	/// <summary>
	/// Selects the format for both Load and Save, so a file is read with the same setting it was
	/// written with.
	/// </summary>
	private static bool UseBinarySerialization = true;
}
