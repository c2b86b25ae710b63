/*
 * Fluent builder over a Java PartnerConfiguration$Builder that the constructor creates. Each
 * setter forwards its value to the Java builder and returns this for chaining. Build then asks
 * Java to build and wraps the result in a new PartnerConfiguration. Values must therefore be set
 * before Build, and each Build call produces a separate C# wrapper.
 */
namespace ComScore {

public class PartnerConfigurationBuilder : ClientConfigurationBuilder
{
	// ---------------------------------------------------------------
	//
	// CONSTANTS
	//
	// ---------------------------------------------------------------
	static private string className = "com.comscore.PartnerConfiguration$Builder";
	
	// ---------------------------------------------------------------
	//
	// STATICS
	//
	// ---------------------------------------------------------------
	static private UnityEngine.AndroidJavaClass javaClass;
	
	// ---------------------------------------------------------------
	//
	// INITIALIZATION
	//
	// ---------------------------------------------------------------
	public PartnerConfigurationBuilder()
	{
		// Each builder owns a fresh Java builder, so values set on one never leak into another.
		instance = new UnityEngine.AndroidJavaObject(className);
	}

	// ---------------------------------------------------------------
	//
	// PROPERTIES
	//
	// ---------------------------------------------------------------
	private static UnityEngine.AndroidJavaClass JavaClass
	{
		// Creates the class handle on first access and then reuses it.
		get
		{
			if (javaClass == null)
			{
				javaClass = new UnityEngine.AndroidJavaClass(className);
			}
			return javaClass;
		}
	}

	// ---------------------------------------------------------------
	//
	// P/INVOKE
	//
	// ---------------------------------------------------------------
	private PartnerConfiguration _Build()
	{
		// The Java result is passed unchanged to the PartnerConfiguration constructor, which only
		// stores it.
		PartnerConfiguration config = new PartnerConfiguration(_SCORPartnerConfigBuilder_Build());
		return config;
	}

	// ---------------------------------------------------------------
	//
	// DECONSTRUCTOR
	//
	// ---------------------------------------------------------------
	~PartnerConfigurationBuilder()
	{
		instance = null;
	}
	
	// ---------------------------------------------------------------
	//
	// P/INVOKE
	//
	// ---------------------------------------------------------------
	private void _SCORPartnerConfigBuilder_SetPartnerId(string uuid, string value)
	{ instance.Call<UnityEngine.AndroidJavaObject>("partnerId", value); }

	/// <summary>
	/// The Java builder returns an object, which is discarded; chaining is done in C# by returning
	/// this.
	/// </summary>
	private void _SCORPartnerConfigBuilder_SetExternalClientId(string uuid, string value)
	{ instance.Call<UnityEngine.AndroidJavaObject>("externalClientId", value); }
	
	private UnityEngine.AndroidJavaObject _SCORPartnerConfigBuilder_Build()
	{ return instance.Call<UnityEngine.AndroidJavaObject>("build"); }
	
	// ---------------------------------------------------------------
	//
	// FUNCTIONS
	//
	// ---------------------------------------------------------------
	public PartnerConfiguration Build()
	{
		// Calling Build again asks the same Java builder again and returns another new wrapper.
		return _Build();
	}

	/// <summary>
	/// Returns this, so calls can be chained, for example
	/// Builder().PartnerId(id).ExternalClientId(x).Build().
	/// </summary>
	public PartnerConfigurationBuilder PartnerId(string value)
	{
		_SCORPartnerConfigBuilder_SetPartnerId(UUID, value);
		return this;
	}

	public PartnerConfigurationBuilder ExternalClientId(string value)
	{
		_SCORPartnerConfigBuilder_SetExternalClientId(UUID, value);
		return this;
	}
}

}
