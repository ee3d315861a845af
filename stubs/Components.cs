// Stand-in for the Unity engine: the engine components that the scripts use, and Time, Input and
// Application. Nothing is drawn; the host reads the state that they keep.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A named blank placeholder whose vertices are a unit square.</summary>
    public sealed class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
        public Vector2[] vertices => new[] { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) };
    }

    public class Material : Object
    {
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        public void SetTextureOffset(string property, Vector2 offset) => offsets[property] = offset;
        public Vector2 GetTextureOffset(string property) => offsets.TryGetValue(property, out var offset) ? offset : Vector2.zero;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
    }

    /// <summary>Moves its object by its velocity each physics step, under gravity times gravityScale.</summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
    }

    /// <summary>A box of size times the object's scale around the object's position.</summary>
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 size = Vector2.one;

        internal bool Overlaps(Collider2D other)
        {
            var a = transform.position;
            var b = other.transform.position;
            var sa = transform.lossyScale;
            var sb = other.transform.lossyScale;
            return Mathf.Abs(a.x - b.x) * 2 < Mathf.Abs(size.x * sa.x) + Mathf.Abs(other.size.x * sb.x)
                && Mathf.Abs(a.y - b.y) * 2 < Mathf.Abs(size.y * sa.y) + Mathf.Abs(other.size.y * sb.y);
        }

        /// <summary>Fills results with the other enabled colliders that overlap this one.</summary>
        public int OverlapCollider(ContactFilter2D contactFilter, Collider2D[] results)
        {
            var count = 0;
            foreach (var other in EngineHost.Colliders())
            {
                if (other != this && count < results.Length && Overlaps(other)) results[count++] = other;
            }
            return count;
        }
    }

    public class BoxCollider2D : Collider2D
    {
    }

    public class CapsuleCollider2D : Collider2D
    {
    }

    public struct ContactFilter2D
    {
        public ContactFilter2D NoFilter() => new ContactFilter2D();
    }

    /// <summary>
    /// Keeps its parameters. A trigger also plays the animation event of the same name: the public
    /// method of that name on the object's behaviours.
    /// </summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public void SetFloat(string name, float value) => parameters[name] = value;
        public void SetBool(string name, bool value) => parameters[name] = value;

        public void SetTrigger(string name)
        {
            parameters[name] = true;
            foreach (var behaviour in gameObject.Components<MonoBehaviour>())
            {
                behaviour.GetType().GetMethod(name, System.Type.EmptyTypes)?.Invoke(behaviour, null);
            }
        }
    }

    /// <summary>Keeps its settings and whether it plays; no particles are simulated.</summary>
    public class ParticleSystem : Component
    {
        MinMaxCurve speed, lifetime, size, rate;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;

        public MainModule main => new MainModule(this);
        public EmissionModule emission => new EmissionModule(this);

        public struct MinMaxCurve
        {
            public float constant, constantMin, constantMax;
            public MinMaxCurve(float constant) { this.constant = constant; constantMin = constantMax = 0; }
            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }

        public struct MainModule
        {
            readonly ParticleSystem system;
            internal MainModule(ParticleSystem system) { this.system = system; }
            public MinMaxCurve startSpeed { get => system.speed; set => system.speed = value; }
            public MinMaxCurve startLifetime { get => system.lifetime; set => system.lifetime = value; }
            public MinMaxCurve startSize { get => system.size; set => system.size = value; }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem system;
            internal EmissionModule(ParticleSystem system) { this.system = system; }
            public MinMaxCurve rateOverTime { get => system.rate; set => system.rate = value; }
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; } = 1f / 60;
        public static float fixedDeltaTime => deltaTime;
        public static float time { get; internal set; }
    }

    /// <summary>The host holds axes and presses buttons; a press is down for one frame.</summary>
    public static class Input
    {
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static readonly HashSet<string> pressed = new HashSet<string>();
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var value) ? value : 0f;
        public static bool GetButtonDown(string buttonName) => pressed.Contains(buttonName);
    }

    public static class Application
    {
        public static void Quit() => EngineHost.QuitRequested = true;
    }
}
