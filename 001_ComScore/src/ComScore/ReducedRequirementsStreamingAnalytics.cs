/*
 * Wraps a Java ReducedRequirementsStreamingAnalytics object created in the constructor, and
 * forwards playback notifications to it. Each play method marshals its metadata dictionary through
 * Util.Marshall and casts its enum to an int. It then makes one JNI call that passes the metadata
 * and that int as two arguments. Stop forwards a call with no arguments. Each instance tracks the
 * playback of its own Java object.
 */
namespace ComScore
{
	public class ReducedRequirementsStreamingAnalytics
	{
		// ---------------------------------------------------------------
		//
		// CONSTANTS
		//
		// ---------------------------------------------------------------
		static private string className = "com.comscore.streaming.ReducedRequirementsStreamingAnalytics";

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
		/// Returned by UUID and passed to every helper call.
		/// </summary>
		private string _UUID = string.Empty;
		
		// ---------------------------------------------------------------
		//
		// INITIALIZATION
		//
		// ---------------------------------------------------------------
		public ReducedRequirementsStreamingAnalytics()
		{
			// Every C# instance creates its own Java object, so separate instances report
			// separately.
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
				// Creates the class handle on first access and caches it in the static field for
				// all instances.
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
		~ReducedRequirementsStreamingAnalytics()
		{
			// Only clears the field during finalization; nothing else is released here.
			instance = null;
		}

		// ---------------------------------------------------------------
		//
		// P/INVOKE
		//
		// ---------------------------------------------------------------
		private void _SCORReducedRequirementsStreamAnalytics_PlayVideoAdvertisementWithMetadata(UnityEngine.AndroidJavaObject metadata, int mediaType, string uuid)
		{ instance.Call("playVideoAdvertisement", metadata, mediaType); }

		/// <summary>
		/// Metadata object and media type int go to Java as two arguments, in that order.
		/// </summary>
		private void _SCORReducedRequirementsStreamAnalytics_PlayAudioAdvertisementWithMetadata(UnityEngine.AndroidJavaObject metadata, int mediaType, string uuid)
		{ instance.Call("playAudioAdvertisement", metadata, mediaType); }

		private void _SCORReducedRequirementsStreamAnalytics_PlayVideoContentPartWithMetadata(UnityEngine.AndroidJavaObject metadata, int mediaType, string uuid)
		{ instance.Call("playVideoContentPart", metadata, mediaType); }

		private void _SCORReducedRequirementsStreamAnalytics_PlayAudioContentPartWithMetadata(UnityEngine.AndroidJavaObject metadata, int mediaType, string uuid)
		{ instance.Call("playAudioContentPart", metadata, mediaType); }

		/// <summary>
		/// Takes no arguments on the Java side.
		/// </summary>
		private void _SCORReducedRequirementsStreamAnalytics_Stop(string uuid)
		{ instance.Call("stop"); }
		
		// ---------------------------------------------------------------
		//
		// FUNCTIONS
		//
		// ---------------------------------------------------------------
		public string UUID
		{
			get { return _UUID; }
		}

        /// <summary>
        /// The AdType value is cast to its underlying int before the call, so the Java side
        /// receives that number rather than the enum name.
        /// </summary>
        public void PlayVideoAdvertisement(System.Collections.Generic.Dictionary<string, string> metadata, AdType mediaType)
		{
			_SCORReducedRequirementsStreamAnalytics_PlayVideoAdvertisementWithMetadata(Util.Marshall(metadata), (int) mediaType, UUID);
		}
        
        public void PlayAudioAdvertisement(System.Collections.Generic.Dictionary<string, string> metadata, AdType mediaType)
		{
			_SCORReducedRequirementsStreamAnalytics_PlayAudioAdvertisementWithMetadata(Util.Marshall(metadata), (int) mediaType, UUID);
		}
        
        /// <summary>
        /// Content parts take a ContentType instead of an AdType, cast to int in the same way.
        /// </summary>
        public void PlayVideoContentPart(System.Collections.Generic.Dictionary<string, string> metadata, ContentType mediaType)
		{
			_SCORReducedRequirementsStreamAnalytics_PlayVideoContentPartWithMetadata(Util.Marshall(metadata), (int) mediaType, UUID);
		}
        
        public void PlayAudioContentPart(System.Collections.Generic.Dictionary<string, string> metadata, ContentType mediaType)
		{
			_SCORReducedRequirementsStreamAnalytics_PlayAudioContentPartWithMetadata(Util.Marshall(metadata), (int) mediaType, UUID);
		}

		/// <summary>
		/// Calls Java stop on this instance's own Java object only.
		/// </summary>
		public void Stop()
		{
			_SCORReducedRequirementsStreamAnalytics_Stop(UUID);
		}
	}
}
