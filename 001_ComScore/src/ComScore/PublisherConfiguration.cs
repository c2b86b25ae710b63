/*
 * Wraps a Java PublisherConfiguration object that is handed in, as
 * PublisherConfigurationBuilder.Build does. Its publisher id, secret and unique device id are read
 * through JNI calls on every access. Builder() is the entry point for creating one, and
 * Configuration.AddClient uses PublisherId as its lookup key.
 */
namespace ComScore {

public class PublisherConfiguration : ClientConfiguration
{
	// ---------------------------------------------------------------
	//
	// CONSTANTS
	//
	// ---------------------------------------------------------------
	static private string className = "com.comscore.PublisherConfiguration";

	// ---------------------------------------------------------------
	//
	// INITIALIZATION
	//
	// ---------------------------------------------------------------
	public PublisherConfiguration(UnityEngine.AndroidJavaObject config)
	{
		// Stores the Java object as given; every getter below calls into it.
		instance = config;
	}

	// ---------------------------------------------------------------
	//
	// PROPERTIES
	//
	// ---------------------------------------------------------------
	private static UnityEngine.AndroidJavaObject AndroidAppContext
	{
		// Reads the static currentActivity field from UnityPlayer. The using block disposes only
		// the class handle, not the returned activity object.
		get
		{
			using (UnityEngine.AndroidJavaClass UnityPlayer = new UnityEngine.AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				return UnityPlayer.GetStatic<UnityEngine.AndroidJavaObject>("currentActivity");
			}
		}
	}

	private static UnityEngine.AndroidJavaClass JavaClass
	{
		get
		{
			// Creates the class handle on first access and then reuses it.
			if (javaClass == null)
			{
				javaClass = new UnityEngine.AndroidJavaClass(className);
			}
			return javaClass;
		}
	}
	
	// ---------------------------------------------------------------
	//
	// DECONSTRUCTOR
	//
	// ---------------------------------------------------------------
	~PublisherConfiguration()
	{
		instance = null;
	}
	
	// ---------------------------------------------------------------
	//
	// P/INVOKE
	//
	// ---------------------------------------------------------------
	private string _SCORPublisherConfig_GetPublisherSecret(string uuid)
    { return instance.Call<string>("getPublisherSecret"); }

    /// <summary>
    /// Asks Java on every call; nothing is cached in C#.
    /// </summary>
    private string _SCORPublisherConfig_GetPublisherId(string uuid)
	{ return instance.Call<string>("getPublisherId"); }

	private string _SCORPublisherConfig_GetPublisherUniqueDeviceId(string uuid)
	{ return instance.Call<string>("getPublisherUniqueDeviceId"); }
	
	// ---------------------------------------------------------------
	//
	// FUNCTIONS
	//
	// ---------------------------------------------------------------
	public static PublisherConfigurationBuilder Builder()
	{
		// Returns a new builder each call, each wrapping its own new Java builder.
		return new PublisherConfigurationBuilder();
	}
	
	public string PublisherSecret
	{
		get { return _SCORPublisherConfig_GetPublisherSecret(UUID); }
	}

	/// <summary>
	/// Read from Java on every access; Configuration.AddClient reads it once to key its publisher
	/// dictionary.
	/// </summary>
	public string PublisherId
	{
		get { return _SCORPublisherConfig_GetPublisherId(UUID); }
	}

	public string PublisherUniqueDeviceId
	{
		get { return _SCORPublisherConfig_GetPublisherUniqueDeviceId(UUID); }
	}
}

}
