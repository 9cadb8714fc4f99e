// Stand-in for the Unity engine (UnityEngine): a plain player loop and scene with only the members
// that the scripts and the example host call. It is not Unity and draws nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Base of everything in the scene.
    /// </summary>
    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>
        /// Removes a GameObject (with its children) from the scene, or a component from its object,
        /// at once rather than at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject gameObject)
            {
                gameObject.transform.SetParent(null);
                foreach (var each in gameObject.SelfAndDescendants())
                {
                    Engine.objects.Remove(each);
                    Engine.coroutines.RemoveAll(c => c.owner.gameObject == each);
                }
            }
            else if (obj is Component component)
            {
                component.gameObject.components.Remove(component);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        /// <summary>
        /// This object's and its active descendants' components of type T.
        /// </summary>
        public T[] GetComponentsInChildren<T>() =>
            gameObject.SelfAndDescendants().Where(o => o == gameObject || o.activeInHierarchy)
                .SelectMany(o => o.components.OfType<T>()).ToArray();
    }

    public class Transform : Component
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent => parentTransform;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        /// <summary>
        /// The direct child of that name, active or not.
        /// </summary>
        public Transform Find(string childName) => children.FirstOrDefault(c => c.name == childName);

        public void SetParent(Transform newParent)
        {
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
        }
    }

    /// <summary>
    /// Every object of this UI-only scene carries a RectTransform as its transform.
    /// </summary>
    public class RectTransform : Transform { }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name)
        {
            this.name = name;
            transform = new RectTransform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        internal IEnumerable<GameObject> SelfAndDescendants() =>
            new[] { this }.Concat(transform.children.SelectMany(c => c.gameObject.SelfAndDescendants()));

        /// <summary>
        /// Activating runs Awake (the first time) and OnEnable of the scripts that become active;
        /// deactivating runs their OnDisable and stops their coroutines.
        /// </summary>
        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            activeSelf = value;
            foreach (var behaviour in SelfAndDescendants().SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList())
            {
                if (value && behaviour.gameObject.activeInHierarchy)
                {
                    if (!behaviour.awake) Engine.Awaken(behaviour);
                    else if (!behaviour.enabledNow) { behaviour.enabledNow = true; behaviour.Call("OnEnable"); }
                }
                else if (!value && behaviour.enabledNow)
                {
                    behaviour.enabledNow = false;
                    behaviour.Call("OnDisable");
                    Engine.coroutines.RemoveAll(c => c.owner == behaviour);
                }
            }
        }

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        public static GameObject FindWithTag(string tag) => Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
        public static GameObject FindGameObjectWithTag(string tag) => FindWithTag(tag);
    }

    public class MonoBehaviour : Component
    {
        internal bool awake, started, enabledNow;

        /// <summary>
        /// Runs a lifecycle method found by name, private ones too; an exception is logged.
        /// </summary>
        internal void Call(string method)
        {
            MethodInfo info = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            if (info != null) Engine.Guard(() => info.Invoke(this, null));
        }

        /// <summary>
        /// Runs the routine at once up to its first yield.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { routine = routine, owner = this };
            Engine.coroutines.Add(coroutine);
            Engine.Step(coroutine);
            return coroutine;
        }

        public void StopCoroutine(Coroutine coroutine) => Engine.coroutines.Remove(coroutine);

        public static void print(object message) => Debug.Log(message);
    }

    public sealed class Coroutine
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal int resumeFrame;
        internal float resumeTime;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>
    /// The host's side of the stand-in: a fresh scene, one frame of the player loop, a key press.
    /// </summary>
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>();
        internal static int frameCount;

        /// <summary>
        /// The scene's objects without a parent, in the order they were made.
        /// </summary>
        public static IEnumerable<GameObject> RootObjects => objects.Where(o => o.transform.parent == null).ToList();

        /// <summary>
        /// Starts an empty scene at time 0.
        /// </summary>
        public static void NewScene()
        {
            objects = new List<GameObject>();
            coroutines = new List<Coroutine>();
            pendingKeys = new HashSet<KeyCode>();
            Input.keysDown = new HashSet<KeyCode>();
            frameCount = 0;
            Time.time = 0f;
        }

        /// <summary>
        /// The key is down during the next frame.
        /// </summary>
        public static void PressKey(KeyCode key) => pendingKeys.Add(key);

        /// <summary>
        /// One frame: Awake and OnEnable of scripts not yet awake, Start before a script's first
        /// Update, Update, then the coroutines that are due. Each frame lasts 1/60 s.
        /// </summary>
        public static void RunFrame()
        {
            if (frameCount > 0) Time.time += Time.deltaTime;
            frameCount++;
            Input.keysDown = pendingKeys;
            pendingKeys = new HashSet<KeyCode>();

            foreach (var behaviour in ActiveBehaviours().Where(b => !b.awake)) Awaken(behaviour);
            foreach (var behaviour in ActiveBehaviours().Where(b => !b.started))
            {
                behaviour.started = true;
                behaviour.Call("Start");
            }
            foreach (var behaviour in ActiveBehaviours().Where(b => b.started)) behaviour.Call("Update");
            foreach (var coroutine in coroutines.ToList())
            {
                if (coroutines.Contains(coroutine) && frameCount >= coroutine.resumeFrame && Time.time >= coroutine.resumeTime)
                    Step(coroutine);
            }
        }

        /// <summary>
        /// Runs an action as Unity runs a script or a click: an exception is logged and play goes on.
        /// </summary>
        public static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e)
            {
                Debug.LogError(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e);
            }
        }

        internal static void Awaken(MonoBehaviour behaviour)
        {
            behaviour.awake = true;
            behaviour.Call("Awake");
            behaviour.enabledNow = true;
            behaviour.Call("OnEnable");
        }

        internal static void Step(Coroutine coroutine)
        {
            bool more = false;
            Guard(() => more = coroutine.routine.MoveNext());
            if (!more)
            {
                coroutines.Remove(coroutine);
                return;
            }
            coroutine.resumeFrame = frameCount + 1;
            coroutine.resumeTime = coroutine.routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0f;
        }

        // Each call takes a fresh list, so a script that was hidden or woken a moment ago is seen as it is now.
        private static IEnumerable<MonoBehaviour> ActiveBehaviours() =>
            objects.ToList().SelectMany(o => o.components.OfType<MonoBehaviour>().ToList())
                .Where(b => b.gameObject.activeInHierarchy && objects.Contains(b.gameObject));
    }

    public static class Time
    {
        public static float deltaTime => 1f / 60f;
        public static float time { get; internal set; }
    }

    public enum KeyCode { Return, KeypadEnter }

    public static class Input
    {
        internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1f, 1f, 1f, 1f);
    }

    public static class ColorUtility
    {
        /// <summary>
        /// Reads "#RGB", "#RRGGBB" or "#RRGGBBAA"; anything else gives false and clear black.
        /// </summary>
        public static bool TryParseHtmlString(string htmlString, out Color color)
        {
            color = new Color(0f, 0f, 0f, 0f);
            if (htmlString == null || !htmlString.StartsWith("#")) return false;
            string hex = htmlString.Substring(1);
            if (hex.Length == 3) hex = string.Concat(hex.Select(c => new string(c, 2)));
            if (hex.Length == 6) hex += "ff";
            if (hex.Length != 8 || !uint.TryParse(hex, System.Globalization.NumberStyles.HexNumber, null, out uint value)) return false;
            color = new Color((value >> 24) / 255f, ((value >> 16) & 0xff) / 255f, ((value >> 8) & 0xff) / 255f, (value & 0xff) / 255f);
            return true;
        }

        public static string ToHtmlStringRGBA(Color color) =>
            string.Concat(new[] { color.r, color.g, color.b, color.a }.Select(v => ((int)Math.Round(Mathf.Clamp(v, 0f, 1f) * 255)).ToString("X2")));
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) => Math.Min(Math.Max(value, min), max);
    }

    /// <summary>
    /// A blank placeholder image.
    /// </summary>
    public class Texture2D : Object { }

    /// <summary>
    /// A blank placeholder sprite.
    /// </summary>
    public class Sprite : Object { }

    public enum CursorMode { Auto }

    public static class Cursor
    {
        /// <summary>
        /// The texture last set; nothing is drawn.
        /// </summary>
        public static Texture2D texture { get; private set; }

        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) => Cursor.texture = texture;
    }
}
