// Stand-in for Unity's UnityEngine.ParticleSystem: keeps its play state; no particles are simulated.
namespace UnityEngine
{
    public partial class ParticleSystem : Component
    {
        bool m_Playing;
        public bool isPlaying { get { return m_Playing; } }
            public bool IsAlive() { return m_Playing; }
        public bool IsAlive(bool withChildren) { return m_Playing; }
        public void Play() { Play(true); }
        public void Play(bool withChildren) { m_Playing = true; if (withChildren) foreach (var p in Children()) p.Play(false); }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren) { m_Playing = false; if (withChildren) foreach (var p in Children()) p.Stop(false); }
        public void Pause() { Pause(true); }
        public void Pause(bool withChildren) { if (withChildren) foreach (var p in Children()) p.Pause(false); }
        /// <summary>
        /// Clearing does nothing here, while Unity removes every particle.
        /// </summary>
        public void Clear() { }
        public void Clear(bool withChildren) { }
        public float time { get; set; }
        /// <summary>
        /// Always 0 in this stub, unlike Unity, which counts the live particles.
        /// </summary>
        public int particleCount { get { return 0; } }
        System.Collections.Generic.IEnumerable<ParticleSystem> Children()
        {
            foreach (var p in GetComponentsInChildren<ParticleSystem>(true)) if (p != this) yield return p;
        }
        public float duration { get; set; } = 5f;
    }
}
