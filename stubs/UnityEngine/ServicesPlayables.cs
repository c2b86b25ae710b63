// Stand-in for Unity's UnityEngine.Playables (PlayableDirector, PlayableAsset): a timeline runs its asset's duration in game time, then stops. (A MonoBehaviour here, so the frame loop updates it.)
using System;

namespace UnityEngine.Playables
{
    public enum PlayState { Paused = 0, Playing = 1, Delayed = 2 }

    public abstract class PlayableAsset : ScriptableObject
    {
        public virtual double duration { get { return 0; } }
    }

    public class PlayableDirector : MonoBehaviour
    {
        bool running;

        public event Action<PlayableDirector> played;
        public event Action<PlayableDirector> paused;
        public event Action<PlayableDirector> stopped;

        public PlayableAsset playableAsset { get; set; }
        public double time { get; set; }
        public double duration { get { return playableAsset == null ? 0 : playableAsset.duration; } }
        public PlayState state { get; private set; }

        public void Play()
        {
            if (state == PlayState.Playing) return;
            running = true;
            state = PlayState.Playing;
            if (played != null) played(this);
        }

        public void Pause()
        {
            if (state != PlayState.Playing) return;
            state = PlayState.Paused;
            if (paused != null) paused(this);
        }

        public void Stop()
        {
            if (!running) return;
            running = false;
            state = PlayState.Paused;
            time = 0;
            if (stopped != null) stopped(this);
        }

        void Update()
        {
            if (state != PlayState.Playing) return;
            time += Time.deltaTime;
            // This stub always stops at the end of the asset; Unity follows the director's
            // extrapolation mode, which can also hold the last frame or loop.
            if (time >= duration) Stop();
        }
    }
}
