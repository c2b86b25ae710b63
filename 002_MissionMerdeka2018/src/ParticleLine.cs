using System.Collections.Generic;
using UnityEngine;

public class ParticleLine : MonoBehaviour
{
    public LineRenderer lineRenderer;
    public ParticleSystem mainParticleSystem;
    public int resolution = 50;
    public float size = 0.1f;
    public Color color = Color.white;
    public float particleInterval = 1f;

    private ParticleSystem.Particle[] particles;

    private void Initialize()
    {
        // The buffer is sized once, on first use. Later resolution changes have no effect, and
        // indices past it are dropped in SetParticle.
        particles = new ParticleSystem.Particle[resolution];
    }

    public void SetPoints(IList<Vector3> points)
    {
        // Feeds only the line renderer; SetPoints1 drives the particles.
        lineRenderer.positionCount = points.Count;

        for (int i = 0; i < points.Count; i++)
        {
            lineRenderer.SetPosition(i, points[i]);
        }
    }

    public void SetPoints1(IList<Vector3> points)
    {
        // If there are no points or less than 2,
        // hide all particles.
        if (points == null || points.Count <= 1)
        {
            // A null array with count 0 clears every particle.
            mainParticleSystem.SetParticles(null, 0);
            return;
        }

        if (particles == null)
        {
            Initialize();
        }

        int particleCount = 0;

        for (int i = 0; i < points.Count - 1; i++)
        {
            // Get the direction between current point and next point
            Vector3 dir = points[i + 1] - points[i];

            // Get the normalized direction
            Vector3 normalizedDir = dir.normalized;

            // Get the number of particles
            float distance = dir.magnitude;
            // Each segment gets at least one particle. Distance 3.4 with interval 1 gives 3
            // particles spaced about 1.13 apart.
            int particleNum = Mathf.Max(1, Mathf.RoundToInt(distance / particleInterval));
            float stepDistance = distance / particleNum;

            // Loop through steps
            for (int j = 0; j < particleNum; j++)
            {
                // Set position at a small segment
                Vector3 stepPos = points[i] + normalizedDir * j * stepDistance;

                // Set the particle
                SetParticle(particleCount, stepPos);

                // Next particle
                ++particleCount;
            }
        }

        // Set the last point to close all line gaps
        SetParticle(particleCount, points[points.Count - 1]);

        // Set the particles
        mainParticleSystem.SetParticles(particles, particleCount + 1);
    }

    private void SetParticle(int index, Vector3 position)
    {
        if (index < 0 || index >= particles.Length)
        {
            return;
        }

        // Particle is a struct, so it is copied, changed, then written back.
        ParticleSystem.Particle particle = particles[index];
        particle.position = position;
        particle.startSize = size;
        particle.startColor = color;

        // Set the particle
        particles[index] = particle;
    }
}
