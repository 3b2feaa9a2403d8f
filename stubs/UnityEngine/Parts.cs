// Stand-in for the Unity engine, not Unity's code: physics without a solver, particles, rendering,
// sound, animation and immediate-mode GUI, with only the members that the game's scripts, the
// start and the tests call. Nothing is drawn or heard; triggers and particle hits come from Host.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8,
        FreezeRotationX = 16,
        FreezeRotationY = 32,
        FreezeRotationZ = 64,
        FreezeRotation = 112,
    }

    /// <summary>Unit mass, no gravity, torque or contacts: each fixed step moves it by velocity.</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public RigidbodyConstraints constraints;

        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

        /// <summary>
        /// The position is ignored and no torque arises, and the velocity changes at once by force
        /// times deltaTime; Unity turns a force applied off the centre of mass into torque as well.
        /// </summary>
        public void AddForceAtPosition(Vector3 force, Vector3 position) { velocity += force * Time.deltaTime; }
    }

    public class Collider : Component
    {
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
    }

    public struct ParticleCollisionEvent
    {
        public Vector3 intersection;
        public Vector3 normal;
        public Vector3 velocity;
    }

    public class ParticleSystem : Component
    {
        internal bool m_Emitting = true;
        internal GameObject m_Other;
        internal ParticleCollisionEvent[] m_Events;

        public float time;

        public EmissionModule emission { get { return new EmissionModule { m_System = this }; } }

        public struct EmissionModule
        {
            internal ParticleSystem m_System;

            public bool enabled { get { return m_System.m_Emitting; } set { m_System.m_Emitting = value; } }

            public override string ToString() { return "enabled " + enabled; }
        }

        public int GetSafeCollisionEventSize() { return m_Events == null ? 0 : m_Events.Length; }

        /// <summary>Hands out the events that Host.Hit queued for that object.</summary>
        public int GetCollisionEvents(GameObject go, ParticleCollisionEvent[] collisionEvents)
        {
            if (m_Events == null || go != m_Other)
            {
                return 0;
            }
            int count = Math.Min(m_Events.Length, collisionEvents.Length);
            Array.Copy(m_Events, collisionEvents, count);
            return count;
        }
    }

    /// <summary>Each renderer has its own material.</summary>
    public class Renderer : Component
    {
        Material m_Material;

        public bool enabled = true;

        public Material material
        {
            get { return m_Material ?? (m_Material = new Material(Shader.Find("Standard"))); }
            set { m_Material = value; }
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();

        public Shader shader;

        public Material(Shader shader) { this.shader = shader; }

        public void SetColor(string name, Color value) { m_Colors[name] = value; }

        public Color GetColor(string name)
        {
            Color value;
            m_Colors.TryGetValue(name, out value);
            return value;
        }

        public override string ToString()
        {
            return name + " (" + shader + ")" + string.Concat(m_Colors.Select(c => " " + c.Key + " " + c.Value));
        }
    }

    public class Shader : Object
    {
        /// <summary>
        /// This always gives a new shader with that name, where Unity gives null for a shader it
        /// cannot find.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Light : Behaviour
    {
        public Color color = Color.white;
        public float intensity = 1;
    }

    public class Camera : Behaviour
    {
    }

    public class Texture : Object
    {
    }

    /// <summary>Blank: a placeholder for art.</summary>
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying stays true until Stop is called; Unity clears it when a clip that does not
        /// loop reaches its end.
        /// </summary>
        public void Play() { isPlaying = true; }

        public void Stop() { isPlaying = false; }
    }

    public class Animator : Behaviour
    {
        Dictionary<string, float> m_Floats;

        public float speed = 1;

        public void SetFloat(string name, float value)
        {
            m_Floats = m_Floats ?? new Dictionary<string, float>();
            m_Floats[name] = value;
        }

        public float GetFloat(string name)
        {
            float value = 0;
            if (m_Floats != null)
            {
                m_Floats.TryGetValue(name, out value);
            }
            return value;
        }
    }

    public struct Keyframe
    {
        public float time;
        public float value;

        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
        }
    }

    /// <summary>Linear between its keys, level before the first and after the last.</summary>
    public class AnimationCurve
    {
        readonly Keyframe[] m_Keys;

        public AnimationCurve(params Keyframe[] keys) { m_Keys = keys; }

        public float Evaluate(float time)
        {
            if (m_Keys.Length == 0)
            {
                return 0;
            }
            for (int i = 0; i < m_Keys.Length; i++)
            {
                if (time <= m_Keys[i].time)
                {
                    Keyframe a = m_Keys[Math.Max(i - 1, 0)], b = m_Keys[i];
                    // This is a straight line between the two keys around the time, e.g. keys
                    // (0,1) and (1,0) give 0.25 at time 0.75; Unity's curves follow the keys'
                    // tangents instead.
                    return i == 0 ? b.value : a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time);
                }
            }
            return m_Keys[m_Keys.Length - 1].value;
        }
    }

    public static class Debug
    {
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }

        public static void DrawLine(Vector3 start, Vector3 end) { }
    }

    public static class Screen
    {
        /// <summary>
        /// These are fixed values, where Unity reports the size of the actual window.
        /// </summary>
        public static int width { get { return 1280; } }

        public static int height { get { return 720; } }
    }

    public enum CursorLockMode
    {
        None,
        Locked,
    }

    public static class Cursor
    {
        public static CursorLockMode lockState;
        public static bool visible = true;
    }

    public class GUIStyleState
    {
        public Color textColor = Color.white;
    }

    public class GUIStyle
    {
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    /// <summary>Records what is drawn, with group offsets and clipping, in Host.Drawn.</summary>
    public static class GUI
    {
        public static void Label(Rect position, string text, GUIStyle style) { Host.Draw(position, text, null, style.normal.textColor); }

        public static void DrawTexture(Rect position, Texture image) { Host.Draw(position, null, image, Color.white); }

        public static void BeginGroup(Rect position) { Host.s_Groups.Add(Host.Place(position)); }

        public static void EndGroup() { Host.s_Groups.RemoveAt(Host.s_Groups.Count - 1); }
    }
}
