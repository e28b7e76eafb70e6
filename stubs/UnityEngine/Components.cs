// Stand-in for the game engine's (Unity's) built-in components. They draw, play and simulate
// nothing, but keep the state the scripts set and read.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                return GameObject.FindGameObjectsWithTag("MainCamera")
                    .Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
            }
        }
    }

    public class Light : Behaviour
    {
        public Color color = Color.white;
        public float intensity = 1;
        public float range = 10;
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    // Plays for the clip's length of real time after Play; PlayOneShot is remembered in lastOneShot.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public AudioClip lastOneShot;
        float startTime = float.NegativeInfinity;

        public bool isPlaying
        {
            get
            {
                float now = Time.realtimeSinceStartup;
                return isActiveAndEnabled && clip != null && now >= startTime && now < startTime + clip.length;
            }
        }

        public void Play() { startTime = Time.realtimeSinceStartup; }
        public void PlayDelayed(float delay) { startTime = Time.realtimeSinceStartup + delay; }
        public void Stop() { startTime = float.NegativeInfinity; }
        public void PlayOneShot(AudioClip clip) { lastOneShot = clip; }
    }

    public enum WrapMode { Default = 0, Once = 1, Loop = 2 }

    public class AnimationClip : Object
    {
        public float length;
    }

    public class AnimationState
    {
        public string name;
        public float speed = 1;
        public float time;
        public float length;
        public WrapMode wrapMode;
        public bool enabled;
        public float normalizedTime { get { return time / length; } set { time = value * length; } }
    }

    // Plays each clip for its length of scaled time, forward or, at a negative speed, backward.
    public class Animation : Behaviour
    {
        [NonSerialized] List<AnimationState> states = new List<AnimationState>();
        [NonSerialized] readonly Queue<string> queued = new Queue<string>();

        public AnimationState this[string name] { get { return states.FirstOrDefault(s => s.name == name); } }
        public bool isPlaying { get { return states.Any(s => s.enabled); } }
        public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.enabled; }

        public void AddClip(AnimationClip clip, string newName)
        {
            states.Add(new AnimationState { name = newName, length = clip.length });
        }

        /// <summary>
        /// Plays the first clip added, whereas Unity's Play() plays the component's default clip.
        /// </summary>
        public bool Play() { return states.Count > 0 && Play(states[0].name); }

        public bool Play(string name)
        {
            AnimationState state = this[name];
            if (state == null) return false;
            foreach (AnimationState other in states) other.enabled = false;
            state.enabled = true;
            return true;
        }

        public void PlayQueued(string name)
        {
            if (isPlaying) queued.Enqueue(name);
            else Play(name);
        }

        internal void Step(float deltaTime)
        {
            foreach (AnimationState s in states.Where(s => s.enabled))
            {
                s.time += deltaTime * s.speed;
                if (s.wrapMode == WrapMode.Loop && s.length > 0) s.time = (s.time % s.length + s.length) % s.length;
                else if (s.time >= s.length || s.time <= 0)
                {
                    s.enabled = false;
                    s.time = 0;
                    if (queued.Count > 0) Play(queued.Dequeue());
                }
            }
        }

        internal override void CopiedFrom(Component original)
        {
            states = ((Animation)original).states.Select(s => new AnimationState { name = s.name, length = s.length, speed = s.speed, wrapMode = s.wrapMode }).ToList();
        }
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
    }

    // Moves its transform; velocity is stepped with a plain gravity pull. Nothing collides.
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        public bool isKinematic;

        public Vector2 position
        {
            get { return transform.position; }
            set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
        }

        /// <summary>
        /// Moves the body at once, whereas Unity moves it during the next physics step.
        /// </summary>
        public void MovePosition(Vector2 target) { position = target; }

        internal void Step(float deltaTime)
        {
            if (isKinematic) return;
            velocity += Physics2D.gravity * gravityScale * deltaTime;
            position += velocity * deltaTime;
        }
    }

    public class Collider2D : Behaviour { }

    public class BoxCollider2D : Collider2D { }

    // What a contact hands to OnCollisionEnter2D, OnCollisionStay2D and OnCollisionExit2D.
    public class Collision2D
    {
        public Collision2D(GameObject other) { gameObject = other; }
        public GameObject gameObject { get; private set; }
    }

    public class Texture : Object { }

    public class Sprite : Object { }

    public class Material
    {
        public Color color = Color.white;
        public Texture mainTexture;
    }

    public class Renderer : Behaviour
    {
        /// <summary>
        /// Each renderer owns its own material from creation, whereas Unity makes the renderer's
        /// copy the first time material is read.
        /// </summary>
        public Material material = new Material();

        internal override void CopiedFrom(Component original)
        {
            material = new Material { color = material.color, mainTexture = material.mainTexture };
        }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class Mesh : Object
    {
        /// <summary>
        /// The array is handed out as it is, while Unity's vertices property returns a copy, so
        /// changes to the array here reach the mesh.
        /// </summary>
        public Vector3[] vertices = new Vector3[0];
        public int vertexCount { get { return vertices.Length; } }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
    }

    public class TextMesh : Component
    {
        public string text;
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
    }

    public class CanvasRenderer : Component
    {
        float alpha = 1;
        public void SetAlpha(float alpha) { this.alpha = alpha; }
        public float GetAlpha() { return alpha; }
    }

    // Emits nothing; keeps its settings, whether it plays, and how far Simulate has stepped it.
    public class ParticleSystem : Component
    {
        public float startLifetime = 5, startSpeed = 5, startSize = 1;
        public float time;
        public bool isPlaying;
        MinMaxCurve emissionRate;

        public struct MinMaxCurve
        {
            public float constantMax;
        }

        public struct EmissionModule
        {
            internal ParticleSystem system;
            public MinMaxCurve rate { get { return system.emissionRate; } set { system.emissionRate = value; } }
        }

        public EmissionModule emission { get { return new EmissionModule { system = this }; } }
        public void Play() { isPlaying = true; }
        public void Simulate(float t, bool withChildren, bool restart) { time = restart ? t : time + t; }
    }
}
