/*
 * Wraps a Java PartnerConfiguration object that is handed in, as PartnerConfigurationBuilder.Build
 * does. Its partner id and external client id are read through JNI calls on each access. Builder()
 * is the entry point for creating one, and Configuration.AddClient uses PartnerId as its lookup
 * key.
 */
namespace ComScore {

public class PartnerConfiguration : ClientConfiguration
{
	// ---------------------------------------------------------------
	//
	// CONSTANTS
	//
	// ---------------------------------------------------------------
	static private string className = "com.comscore.PartnerConfiguration";
	
	// ---------------------------------------------------------------
	//
	// INITIALIZATION
	//
	// ---------------------------------------------------------------
	public PartnerConfiguration(UnityEngine.AndroidJavaObject config)
	{
		// Stores the Java object as given; every getter below calls into it.
		instance = config;
	}

	// ---------------------------------------------------------------
	//
	// PROPERTIES
	//
	// ---------------------------------------------------------------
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
	~PartnerConfiguration()
	{
		instance = null;
	}
	
	// ---------------------------------------------------------------
	//
	// P/INVOKE
	//
	// ---------------------------------------------------------------
	private string _SCORPublisherConfig_GetPartnerId(string uuid)
    { return instance.Call<string>("getPartnerId"); }

	/// <summary>
	/// Asks Java for the value on every call; nothing is cached on the C# side.
	/// </summary>
	private string _SCORPublisherConfig_GetExternalClientId(string uuid)
    { return instance.Call<string>("getExternalClientId"); }
	
	// ---------------------------------------------------------------
	//
	// FUNCTIONS
	//
	// ---------------------------------------------------------------
	public static PartnerConfigurationBuilder Builder()
	{
		return new PartnerConfigurationBuilder();
	}
	
	/// <summary>
	/// Read from Java on every access; Configuration.AddClient reads it once to key its partner
	/// dictionary.
	/// </summary>
	public string PartnerId
	{
		get { return _SCORPublisherConfig_GetPartnerId(UUID); }
	}

	public string ExternalClientId
	{
		get { return _SCORPublisherConfig_GetExternalClientId(UUID); }
	}
}

}
