// Stand-in for UnityEngine.ParticleSystem: it remembers whether it plays; no particles are simulated, so none are alive.
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public float startSize { get; set; } = 1f;

        public void Play() { Play(true); }

        public void Play(bool withChildren)
        {
            isPlaying = true;
            if (withChildren) foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>()) p.isPlaying = true;
        }

        public void Stop()
        {
            foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>()) p.isPlaying = false;
        }

        public void Emit(int count) { }

        public void Simulate(float t, bool withChildren) { }

        public bool IsAlive() { return false; }
    }
}
