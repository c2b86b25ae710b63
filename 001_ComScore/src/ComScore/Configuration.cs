/*
 * Wraps an Android Java configuration object, handed in through the constructor, so Unity C# code
 * can read and change analytics settings and labels on it. Nearly every public property or method
 * forwards to a private helper that makes one JNI call by Java method name on that wrapped object.
 * The helpers cast the result, or convert it to and from C# collections through Util. Enum-typed
 * properties cast Java ints to and from their enums. Clients added through AddClient are also
 * recorded in two local dictionaries keyed by partner or publisher id, so later lookups by id are
 * answered in C# without calling Java.
 */
namespace ComScore {

public class Configuration
{
	// ---------------------------------------------------------------
	//
	// CONSTANTS
	//
	// ---------------------------------------------------------------
	static private string className = "com.comscore.Configuration";

	// ---------------------------------------------------------------
	//
	// STATICS
	//
	// ---------------------------------------------------------------
	static private UnityEngine.AndroidJavaClass javaClass;

	// ---------------------------------------------------------------
	//
	// VARIABLES
	//
	// ---------------------------------------------------------------
	private UnityEngine.AndroidJavaObject instance;

	/// <summary>
	/// Returned by UUID and passed along to every helper call.
	/// </summary>
	private string _UUID = string.Empty;
	/// <summary>
	/// Local record of partner clients added through AddClient, keyed by the id read from Java.
	/// Dictionary.Add throws ArgumentException on a repeated id, and it runs before the Java call
	/// in AddClient.
	/// </summary>
	private System.Collections.Generic.Dictionary<string, PartnerConfiguration> partnerConfigurations = new System.Collections.Generic.Dictionary<string, PartnerConfiguration>();
	/// <summary>
	/// Publisher counterpart of partnerConfigurations, keyed by PublisherId and filled by AddClient
	/// in the same way.
	/// </summary>
	private System.Collections.Generic.Dictionary<string, PublisherConfiguration> publisherConfigurations = new System.Collections.Generic.Dictionary<string, PublisherConfiguration>();

	// ---------------------------------------------------------------
	//
	// INITIALIZATION
	//
	// ---------------------------------------------------------------
	public Configuration(UnityEngine.AndroidJavaObject cfg)
	{
		// The object is stored as given, with no null check. A null argument only shows up later,
		// as a NullReferenceException on the first helper that calls into Java.
		instance = cfg;
	}

	// ---------------------------------------------------------------
	//
	// PROPERTIES
	//
	// ---------------------------------------------------------------
	private static UnityEngine.AndroidJavaClass JavaClass
	{
		// Created on first access and then cached in the static field, so every Configuration
		// shares one class handle.
		get
		{
			if (javaClass == null)
			{
				javaClass = new UnityEngine.AndroidJavaClass(className);
			}
			return javaClass;
		}
	}

	/// <summary>
	/// Exposes the wrapped Java object itself, so callers can pass it straight to other Java APIs.
	/// </summary>
	public UnityEngine.AndroidJavaObject JavaInstance
	{
		get { return instance; }
	}

	// ---------------------------------------------------------------
	//
	// DECONSTRUCTOR
	//
	// ---------------------------------------------------------------
	~Configuration()
	{
		// Only clears the field during finalization; nothing else is released here.
		instance = null;
	}

	// ---------------------------------------------------------------
	//
	// PROPERTIES
	//
	// ---------------------------------------------------------------
	private static System.IntPtr AnalyticsRawCls
	{
		// Reading this goes through JavaClass, so it also triggers the lazy creation of the class
		// handle, and returns its raw JNI pointer.
		get { return JavaClass.GetRawClass(); }
	}

	// ---------------------------------------------------------------
	//
	// P/INVOKE
	//
	// ---------------------------------------------------------------
	private int _SCORConfig_GetLiveTransmissionMode(string uuid)
	{ return instance.Call<int>("getLiveTransmissionMode"); }
    
