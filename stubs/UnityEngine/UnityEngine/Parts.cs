// Stand-in for Unity: the parts scripts drive. Nothing is drawn or heard: each part keeps its state.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        internal string state = "";
        public void Play(string stateName) => state = stateName;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        [NonSerialized] internal List<AudioClip> played = new List<AudioClip>();
        public AudioClip clip { get; set; }
        public float pitch { get; set; } = 1;
        public bool isPlaying { get; private set; }

        /// <summary>
        /// The source stays playing until Stop, while Unity's isPlaying turns false when the clip
        /// ends.
        /// </summary>
        public void Play()
        {
            isPlaying = true;
            played.Add(clip);
        }

        public void Stop() => isPlaying = false;

        public void PlayOneShot(AudioClip clip)
        {
            if (clip != null) played.Add(clip);
        }
    }

    public class Material : Object
    {
        public Color color { get; set; } = Color.white;
    }

    public class Renderer : Component
    {
        Material _material;
        public bool enabled { get; set; } = true;
        public Material material { get => _material ??= new Material(); set => _material = value; }
        /// <summary>
        /// Centre is the position and size the scale, not the drawn sprite's extent as in Unity.
        /// </summary>
        public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
    }

    public class SpriteRenderer : Renderer
    {
        public Color color { get; set; } = Color.white;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5;
        /// <summary>
        /// Unity also skips disabled cameras, which this does not check.
        /// </summary>
        public static Camera main => Engine.objects.Where(g => g.live && g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float h = orthographicSize * 2, w = h * Screen.width / Screen.height;
            Vector3 p = transform.position;
            return new Vector3(p.x + (position.x / Screen.width - 0.5f) * w, p.y + (position.y / Screen.height - 0.5f) * h, p.z + position.z);
        }
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
    }

    public enum ParticleSystemSimulationSpace { Local = 0, World = 1 }

    public class ParticleSystem : Component
    {
        [NonSerialized] internal List<Particle> particles = new List<Particle>();
        internal int maxParticles = 1000;
        internal ParticleSystemSimulationSpace simulationSpace;

        public MainModule main => new MainModule(this);

        // Particles are emitted at the system (local space: its origin) and live Unity's default start lifetime, 5 s of scaled time.
        public void Emit(int count)
        {
            Prune();
            Vector3 at = simulationSpace == ParticleSystemSimulationSpace.World ? transform.position : Vector3.zero;
            for (int i = 0; i < count && particles.Count < maxParticles; i++) particles.Add(new Particle { position = at, dies = Engine.time + 5 });
        }

        void Prune() => particles.RemoveAll(p => Engine.time >= p.dies - 1e-6);

        public int GetParticles(Particle[] particles)
        {
            Prune();
            int n = Math.Min(particles.Length, this.particles.Count);
            this.particles.CopyTo(0, particles, 0, n);
            return n;
        }

        public struct MainModule
        {
            readonly ParticleSystem system;
            internal MainModule(ParticleSystem system) { this.system = system; }
            public int maxParticles { get => system.maxParticles; set => system.maxParticles = value; }
            public ParticleSystemSimulationSpace simulationSpace { get => system.simulationSpace; set => system.simulationSpace = value; }
        }

        public struct Particle
        {
            internal double dies;
            public Vector3 position { get; set; }
        }
    }
}
