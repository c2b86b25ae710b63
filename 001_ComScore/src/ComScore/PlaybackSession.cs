using UnityEngine;

namespace ComScore
{
    /// <summary>
    /// Holds the native object StreamingAnalytics gives for its playback session.
    /// </summary>
    public class PlaybackSession
    {
        private AndroidJavaObject instance;

        public PlaybackSession(AndroidJavaObject session)
        {
            instance = session;
        }

        public AndroidJavaObject JavaInstance
        {
            get { return instance; }
        }
    }
}