    /// <summary>
    /// Setters like this one pass a plain int to Java; the enum-to-int cast is done by the public
    /// property.
    /// </summary>
    private void _SCORConfig_SetLiveTransmissionMode(int mode, string uuid)
	{ instance.Call("setLiveTransmissionMode", mode); }

	private int _SCORConfig_GetOfflineCacheMode(string uuid)
	{ return instance.Call<int>("getOfflineCacheMode"); }
    
    private void _SCORConfig_SetOfflineCacheMode(int cache, string uuid)
	{ instance.Call("setOfflineCacheMode", cache); }

    private int _SCORConfig_GetCacheMaxMeasurements(string uuid)
	{ return instance.Call<int>("getCacheMaxMeasurements"); }

	private int _SCORConfig_GetCacheMaxBatchFiles(string uuid)
	{ return instance.Call<int>("getCacheMaxBatchFiles"); }

	private int _SCORConfig_GetCacheMaxFlushesInARow(string uuid)
	{ return instance.Call<int>("getCacheMaxFlushesInARows"); }

	private int _SCORConfig_GetCacheMinutesToRetry(string uuid)
	{ return instance.Call<int>("getCacheMinutesToRetry"); }

	private int _SCORConfig_GetCacheMeasurementExpiry(string uuid)
	{ return instance.Call<int>("getCacheMeasurementExpiry"); }

	/// <summary>
	/// The Java value is read as an int and then implicitly widened to the long return type.
	/// </summary>
	private long _SCORConfig_GetCacheFlushingInterval(string uuid)
	{ return instance.Call<int>("getCacheFlushingInterval"); }

	private int _SCORConfig_GetUsagePropertiesAutoUpdateInterval(string uuid)
	{ return instance.Call<int>("getUsagePropertiesAutoUpdateInterval"); }

	private bool _SCORConfig_VCE(string uuid)
	{ return instance.Call<bool>("isVce"); }

	/// <summary>
	/// Returns the raw Java object; the LabelOrder property turns it into a string[] through
	/// Util.ToArray.
	/// </summary>
	private UnityEngine.AndroidJavaObject _SCORConfig_GetLabelOrder(string uuid)
	{ return instance.Call<UnityEngine.AndroidJavaObject>("getLabelOrder"); }
    
    /// <summary>
    /// Receives the pointer produced by Util.Marshall in the LabelOrder setter and hands it to
    /// setLabelOrder.
    /// </summary>
    private void _SCORConfig_SetLabelOrder(System.IntPtr value, string uuid)
	{ instance.Call("setLabelOrder", value); }
	

	private string _SCORConfig_GetLiveEndpointURL(string uuid)
	{ return instance.Call<string>("getLiveEndpointUrl"); }

	private string _SCORConfig_GetOfflineFlushEndpointURL(string uuid)
	{ return instance.Call<string>("getOfflineFlushEndpointURL"); }

	private string _SCORConfig_GetApplicationName(string uuid)
	{ return instance.Call<string>("getApplicationName"); }

	/// <summary>
	/// Unlike most helpers here, uuid comes first and the value second, and the callers keep that
	/// order.
	/// </summary>
	private void _SCORConfig_SetApplicationName(string uuid, string name)
	{ instance.Call("setApplicationName", name); }

	private string _SCORConfig_GetApplicationVersion(string uuid)
	{ return instance.Call<string>("getApplicationVersion"); }

	private void _SCORConfig_SetApplicationVersion(string uuid, string version)
	{ instance.Call("setApplicationVersion", version); }

	/// <summary>
	/// Raw Java label map; StartLabels converts it with Util.ToDictionary.
	/// </summary>
	private UnityEngine.AndroidJavaObject _SCORConfig_GetStartLabels(string uuid)
	{ return instance.Call<UnityEngine.AndroidJavaObject>("getStartLabels"); }
	
	private bool _SCORConfig_GetKeepAliveMeasurement(string uuid)
	{ return instance.Call<bool>("isKeepAliveMeasurement"); }

	private void _SCORConfig_SetKeepAliveMeasurement(bool enabled, string uuid)
	{ instance.Call("setKeepAliveMeasurement", enabled); }

