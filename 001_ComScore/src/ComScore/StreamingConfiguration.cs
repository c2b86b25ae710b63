using UnityEngine;

namespace ComScore
{
    /// <summary>
    /// Holds a native streaming configuration object; StreamingAnalytics passes it to the native
    /// constructor.
    /// </summary>
    public class StreamingConfiguration
    {
        private AndroidJavaObject instance;

        public StreamingConfiguration(AndroidJavaObject configuration)
        {
            instance = configuration;
        }

        public AndroidJavaObject JavaInstance
        {
            get { return instance; }
        }
    }
}
