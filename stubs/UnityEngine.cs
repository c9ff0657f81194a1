// Stand-in for the Unity engine (UnityEngine, .UI, .SceneManagement, .EventSystems): only the
// members src/ calls, and Engine, the player loop that a host drives in Unity's place.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class SerializeField : Attribute { }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public float this[int index]
        {
            get { return index == 0 ? x : index == 1 ? y : z; }
            set { if (index == 0) x = value; else if (index == 1) y = value; else z = value; }
        }
        public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z); }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public struct Rect
    {
        public float width, height;
    }

    public class Sprite
    {
        public string name;
    }

    public class Component
    {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }
        public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
    }

    public class Transform : Component
    {
        public Vector3 localPosition, localEulerAngles, localScale = new Vector3(1, 1, 1);
        internal Transform parent;
        internal readonly List<Transform> children = new List<Transform>();
        public Transform GetChild(int index) { return children[index]; }
    }

    public class RectTransform : Component
    {
        public Rect rect;
    }

    public class GameObject
    {
        public string name, tag;
        public Transform transform;
        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        // A host convenience: the object is made in the loaded scene, under parent if one is given.
        public GameObject(string name, Transform parent = null)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            transform.parent = parent;
            if (parent != null) parent.children.Add(transform);
            Engine.objects.Add(this);
        }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        /// <summary>
        /// SetActive only changes the flag here. Unity also sends OnEnable or OnDisable and runs
        /// Awake at once on a first activation, while this stub leaves Awake to the next
        /// Engine.Frame.
        /// </summary>
        public void SetActive(bool value) { active = value; }
        public T AddComponent<T>() where T : Component, new() { T c = new T { gameObject = this }; components.Add(c); return c; }
        public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }
        // Unity sets no order; this one gives the newest object first.
        public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.objects.Where(o => o.tag == tag && o.activeInHierarchy).Reverse().ToArray(); }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine { routine = routine };
            coroutines.Add(c);
            c.Step();
            return c;
        }
        internal void Call(string message)
        {
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
        }
    }

    public class Coroutine
    {
        internal IEnumerator routine;
        internal float until;
        internal int after;
        internal bool done;

        // Runs to the next yield; WaitForSeconds waits in scaled time, anything else one frame.
        internal void Step()
        {
            done = !routine.MoveNext();
            WaitForSeconds wait = done ? null : routine.Current as WaitForSeconds;
            until = Time.time + (wait == null ? 0 : wait.seconds);
            after = Engine.frame;
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>
    /// The player loop: the host registers a builder for each scene build index, loads one and
    /// runs frames, and delivers taps between them.
    /// </summary>
    public static class Engine
    {
        public static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        public static int scene = -1;
        internal static int frame, next = -1;
        internal static readonly List<GameObject> objects = new List<GameObject>();

        public static void Load(int index)
        {
            scene = index;
            next = -1;
            foreach (MonoBehaviour b in objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList()) if (b.awoken) b.Call("OnDestroy");
            objects.Clear();
            Action build;
            if (scenes.TryGetValue(index, out build)) build();
        }

        public static void Frame(float seconds)
        {
            frame++;
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (MonoBehaviour b in Behaviours()) if (!b.awoken) { b.awoken = true; b.Call("Awake"); }
            foreach (MonoBehaviour b in Behaviours()) if (!b.started) { b.started = true; b.Call("Start"); }
            foreach (MonoBehaviour b in Behaviours()) if (b.started) b.Call("Update");
            foreach (MonoBehaviour b in Behaviours())
                foreach (Coroutine c in b.coroutines.ToArray())
                    if (!c.done && frame > c.after && Time.time >= c.until) c.Step();
            GUILayout.drawn.Clear();
            foreach (MonoBehaviour b in Behaviours()) b.Call("OnGUI");
            GUILayout.click = null;
            if (next >= 0) Load(next);
        }

        static List<MonoBehaviour> Behaviours()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
        }

        // A tap acts only on an active, interactable button.
        public static void Tap(UI.Button button)
        {
            if (!button.gameObject.activeInHierarchy || !button.interactable) return;
            EventSystems.EventSystem.current.currentSelectedGameObject = button.gameObject;
            button.onClick.Invoke();
        }
    }

    public static class Time
    {
        public static float deltaTime, time, timeScale = 1;
    }

    public class AudioSource : Component
    {
        public bool isPlaying;
        /// <summary>
        /// Play only sets isPlaying and makes no sound, whereas Unity plays the assigned clip.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        public static int GetInt(string key) { int value; return ints.TryGetValue(key, out value) ? value : 0; }
        public static void SetInt(string key, int value) { ints[key] = value; }
        public static void DeleteAll() { ints.Clear(); }
    }

    public static class Resources
    {
        // One sprite per file in Resources/<path> beside the program, named after the file.
        public static T[] LoadAll<T>(string path) where T : Sprite, new()
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            if (!Directory.Exists(dir)) return new T[0];
            return Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal).Select(f => new T { name = Path.GetFileNameWithoutExtension(f) }).ToArray();
        }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) { return random.Next(min, max); }
    }

    public static class Debug
    {
        /// <summary>
        /// Messages go to standard error rather than to Unity's console and log file.
        /// </summary>
        public static void Log(object message) { Console.Error.WriteLine(message); }
    }

    public static class Application
    {
        public static string openedURL;
        /// <summary>
        /// OpenURL only records the address in openedURL, whereas Unity hands it to the operating
        /// system to open.
        /// </summary>
        public static void OpenURL(string url) { openedURL = url; }
    }

    // Collects what OnGUI draws as text; Button is true in the pass in which the host clicks it.
    public static class GUILayout
    {
        public static readonly List<string> drawn = new List<string>();
        public static string click;
        public static void Label(string text) { drawn.Add(text); }
        public static bool Button(string text) { drawn.Add("[" + text + "]"); return text == click; }
        public static void BeginHorizontal() { }
        public static void EndHorizontal() { }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Image : Component
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
    }

    public class GridLayoutGroup : Component
    {
        public Vector2 cellSize;
    }

    public class Button : Component
    {
        /// <summary>
        /// image is a separate Image, not a component on the button's object, so
        /// GetComponent&lt;Image&gt;() does not find it. In Unity, this property returns the
        /// button's target graphic as an Image.
        /// </summary>
        public Image image = new Image();
        public bool interactable = true;
        public readonly ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            Action listeners;
            public void AddListener(Action call) { listeners += call; }
            public void Invoke() { if (listeners != null) listeners(); }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Takes effect at the end of the frame.
        public static void LoadScene(int sceneBuildIndex) { Engine.next = sceneBuildIndex; }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        public static EventSystem current = new EventSystem();
        public GameObject currentSelectedGameObject;
    }
}
