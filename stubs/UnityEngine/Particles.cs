// Stand-in for Unity: the legacy ParticleEmitter and ParticleRenderer, and ParticleSystem. No
// particles exist; they keep their settings and count what they were asked to emit.
namespace UnityEngine
{
    public class ParticleEmitter : Component
    {
        public bool enabled { get; set; } = true;

        /// <summary>Whether the emitter emits on its own over time.</summary>
        public bool emit { get; set; } = true;

        public float minSize { get; set; } = 0.1f;
        public float maxSize { get; set; } = 0.1f;
        public float minEmission { get; set; } = 50f;
        public float maxEmission { get; set; } = 50f;

        /// <summary>Particles asked for through Emit since the last ClearParticles.</summary>
        public int emittedCount { get; private set; }

        /// <summary>Emits a burst of minEmission..maxEmission particles.</summary>
        public void Emit()
        {
            Emit((int)Mathf.Round(Random.Range(minEmission, maxEmission)));
        }

        public void Emit(int count)
        {
            if (count > 0)
            {
                emittedCount += count;
            }
        }

        public void ClearParticles()
        {
            emittedCount = 0;
        }
    }

    public class ParticleRenderer : Renderer
    {
        /// <summary>How far particles stretch along their velocity.</summary>
        public float lengthScale { get; set; } = 2f;
    }

    public class ParticleSystem : Component
    {
        /// <summary>True from Play until Stop.</summary>
        public bool isPlaying { get; private set; }

        /// <summary>Particles asked for through Emit.</summary>
        public int emittedCount { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public void Emit(int count)
        {
            if (count > 0)
            {
                emittedCount += count;
            }
        }
    }
}
