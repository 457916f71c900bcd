// Stand-in for the Unity engine (UnityEngine, UnityEngine.Events, UnityEngine.UI, UnityEngine.EventSystems):
// not Unity, only the members the game calls, so that its scripts run on the console. ConsolePlayer.cs runs the frames.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool m_destroyed;

        public static implicit operator bool(Object obj) => obj != null && !obj.m_destroyed;

        /// <summary>
        /// Destruction is immediate here, unlike Unity, which delays it to the end of the frame;
        /// objects other than GameObject and Component are left untouched.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject go)
            {
                go.transform.SetParent(null);
                go.__Destroy();
            }
            else if (obj is Component c)
            {
                c.gameObject.m_components.Remove(c);
                c.m_destroyed = true;
            }
        }

        /// <summary>
        /// The copy keeps the original's name, where Unity appends (Clone), and its MonoBehaviours
        /// are not registered, so they get no Awake, Start or Update, unlike Unity.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            GameObject copy = original.__Clone();
            copy.transform.SetParent(parent);
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal static List<GameObject> s_roots = new List<GameObject>();
        internal List<Component> m_components = new List<Component>();
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform => (Transform)m_components[0];
        public GameObject gameObject => this;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Every new object gets a RectTransform here, where Unity gives a plain Transform.
        /// </summary>
        public GameObject(string name) : this(name, new RectTransform()) { }

        GameObject(string name, Transform transform)
        {
            this.name = name;
            transform.gameObject = this;
            m_components.Add(transform);
            s_roots.Add(this);
        }

        /// <summary>
        /// Only the flag changes; Unity would also call OnEnable or OnDisable.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T GetComponent<T>() => m_components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Awake runs even on an inactive object, unlike Unity, which waits until it is active;
        /// OnEnable is never called.
        /// </summary>
        public T AddComponent<T>() where T : Component
        {
            T component = Activator.CreateInstance<T>();
            component.gameObject = this;
            m_components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                MonoBehaviour.s_all.Add(behaviour);
                behaviour.__Call("Awake");
            }
            return component;
        }

        internal void __Destroy()
        {
            m_destroyed = true;
            s_roots.Remove(this);
            foreach (Component c in m_components)
                c.m_destroyed = true;
            foreach (Transform child in transform.m_children)
                child.gameObject.__Destroy();
        }

        internal GameObject __Clone()
        {
            GameObject copy = new GameObject(name, (Transform)transform.__Copy()) { tag = tag, activeSelf = activeSelf };
            foreach (Component c in m_components.Skip(1))
            {
                Component k = c.__Copy();
                k.gameObject = copy;
                copy.m_components.Add(k);
            }
            foreach (Transform child in transform.m_children)
                child.gameObject.__Clone().transform.SetParent(copy.transform);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        internal virtual Component __Copy() => (Component)MemberwiseClone();
    }

    public class Transform : Component
    {
        internal List<Transform> m_children = new List<Transform>();
        public Transform parent { get; private set; }
        public Vector3 position;
        public Vector3 localScale = Vector3.one;
        public int childCount => m_children.Count;

        public Transform GetChild(int index) => m_children[index];

        /// <summary>Slash path of child names; inactive children are found too.</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.m_children.FirstOrDefault(c => c.gameObject.name == part);
                if (t == null)
                    return null;
            }
            return t;
        }

        public void SetParent(Transform parent)
        {
            if (this.parent != null)
                this.parent.m_children.Remove(this);
            else
                GameObject.s_roots.Remove(gameObject);
            this.parent = parent;
            if (parent != null)
                parent.m_children.Add(this);
            else if (!gameObject.m_destroyed)
                GameObject.s_roots.Add(gameObject);
        }

        internal override Component __Copy()
        {
            Transform copy = (Transform)base.__Copy();
            copy.m_children = new List<Transform>();
            copy.parent = null;
            return copy;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);
    }

    public class MonoBehaviour : Component
    {
        internal static List<MonoBehaviour> s_all = new List<MonoBehaviour>();
        bool m_started;

        internal void __Call(string method)
        {
            for (Type t = GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
                if (m != null)
                {
                    m.Invoke(this, null);
                    return;
                }
            }
        }

        /// <summary>One frame: Start before the first Update, Update while active in the hierarchy.</summary>
        internal static void __RunFrame()
        {
            s_all.RemoveAll(b => b.m_destroyed);
            foreach (MonoBehaviour b in s_all.ToArray())
            {
                if (b.m_destroyed || !b.gameObject.activeInHierarchy)
                    continue;
                if (!b.m_started)
                {
                    b.m_started = true;
                    b.__Call("Start");
                }
                b.__Call("Update");
            }
        }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public static class Mathf
    {
        public static int Clamp(int value, int min, int max) => Math.Max(min, Math.Min(max, value));
    }

    public static class Random
    {
        static System.Random s_random = new System.Random();
        public static int Range(int min, int max) => s_random.Next(min, max);
        /// <summary>
        /// This range excludes max, while Unity's float Range includes it.
        /// </summary>
        public static float Range(float min, float max) => min + (float)s_random.NextDouble() * (max - min);
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime;
        public static float unscaledDeltaTime;
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 1080 by 1920 screen, whereas Unity reports the real size.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        /// <summary>
        /// Unity uses a per-user folder chosen by the platform.
        /// </summary>
        public static string persistentDataPath => Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH") ?? Path.GetFullPath("save");
    }

    public class Camera : Component
    {
        static List<Camera> s_cameras = new List<Camera>();
        public Camera() => s_cameras.Add(this);
        public static Camera main => s_cameras.LastOrDefault(c => c && c.gameObject.tag == "MainCamera");

        /// <summary>Orthographic: 100 screen pixels a world unit, the camera's position at the screen's centre.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 d = position - transform.position;
            return new Vector3(Screen.width / 2f + d.x * 100, Screen.height / 2f + d.y * 100, d.z);
        }
    }

    public static class RectTransformUtility
    {
        /// <summary>
        /// The screen point is copied unchanged and the call always succeeds; Unity projects the
        /// point through the camera onto the rectangle's plane and returns false when it misses.
        /// </summary>
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = new Vector3(screenPoint.x, screenPoint.y, rect.position.z);
            return true;
        }
    }

    public class Sprite : Object { }
    public class AudioClip : Object { }
    public class TextAsset : Object
    {
        public string text;
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool mute;
        /// <summary>
        /// Plays nothing, where Unity plays the clip.
        /// </summary>
        public void Play() { }
        public void PlayOneShot(AudioClip clip) { }
    }

    /// <summary>Reads the Resources folder beside the game's assembly; views are text files (see src/Resources/Panel).</summary>
    public static class Resources
    {
        static string s_root = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static T Load<T>(string path) where T : Object
        {
            // A missing folder makes Directory.GetFiles throw here, where Unity returns null.
            string folder = Path.Combine(s_root, Path.GetDirectoryName(path));
            string file = Directory.GetFiles(folder).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path));
            return file == null ? null : __Load<T>(file);
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            return Directory.GetFiles(Path.Combine(s_root, path)).OrderBy(f => f, StringComparer.Ordinal).Select(__Load<T>).ToArray();
        }

        static T __Load<T>(string file) where T : Object
        {
            string name = Path.GetFileNameWithoutExtension(file);
            if (typeof(T) == typeof(GameObject))
                return (T)(Object)__LoadView(name, File.ReadAllLines(file));
            if (typeof(T) == typeof(TextAsset))
                return (T)(Object)new TextAsset { name = name, text = File.ReadAllText(file) };
            T asset = Activator.CreateInstance<T>();
            asset.name = name;
            return asset;
        }

        /// <summary>One node a line: path under the root, then Text, Image, Button, InputField, off, WxH.</summary>
        static GameObject __LoadView(string name, string[] lines)
        {
            GameObject root = new GameObject(name);
            foreach (string line in lines)
            {
                string[] words = line.Split('#')[0].Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0)
                    continue;
                int slash = words[0].LastIndexOf('/');
                GameObject node = new GameObject(words[0].Substring(slash + 1));
                node.transform.SetParent(slash < 0 ? root.transform : root.transform.Find(words[0].Substring(0, slash)));
                foreach (string word in words.Skip(1))
                {
                    if (word == "Text") node.AddComponent<UI.Text>();
                    else if (word == "Image") node.AddComponent<UI.Image>();
                    else if (word == "Button") node.AddComponent<UI.Button>();
                    else if (word == "InputField") node.AddComponent<UI.InputField>();
                    else if (word == "off") node.SetActive(false);
                    else
                    {
                        string[] size = word.Split('x');
                        ((RectTransform)node.transform).sizeDelta = new Vector2(float.Parse(size[0]), float.Parse(size[1]));
                    }
                }
            }
            GameObject.s_roots.Remove(root);
            return root;
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        List<UnityAction> m_calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => m_calls.Add(call);
        public void Invoke()
        {
            foreach (UnityAction call in m_calls.ToArray())
                call();
        }
    }

    public class UnityEvent<T0>
    {
        List<UnityAction<T0>> m_calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => m_calls.Add(call);
        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in m_calls.ToArray())
                call(arg0);
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Text : Component
    {
        public string text = "";
        public Color color = new Color(1, 1, 1);
    }

    public class Image : Component
    {
        public Sprite overrideSprite;
        public Color color = new Color(1, 1, 1);
        public float fillAmount = 1;
        /// <summary>
        /// Leaves the size unchanged; Unity sizes the rectangle to the sprite.
        /// </summary>
        public void SetNativeSize() { }
    }

    public class Button : Component
    {
        public UnityEvent onClick = new UnityEvent();
        internal override Component __Copy() => new Button();
    }

    public class InputField : Component
    {
        public string text = "";
        public UnityEvent<string> onEndEdit = new UnityEvent<string>();
        internal override Component __Copy() => new InputField { text = text };
    }
}

namespace UnityEngine.EventSystems
{
    public class EventTrigger : MonoBehaviour { }
}