	private bool _SCORConfig_GetSecureTransmission(string uuid)
	{ return instance.Call<bool>("isSecureTransmission"); }

	private bool _SCORConfig_GetEnabled(string uuid)
	{ return instance.Call<bool>("isEnabled"); }

	private void _SCORConfig_Disable(string uuid)
	{ instance.Call("disable"); }

	private bool _SCORConfig_GetHTTPRedirectCaching(string uuid)
	{ return instance.Call<bool>("isHttpRedirectCaching"); }

	/// <summary>
	/// Raw Java label map; PersistentLabels converts it with Util.ToDictionary.
	/// </summary>
	private UnityEngine.AndroidJavaObject _SCORConfig_GetPersistentLabels(string uuid)
	{ return instance.Call<UnityEngine.AndroidJavaObject>("getPersistentLabels"); }
    
    /// <summary>
    /// The labels object is passed directly as the single argument, as the other setters do.
    /// </summary>
    private void _SCORConfig_SetPersistentLabels(UnityEngine.AndroidJavaObject labels, string uuid)
	{ instance.Call("setPersistentLabels", labels); }
    
    /// <summary>
    /// A string[] converts implicitly to object[], so the array becomes the params argument list
    /// itself, and Java receives name and value as two separate arguments.
    /// </summary>
    private void _SCORConfig_SetPersistentLabelWithName(string name, string value, string uuid)
	{ instance.Call("setPersistentLabel", new string[] {name, value}); }

	/// <summary>
	/// Same array-as-argument-list behaviour as the persistent-label setter: Java receives name and
	/// value as two arguments.
	/// </summary>
	private void _SCORConfig_SetStartLabelWithName(string name, string value, string uuid)
	{ instance.Call("setStartLabel", new string[] {name, value}); }

	/// <summary>
	/// The one-element object[] is the argument list, so Java receives only name.
	/// </summary>
	private string _SCORConfig_GetPersistentLabelWithName(string name, string uuid)
	{ return instance.Call<string>("getPersistentLabel", new object[] { name }); }

	private string _SCORConfig_GetStartLabelWithName(string name, string uuid)
	{ return instance.Call<string>("getStartLabel", new object[] { name }); }

	private bool _SCORConfig_ContainsPersistentLabel(string name, string uuid)
	{ return instance.Call<bool>("containsPersistentLabel", new object[] { name }); }

	private bool _SCORConfig_ContainsStartLabel(string name, string uuid)
	{ return instance.Call<bool>("containsStartLabel", new object[] {name}); }
	
	private void _SCORConfig_RemovePersistentLabelWithName(string name, string uuid)
	{ instance.Call("removePersistentLabel", name); }

	private void _SCORConfig_RemoveStartLabelWithName(string name, string uuid)
	{ instance.Call("removeStartLabel", name); }

	private void _SCORConfig_RemoveAllPersistentLabels(string uuid)
	{ instance.Call("removeAllPersistentLabels"); }

	private void _SCORConfig_RemoveAllStartLabels(string uuid)
	{ instance.Call("removeAllStartLabels"); }

	/// <summary>
	/// Adds the client through the configuration returned by the static getConfiguration of the
	/// Java Analytics class, not through the wrapped instance. A new class handle is created on
	/// every call.
	/// </summary>
	private void _SCORConfig_AddClientWithConfiguration(UnityEngine.AndroidJavaObject configuration)
	{
		UnityEngine.AndroidJavaClass analytics = new UnityEngine.AndroidJavaClass("com.comscore.Analytics");
		UnityEngine.AndroidJavaObject config = analytics.CallStatic<UnityEngine.AndroidJavaObject>("getConfiguration");

		config.Call("addClient", configuration);
	}

	// ---------------------------------------------------------------
	//
	// FUNCTIONS
	//
	// ---------------------------------------------------------------
	public string UUID
	{
		get { return _UUID; }
	}

