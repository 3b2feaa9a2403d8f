// Stand-in for the Unity engine, not Unity's code: the frame loop, input, time and scene loading.
// Host is the one surface that Unity doesn't have: the program that plays the game drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        internal static readonly List<Object> s_Destroy = new List<Object>();
        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        internal static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();
        internal static HashSet<string> s_Pressed = new HashSet<string>();
        internal static HashSet<string> s_Down = new HashSet<string>();
        internal static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
        internal static readonly List<Rect> s_Groups = new List<Rect>();
        internal static string s_Scene;
        internal static bool s_Building;
        internal static long s_Ticks;
        internal static int s_FrameCount;
        internal static Selectable s_Selected;
        static readonly Dictionary<Tuple<Type, string>, MethodInfo> s_Methods = new Dictionary<Tuple<Type, string>, MethodInfo>();

        /// <summary>What OnGUI drew in the last frame, in the order it was drawn.</summary>
        public static readonly List<Drawing> Drawn = new List<Drawing>();

        /// <summary>Set by Application.Quit: the host stops after the frame.</summary>
        public static bool QuitRequested { get; internal set; }

        public static void SetAxis(string axisName, float value) { s_Axes[axisName] = value; }

        /// <summary>The button reads as pressed down during the next frame only.</summary>
        public static void Press(string buttonName) { s_Pressed.Add(buttonName); }

        /// <summary>SceneManager.LoadScene(sceneName) runs this builder at the end of the frame.</summary>
        public static void RegisterScene(string sceneName, Action builder) { s_Scenes[sceneName] = builder; }

        /// <summary>Finds an object by name, inactive ones too; one active in the hierarchy first.</summary>
        public static GameObject Find(string name)
        {
            return s_Objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy) ?? s_Objects.FirstOrDefault(g => g.name == name);
        }

        /// <summary>One particle of system hits other: OnParticleCollision with these events.</summary>
        public static void Hit(ParticleSystem system, GameObject other, params ParticleCollisionEvent[] events)
        {
            system.m_Other = other;
            system.m_Events = events;
            system.gameObject.SendMessage("OnParticleCollision", other);
            system.m_Events = null;
        }

        /// <summary>Destroys every object and clears all state, as a fresh start of the engine.</summary>
        public static void Reset()
        {
            foreach (GameObject go in s_Objects)
            {
                go.m_Destroyed = true;
                go.m_Components.ForEach(c => c.m_Destroyed = true);
            }
            s_Objects.Clear();
            s_Destroy.Clear();
            s_Coroutines.Clear();
            s_Axes.Clear();
            s_Pressed.Clear();
            s_Down.Clear();
            s_Scenes.Clear();
            Drawn.Clear();
            s_Scene = null;
            s_Ticks = 0;
            s_FrameCount = 0;
            Time.deltaTime = 0;
            s_Selected = null;
            QuitRequested = false;
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
        }

        /// <summary>
        /// One frame of step seconds: due Starts, FixedUpdate and the Rigidbody step, Update,
        /// coroutines, OnGUI, then the destroys and the scene load asked for in the frame.
        /// </summary>
        public static void Frame(float step)
        {
            s_Ticks += (long)Math.Round(step * 1e6);
            s_FrameCount++;
            Time.deltaTime = step;
            s_Down = s_Pressed;
            s_Pressed = new HashSet<string>();

            for (List<Component> due = Due(false); due.Count > 0; due = Due(false))
            {
                foreach (MonoBehaviour b in due)
                {
                    if (Runs(b) && !b.m_Started)
                    {
                        b.m_Started = true;
                        IEnumerator routine = Call(b, "Start", null) as IEnumerator;
                        if (routine != null)
                        {
                            b.StartCoroutine(routine);
                        }
                    }
                }
            }

            // FixedUpdate is sent once per frame here, with the frame's own step, and a Rigidbody
            // only moves by its velocity, with no gravity or collisions; Unity runs FixedUpdate on
            // its fixed timestep, zero or more times a frame, and simulates physics.
            Each("FixedUpdate");
            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
            {
                body.transform.position += body.velocity * step;
            }

            Button selected = s_Selected as Button;
            if (s_Down.Contains("Submit") && selected && selected.enabled && selected.gameObject.activeInHierarchy)
            {
                selected.onClick.Invoke();
            }

            // LateUpdate is never sent in this stub's frame, unlike Unity, which calls it after
            // Update.
            Each("Update");
            foreach (Coroutine coroutine in s_Coroutines.ToArray())
            {
                object current = coroutine.m_Routine.Current;
                bool ready = current is WaitForSeconds ? s_Ticks >= coroutine.m_Until : !(current is Coroutine) || ((Coroutine)current).m_Done;
                if (!coroutine.m_Done && coroutine.m_Frame < s_FrameCount && ready)
                {
                    Step(coroutine);
                }
            }

            Drawn.Clear();
            s_Groups.Clear();
            Each("OnGUI");

            foreach (Object obj in s_Destroy.ToArray())
            {
                Kill(obj);
            }
            s_Destroy.Clear();

            if (s_Scene != null)
            {
                Action builder = s_Scenes[s_Scene];
                s_Scene = null;
                foreach (GameObject go in s_Objects.Where(g => g.transform.parent == null && !g.m_Keep).ToArray())
                {
                    Kill(go);
                }
                // Scripts wake only after the whole scene is built, so their fields are set first.
                int first = s_Objects.Count;
                s_Building = true;
                try
                {
                    builder();
                }
                finally
                {
                    s_Building = false;
                }
                foreach (Component c in s_Objects.GetRange(first, s_Objects.Count - first).SelectMany(g => g.m_Components).ToArray())
                {
                    if (!c.m_Awake)
                    {
                        Wake(c as MonoBehaviour);
                    }
                }
            }
        }

        static List<Component> Due(bool started)
        {
            return s_Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.m_Components)
                .Where(c => c is MonoBehaviour && ((MonoBehaviour)c).enabled && c.m_Started == started).ToList();
        }

        static bool Runs(MonoBehaviour b) { return b && b.enabled && b.gameObject.activeInHierarchy; }

        static void Each(string message)
        {
            foreach (MonoBehaviour b in Due(true))
            {
                if (Runs(b))
                {
                    Call(b, message, null);
                }
            }
        }

        /// <summary>Awake once, then OnEnable, for each script that this makes active.</summary>
        internal static void Activate(GameObject go)
        {
            if (go.activeInHierarchy)
            {
                foreach (Component c in go.m_Components.ToArray())
                {
                    Wake(c as MonoBehaviour);
                }
                foreach (Transform child in go.transform.m_Children.ToArray())
                {
                    Activate(child.gameObject);
                }
            }
        }

        internal static void Wake(MonoBehaviour b)
        {
            if (b && !s_Building && b.gameObject.activeInHierarchy)
            {
                if (!b.m_Awake)
                {
                    b.m_Awake = true;
                    Call(b, "Awake", null);
                }
                if (b && b.enabled)
                {
                    Call(b, "OnEnable", null);
                }
            }
        }

        internal static void Kill(Object obj)
        {
            if (!obj)
            {
                return;
            }
            GameObject go = obj as GameObject;
            if (go != null)
            {
                foreach (Transform child in go.transform.m_Children.ToArray())
                {
                    Kill(child.gameObject);
                }
                foreach (Component c in go.m_Components.ToArray())
                {
                    Kill(c);
                }
                go.transform.Attach(null);
                s_Objects.Remove(go);
            }
            else if (obj is Component)
            {
                // Only OnDestroy is sent here; Unity first sends OnDisable to an enabled script on
                // an active object.
                if (((Component)obj).m_Awake)
                {
                    Call((Component)obj, "OnDestroy", null);
                }
                ((Component)obj).gameObject.m_Components.Remove((Component)obj);
            }
            obj.m_Destroyed = true;
            StopCoroutines();
        }

        /// <summary>Coroutines end with their object's destruction or deactivation.</summary>
        internal static void StopCoroutines()
        {
            s_Coroutines.RemoveAll(c => !c.m_Owner || !c.m_Owner.gameObject.activeInHierarchy);
        }

        internal static void Step(Coroutine coroutine)
        {
            coroutine.m_Frame = s_FrameCount;
            if (coroutine.m_Routine.MoveNext())
            {
                WaitForSeconds wait = coroutine.m_Routine.Current as WaitForSeconds;
                coroutine.m_Until = wait == null ? 0 : s_Ticks + (long)Math.Round(wait.m_Seconds * 1e6);
            }
            else
            {
                coroutine.m_Done = true;
                s_Coroutines.Remove(coroutine);
            }
        }

        /// <summary>Calls the named method, whatever its visibility; nothing when there is none.</summary>
        internal static object Call(Component target, string name, object value)
        {
            Tuple<Type, string> key = Tuple.Create(target.GetType(), name);
            MethodInfo method;
            if (!s_Methods.TryGetValue(key, out method))
            {
                for (Type t = key.Item1; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(m => m.Name == name);
                }
                s_Methods[key] = method;
            }
            if (method == null)
            {
                return null;
            }
            object[] args = method.GetParameters().Length == 0 ? null : new[] { value };
            // An exception from a script escapes Frame and ends it there; Unity logs it and goes
            // on with the other scripts.
            return method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        /// <summary>The screen rect of a rect inside the current GUI group, clipped to it.</summary>
        internal static Rect Place(Rect rect)
        {
            if (s_Groups.Count == 0)
            {
                return rect;
            }
            Rect group = s_Groups[s_Groups.Count - 1];
            return new Rect(rect.x + group.x, rect.y + group.y, rect.width, rect.height).Clip(group);
        }

        internal static void Draw(Rect rect, string text, Texture texture, Color color)
        {
            Drawn.Add(new Drawing { rect = Place(rect), text = text, texture = texture, color = color });
        }
    }

    /// <summary>A text or a texture that OnGUI drew, with its screen rect after the groups.</summary>
    public sealed class Drawing
    {
        public Rect rect;
        public string text;
        public Texture texture;
        public Color color;

        public override string ToString()
        {
            return (texture ? "texture " + texture.name : "label \"" + text + "\" " + color) + " at " + rect;
        }
    }

    public static class Time
    {
        public static float time { get { return Host.s_Ticks / 1e6f; } }

        public static float deltaTime { get; internal set; }
    }

    public static class Input
    {
        /// <summary>
        /// An axis that was never set reads 0 here; Unity throws an ArgumentException for an axis
        /// not set up in the Input Manager.
        /// </summary>
        public static float GetAxis(string axisName)
        {
            float value;
            Host.s_Axes.TryGetValue(axisName, out value);
            return value;
        }

        /// <summary>
        /// An unknown button name just reads false here; Unity throws an ArgumentException for a
        /// button not set up in the Input Manager.
        /// </summary>
        public static bool GetButtonDown(string buttonName) { return Host.s_Down.Contains(buttonName); }
    }

    public static class Application
    {
        public static void Quit() { Host.QuitRequested = true; }

        /// <summary>There is no browser here: the address is printed.</summary>
        public static void OpenURL(string url) { Console.WriteLine("open " + url); }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>At the end of the frame, every root object not kept on load goes.</summary>
        public static void LoadScene(string sceneName) { Host.s_Scene = sceneName; }
    }
}
