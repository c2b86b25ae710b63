/*
 * Fluent builder over a Java PublisherConfiguration$Builder that the constructor creates.
 * PublisherId and PublisherSecret each forward their value to the Java builder and return this for
 * chaining. Build asks Java to build and wraps the result in a new PublisherConfiguration, so
 * values must be set before Build. JavaInstance exposes the underlying Java builder.
 */
namespace ComScore {

public class PublisherConfigurationBuilder : ClientConfigurationBuilder
{
	// ---------------------------------------------------------------
	//
	// CONSTANTS
	//
	// ---------------------------------------------------------------
	static private string className = "com.comscore.PublisherConfiguration$Builder";
	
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
	public PublisherConfigurationBuilder()
	{
		// Each builder owns a fresh Java builder, so values set on one builder never reach
		// another.
		instance = new UnityEngine.AndroidJavaObject(className);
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

	/// <summary>
	/// Exposes the Java builder itself, so it can be passed to Java APIs directly.
	/// </summary>
	public UnityEngine.AndroidJavaObject JavaInstance
	{
		get { return instance; }
	}

	// ---------------------------------------------------------------
	//
	// P/INVOKE
	//
	// ---------------------------------------------------------------
	private PublisherConfiguration _Build()
	{
		// The Java result is passed unchanged to the PublisherConfiguration constructor, which
		// only stores it.
		PublisherConfiguration config = new PublisherConfiguration(_SCORPublisherConfigBuilder_Build());
		return config;
	}

	// ---------------------------------------------------------------
	//
	// DECONSTRUCTOR
	//
	// ---------------------------------------------------------------
	~PublisherConfigurationBuilder()
	{
		instance = null;
	}
	
	// ---------------------------------------------------------------
	//
	// P/INVOKE
	//
	// ---------------------------------------------------------------
	private void _SCORPublisherConfigBuilder_SetPublisherId(string uuid, string value)
	{ instance.Call<UnityEngine.AndroidJavaObject>("publisherId", value); }

	/// <summary>
	/// The object the Java builder returns is discarded; chaining happens in C# by returning this.
	/// </summary>
	private void _SCORPublisherConfigBuilder_SetPublisherSecret(string uuid, string value)
	{ instance.Call<UnityEngine.AndroidJavaObject>("publisherSecret", value); }
	
	private UnityEngine.AndroidJavaObject _SCORPublisherConfigBuilder_Build()
	{ return instance.Call<UnityEngine.AndroidJavaObject>("build"); }
	
	// ---------------------------------------------------------------
	//
	// FUNCTIONS
	//
	// ---------------------------------------------------------------
	public PublisherConfiguration Build()
	{
		// Calling Build more than once asks the same Java builder again and returns a new wrapper
		// each time.
		return _Build();
	}

	/// <summary>
	/// Returns this, so calls can be chained, for example
	/// Builder().PublisherId(id).PublisherSecret(s).Build().
	/// </summary>
	public PublisherConfigurationBuilder PublisherId(string value)
	{
		_SCORPublisherConfigBuilder_SetPublisherId(UUID, value);
		return this;
	}

	public PublisherConfigurationBuilder PublisherSecret(string value)
	{
		_SCORPublisherConfigBuilder_SetPublisherSecret(UUID, value);
		return this;
	}
}

}
