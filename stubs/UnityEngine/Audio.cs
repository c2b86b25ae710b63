// Stand-in for Unity's AudioClip and AudioSource (playback state timed against the clock, no sound).
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        AudioClip() { }

        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    /// <summary>Plays nothing, but keeps what a player would report: a clip that does not loop stops at its end
    /// (audio time runs on the unscaled clock, faster or slower with pitch).</summary>
    public sealed class AudioSource : Behaviour
    {
        bool playing, paused;
        float startedAt, pausedAt, oneShotEnd = float.NegativeInfinity;

        [field: SerializeField] public AudioClip clip { get; set; }
        [field: SerializeField] public float volume { get; set; } = 1f;
        [field: SerializeField] public float pitch { get; set; } = 1f;
        [field: SerializeField] public bool loop { get; set; }
        [field: SerializeField] public bool mute { get; set; }

        float Elapsed { get { return ((paused ? pausedAt : Time.unscaledTime) - startedAt) * pitch; } }

        public float time
        {
            get
            {
                if (!playing || clip == null) return 0f;
                float t = Mathf.Max(0f, Elapsed);
                return loop && clip.length > 0f ? t % clip.length : Mathf.Min(t, clip.length);
            }
            set { if (playing) startedAt = (paused ? pausedAt : Time.unscaledTime) - value / pitch; }
        }

        public bool isPlaying
        {
            get
            {
                if (paused) return false;
                if (Time.unscaledTime < oneShotEnd) return true;
                return playing && clip != null && (loop || Elapsed < clip.length);
            }
        }

        public void Play() { PlayDelayed(0f); }
        public void PlayDelayed(float delay)
        {
            playing = true;
            paused = false;
            startedAt = Time.unscaledTime + delay;
        }
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            if (clip != null) oneShotEnd = Mathf.Max(oneShotEnd, Time.unscaledTime + clip.length / pitch);
        }
        public void Stop() { playing = paused = false; oneShotEnd = float.NegativeInfinity; }
        public void Pause() { if (!paused) { paused = true; pausedAt = Time.unscaledTime; } }
        public void UnPause() { if (paused) { paused = false; startedAt += Time.unscaledTime - pausedAt; } }

        /// <summary>As Unity does: a "One shot audio" object plays the clip and is destroyed when it ends.</summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f)
        {
            var go = new GameObject("One shot audio");
            go.transform.position = position;
            AudioSource source = go.AddComponent<AudioSource>();
            source.clip = clip;
            source.volume = volume;
            source.Play();
            Destroy(go, clip.length);
        }
    }
}