	public PartnerConfiguration[] PartnerConfigurations
	{
		// Builds a new array on every read, so changing the array leaves the dictionary untouched.
		// It is empty when no partner was added, and its order follows the dictionary's
		// enumeration.
		get { return new System.Collections.Generic.List<PartnerConfiguration>(partnerConfigurations.Values).ToArray(); }
	}

	public PublisherConfiguration[] PublisherConfigurations
	{
		get { return new System.Collections.Generic.List<PublisherConfiguration>(publisherConfigurations.Values).ToArray(); }
	}

	public LiveTransmissionMode LiveTransmissionMode
	{
		// A cast from int to enum never throws, so a Java value with no matching member comes back
		// as an unnamed enum value.
		get { return (LiveTransmissionMode)_SCORConfig_GetLiveTransmissionMode(_UUID); }
        set {_SCORConfig_SetLiveTransmissionMode((int)value, _UUID); }
	}

	public OfflineCacheMode OfflineCacheMode
	{
        get { return (OfflineCacheMode)_SCORConfig_GetOfflineCacheMode(_UUID); }
        set {_SCORConfig_SetOfflineCacheMode((int)value, _UUID); }
	}
    
    public int CacheMaxMeasurements
	{
		get { return _SCORConfig_GetCacheMaxMeasurements(_UUID); } 
    }

	public int CacheMaxBatchFiles
	{
		get { return _SCORConfig_GetCacheMaxBatchFiles(_UUID); }
	}

	public int CacheMaxFlushesInARow
	{
		get { return _SCORConfig_GetCacheMaxFlushesInARow(_UUID); }
	}

	public int CacheMinutesToRetry
	{
		get { return _SCORConfig_GetCacheMinutesToRetry(_UUID); }
	}

	public int CacheMeasurementExpiry
	{
		get { return _SCORConfig_GetCacheMeasurementExpiry(_UUID); }
	}

	public long CacheFlushingInterval
	{
		get { return _SCORConfig_GetCacheFlushingInterval(_UUID); }
	}

	public int UsagePropertiesAutoUpdateInterval
	{
		get { return _SCORConfig_GetUsagePropertiesAutoUpdateInterval(_UUID); }
	}

	public bool isVce
	{
		get { return _SCORConfig_VCE(_UUID); }
	}

	public bool HttpRedirectCaching
	{
		get { return _SCORConfig_GetHTTPRedirectCaching(_UUID); }
	}

	public string OfflineFlushEndpointUrl
	{
		get { return _SCORConfig_GetOfflineFlushEndpointURL(_UUID); }
	}

	public string[] LabelOrder
	{
		// Java returns a list object, and Util.ToArray converts it into a C# string array.
		get { return Util.ToArray(_SCORConfig_GetLabelOrder(_UUID)); }
		// The array is marshalled through Util.Marshall, and the resulting pointer goes to
		// setLabelOrder.
		set { _SCORConfig_SetLabelOrder(Util.Marshall(value), UUID); }
    }
    
    public string LiveEndpointUrl
	{
		get { return _SCORConfig_GetLiveEndpointURL(_UUID); }
	}

	public string ApplicationName
	{
		get { return _SCORConfig_GetApplicationName(_UUID); }
		// UUID returns _UUID, so this passes the same value as the other helpers do.
		set { _SCORConfig_SetApplicationName(UUID, value); }
	}

	public string ApplicationVersion
	{
		get { return _SCORConfig_GetApplicationVersion(_UUID); }
		set { _SCORConfig_SetApplicationVersion(UUID, value); }
	}

	/// <summary>
	/// Read-only here: start labels change only through SetStartLabel, RemoveStartLabel and
	/// RemoveAllStartLabels.
	/// </summary>
	public System.Collections.Generic.Dictionary<string, string> StartLabels
	{
		get { return Util.ToDictionary(_SCORConfig_GetStartLabels(_UUID)); }
    }
    
    public bool KeepAliveMeasurement
	{
		get { return _SCORConfig_GetKeepAliveMeasurement(_UUID); }
        set {_SCORConfig_SetKeepAliveMeasurement(value, _UUID); }
    }
    
