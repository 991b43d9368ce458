// Stand-in for Unity's art and media modules (Sprite, Material, Font, audio, Animator, particles,
// renderers, Camera, GUI): blank placeholders and plain state holders; nothing is drawn or heard.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object { public Sprite() { } public Sprite(string name) { this.name = name; } }
    public class Material : Object { public Material() { } public Material(string name) { this.name = name; } }
    public class Font : Object { public Font() { } public Font(string name) { this.name = name; } }

    /// <summary>A named clip of a given length in seconds; no samples.</summary>
    public class AudioClip : Object
    {
        public float length { get; }
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    /// <summary>
    /// Keeps clip, volume, pitch and loop. Play starts the clip at Time.time; a clip that does not loop
    /// stops playing once its length has passed. Play without a clip does nothing, as in Unity.
    /// </summary>
    public class AudioSource : Behaviour
    {
        bool playing;
        float startTime;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool isPlaying => playing && clip != null && (loop || Time.time - startTime < clip.length);
        public void Play() { if (clip == null) return; playing = true; startTime = Time.time; }
        public void Stop() => playing = false;
        public void Pause() => playing = false;
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }

    public class AudioHighPassFilter : Behaviour
    {
        public float cutoffFrequency { get; set; } = 5000f;
        public float highpassResonanceQ { get; set; } = 1f;
    }

    public class AudioLowPassFilter : Behaviour
    {
        public float cutoffFrequency { get; set; } = 5000f;
        public float lowpassResonanceQ { get; set; } = 1f;
    }

    /// <summary>No clip is ever loaded, so every state has length 0.</summary>
    public struct AnimatorStateInfo
    {
        public float length { get; }
    }

    /// <summary>
    /// Keeps its parameters (bools, ints, triggers; a trigger stays set until ResetTrigger) and the
    /// state last played. No clips run and no transitions happen.
    /// </summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        /// <summary>Stand-in only: every parameter set so far, in the order first set (for the host's dump).</summary>
        public IReadOnlyDictionary<string, object> parameters => values;
        /// <summary>Stand-in only: the state name last given to Play, or null.</summary>
        public string currentState { get; private set; }
        public float speed { get; set; } = 1f;

        public void SetBool(string name, bool value) => values[name] = value;
        public bool GetBool(string name) => values.TryGetValue(name, out object v) && v is bool b && b;
        public void SetInteger(string name, int value) => values[name] = value;
        public void SetTrigger(string name) => values[name] = true;
        public void ResetTrigger(string name) => values[name] = false;
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) => currentState = stateName;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo();
    }

    /// <summary>Script attached to an animator state; the stand-in runs no states, so it is never called.</summary>
    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    /// <summary>
    /// Playing or not, with a list of particles in world space. Starting to play emits one particle at
    /// the system's position (in place of the burst a real system emits); particles stay until
    /// SetParticles replaces them. Nothing moves them but the caller.
    /// </summary>
    [RequireComponent(typeof(ParticleSystemRenderer))]
    public class ParticleSystem : Component
    {
        Particle[] particles = new Particle[0];
        MinMaxGradient color;
        readonly List<Component> triggerColliders = new List<Component>();
        public bool isPlaying { get; private set; }
        public MainModule main => new MainModule(this);
        public TriggerModule trigger => new TriggerModule(this);

        public void Play()
        {
            if (isPlaying) return;
            isPlaying = true;
            particles = new[] { new Particle { position = transform.position } };
        }
        public void Stop() => isPlaying = false;

        public int GetParticles(Particle[] particles)
        {
            int n = Math.Min(particles.Length, this.particles.Length);
            Array.Copy(this.particles, particles, n);
            return n;
        }
        public void SetParticles(Particle[] particles, int size)
        {
            this.particles = new Particle[Math.Max(0, Math.Min(size, particles.Length))];
            Array.Copy(particles, this.particles, this.particles.Length);
        }

        public struct Particle { public Vector3 position { get; set; } }

        public struct MinMaxGradient
        {
            public Color color { get; set; }
            public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient { color = color };
        }

        public struct MainModule
        {
            readonly ParticleSystem system;
            internal MainModule(ParticleSystem system) { this.system = system; }
            public MinMaxGradient startColor { get => system.color; set => system.color = value; }
        }


        public struct TriggerModule
        {
            readonly ParticleSystem system;
            internal TriggerModule(ParticleSystem system) { this.system = system; }
            public void SetCollider(int index, Component collider)
            {
                var list = system.triggerColliders;
                while (list.Count <= index) list.Add(null);
                list[index] = collider;
            }
        }
    }

    public class Renderer : Component
    {
        public Material material { get; set; }
    }

    public class ParticleSystemRenderer : Renderer { }
    public class TrailRenderer : Renderer { }
    public class SpriteRenderer : Renderer { public Sprite sprite { get; set; } }

    /// <summary>Keeps its points; starts with two at the origin, as a new Unity line does.</summary>
    public class LineRenderer : Renderer
    {
        readonly List<Vector3> points = new List<Vector3> { Vector3.zero, Vector3.zero };
        public int positionCount
        {
            get => points.Count;
            set { int n = Math.Max(0, value); while (points.Count > n) points.RemoveAt(points.Count - 1); while (points.Count < n) points.Add(Vector3.zero); }
        }
        public void SetPosition(int index, Vector3 position) { if (index >= 0 && index < points.Count) points[index] = position; }
        public void SetPositions(Vector3[] positions) { for (int i = 0; i < positions.Length && i < points.Count; i++) points[i] = positions[i]; }
    }

    /// <summary>
    /// Every camera maps orthographically: the screen centre shows the camera's x/y, and the screen
    /// height (Screen.height pixels) spans 2 * orthographicSize world units; the width spans that
    /// times aspect. Screen z is the distance in front of the camera. Rotation is ignored.
    /// </summary>
    public class Camera : Behaviour
    {
        float? fixedAspect;
        public float orthographicSize { get; set; } = 5f;
        public float aspect
        {
            get => fixedAspect ?? (Screen.height > 0 ? (float)Screen.width / Screen.height : 1f);
            set => fixedAspect = value;
        }
        float UnitsPerPixelX => 2f * orthographicSize * aspect / Math.Max(1, Screen.width);
        float UnitsPerPixelY => 2f * orthographicSize / Math.Max(1, Screen.height);

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (position.x - Screen.width / 2f) * UnitsPerPixelX,
                               c.y + (position.y - Screen.height / 2f) * UnitsPerPixelY, c.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3(Screen.width / 2f + (position.x - c.x) / UnitsPerPixelX,
                               Screen.height / 2f + (position.y - c.y) / UnitsPerPixelY, position.z - c.z);
        }
    }

    public static class GUI
    {
        /// <summary>Immediate-mode box; nothing is drawn.</summary>
        public static void Box(Rect position, string text) { }
    }
}
