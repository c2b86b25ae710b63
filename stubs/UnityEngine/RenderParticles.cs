// Stand-in for Unity's ParticleSystem: play/pause/stop state and the particles set on it (nothing simulated or drawn).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ParticleSystemStopBehavior { StopEmittingAndClear = 0, StopEmitting = 1 }

    public sealed class ParticleSystem : Component
    {
        public struct Particle
        {
            public Vector3 position { get; set; }
            public float startSize { get; set; }
            public Color32 startColor { get; set; }
        }

        bool playing, paused;
        readonly List<Particle> particles = new List<Particle>();

        IEnumerable<ParticleSystem> Systems(bool withChildren) { return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this }; }

        public bool isPlaying { get { return playing && !paused; } }
        public int particleCount { get { return particles.Count; } }

        public void Play(bool withChildren = true) { foreach (ParticleSystem s in Systems(withChildren)) { s.playing = true; s.paused = false; } }
        public void Pause(bool withChildren = true) { foreach (ParticleSystem s in Systems(withChildren)) if (s.playing) s.paused = true; }
        public void Clear(bool withChildren = true) { foreach (ParticleSystem s in Systems(withChildren)) s.particles.Clear(); }
        public void Stop(bool withChildren = true, ParticleSystemStopBehavior stopBehavior = ParticleSystemStopBehavior.StopEmitting)
        {
            foreach (ParticleSystem s in Systems(withChildren))
            {
                s.playing = s.paused = false;
                if (stopBehavior == ParticleSystemStopBehavior.StopEmittingAndClear) s.particles.Clear();
            }
        }

        /// <summary>Fast-forwards and leaves the system paused, as Unity does; restart first clears it.</summary>
        public void Simulate(float t, bool withChildren = true, bool restart = true, bool fixedTimeStep = true)
        {
            foreach (ParticleSystem s in Systems(withChildren))
            {
                if (restart) s.particles.Clear();
                // t and fixedTimeStep are ignored, so no particles are emitted or moved here,
                // whereas Unity advances the system by t seconds.
                s.playing = s.paused = true;
            }
        }

        /// <summary>Alive while it emits or still has particles.</summary>
        public bool IsAlive(bool withChildren = true) { return Systems(withChildren).Any(s => s.playing || s.particles.Count > 0); }

        public void SetParticles(Particle[] particles, int size)
        {
            this.particles.Clear();
            if (particles != null) this.particles.AddRange(particles.Take(size));
        }
    }
}