    public bool SecureTransmission
	{
		get { return _SCORConfig_GetSecureTransmission(_UUID); }
	}

	public bool Enabled
	{
		get { return _SCORConfig_GetEnabled(_UUID); }
	}

	public System.Collections.Generic.Dictionary<string, string> PersistentLabels
	{
		get { return Util.ToDictionary(_SCORConfig_GetPersistentLabels(_UUID)); }
		// Replaces the whole persistent label set on the Java side with the marshalled dictionary
		// in one call.
		set { _SCORConfig_SetPersistentLabels(Util.Marshall(value), _UUID); }
	}

	/// <summary>
	/// Enabled reads isEnabled from Java, so it shows the effect of this call afterwards.
	/// </summary>
	public void Disable()
	{
		_SCORConfig_Disable(_UUID);
	}

	/// <summary>
	/// Adds or changes one persistent label without touching the others, unlike assigning
	/// PersistentLabels.
	/// </summary>
	public void SetPersistentLabel(string name, string value)
	{
		_SCORConfig_SetPersistentLabelWithName(name, value, _UUID);
	}

	public void SetStartLabel(string name, string value)
	{
		_SCORConfig_SetStartLabelWithName(name, value, _UUID);
	}

	public string GetPersistentLabel(string name)
	{
		return _SCORConfig_GetPersistentLabelWithName(name, _UUID);
	}

	public string GetStartLabel(string name)
	{
		return _SCORConfig_GetStartLabelWithName(name, _UUID);
	}

	public bool ContainsPersistentLabel(string name)
	{
		return _SCORConfig_ContainsPersistentLabel(name, _UUID);
	}

	public bool ContainsStartLabel(string name)
	{
		return _SCORConfig_ContainsStartLabel(name, _UUID);
	}

	public void RemovePersistentLabel(string name)
	{
		_SCORConfig_RemovePersistentLabelWithName(name, _UUID);
	}

	public void RemoveStartLabel(string name)
	{
		_SCORConfig_RemoveStartLabelWithName(name, _UUID);
	}

	public void RemoveAllPersistentLabels()
	{
		_SCORConfig_RemoveAllPersistentLabels(_UUID);
	}

	public void RemoveAllStartLabels()
	{
		_SCORConfig_RemoveAllStartLabels(_UUID);
	}

	/// <summary>
	/// Uses an exact type match, so an instance of a class derived from PartnerConfiguration or
	/// PublisherConfiguration is not recorded locally but is still sent to Java. A null
	/// configuration throws at GetType before anything is stored. The id key is read from Java at
	/// this moment. For example, adding two partners whose PartnerId is "1" makes the second Add
	/// throw, and that second client never reaches Java.
	/// </summary>
	public void AddClient(ClientConfiguration configuration)
	{
		if(configuration.GetType() == typeof(PartnerConfiguration))
		{
			partnerConfigurations.Add((configuration as PartnerConfiguration).PartnerId, (configuration as PartnerConfiguration));
		}
		else if(configuration.GetType() == typeof(PublisherConfiguration))
		{
			publisherConfigurations.Add((configuration as PublisherConfiguration).PublisherId, (configuration as PublisherConfiguration));
		}

		_SCORConfig_AddClientWithConfiguration(Util.Marshall(configuration));
	}

	/// <summary>
	/// Answers from the local dictionary only, so it finds only clients added through AddClient on
	/// this object. An unknown id gives null, and a null id makes ContainsKey throw
	/// ArgumentNullException.
	/// </summary>
	public PartnerConfiguration GetPartnerConfiguration(string partnerId)
	{
		if(partnerConfigurations.ContainsKey(partnerId))
		{
			return partnerConfigurations[partnerId];
		}
		return null;
	}

	/// <summary>
	/// Same local-only lookup as GetPartnerConfiguration, over the publisher dictionary.
	/// </summary>
	public PublisherConfiguration GetPublisherConfiguration(string publisherId)
	{
		if(publisherConfigurations.ContainsKey(publisherId))
		{
			return publisherConfigurations[publisherId];
		}
		return null;
	}
}

}
