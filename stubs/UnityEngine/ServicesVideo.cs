// Stand-in for Unity's UnityEngine.Video (VideoPlayer, VideoClip): plays a clip's length in frame time and renders into a plain texture of its size; nothing is decoded. (A MonoBehaviour here, so the frame loop updates it.)
namespace UnityEngine.Video
{
    public class VideoClip : Object
    {
        public VideoClip(uint width, uint height, double length)
        {
            this.width = width;
            this.height = height;
            this.length = length;
        }

        public uint width { get; private set; }
        public uint height { get; private set; }
        public double length { get; private set; }
    }

    public class VideoPlayer : MonoBehaviour
    {
        public delegate void EventHandler(VideoPlayer source);

        public event EventHandler prepareCompleted;
        public event EventHandler started;
        public event EventHandler loopPointReached;

        public VideoClip clip { get; set; }
        public bool isLooping { get; set; }
        public bool isPrepared { get; private set; }
        public bool isPlaying { get; private set; }
        public bool isPaused { get; private set; }
        public double time { get; set; }
        public Texture texture { get; private set; }

        public void Prepare()
        {
            if (isPrepared) return;
            if (clip == null)
            {
                Debug.LogWarning("VideoPlayer has no clip to prepare.");
                return;
            }
            // Preparation finishes at once and prepareCompleted fires inside this call; in Unity
            // Prepare returns first and the event comes on a later frame.
            isPrepared = true;
            texture = new Texture2D((int)clip.width, (int)clip.height);
            if (prepareCompleted != null) prepareCompleted(this);
        }

        public void Play()
        {
            Prepare();
            if (!isPrepared || isPlaying) return;
            isPlaying = true;
            isPaused = false;
            if (started != null) started(this);
        }

        public void Pause()
        {
            if (!isPlaying) return;
            isPlaying = false;
            isPaused = true;
        }

        public void Stop()
        {
            isPlaying = false;
            isPaused = false;
            isPrepared = false;
            time = 0;
            texture = null;
        }

        // The video clock is not scaled by Time.timeScale.
        void Update()
        {
            if (!isPlaying) return;
            time += Time.unscaledDeltaTime;
            if (time < clip.length) return;
            if (isLooping) time = clip.length > 0 ? time % clip.length : 0;
            else
            {
                time = clip.length;
                isPlaying = false;
            }
            if (loopPointReached != null) loopPointReached(this);
        }
    }
}
