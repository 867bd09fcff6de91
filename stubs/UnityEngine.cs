// Stand-in for the Unity engine, not Unity itself: only the members that the game's scripts and the
// console host call. EngineLoop plays Unity's player loop; where Unity would draw, sound or open
// something, one line goes to the console.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public void Set(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        /// <summary>
        /// Here any index other than 0 or 1 gives z, while Unity throws IndexOutOfRangeException
        /// outside 0 to 2.
        /// </summary>
        public float this[int i] => i == 0 ? x : i == 1 ? y : z;
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 right => new Vector3(1, 0, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
        public override string ToString() => "(" + x + ", " + y + ", " + z + ")";
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public static class Mathf
    {
        public static int FloorToInt(float f) => (int)Math.Floor(f);
    }

    public class Object
    {
        public virtual string name { get; set; }
        public override string ToString() => name;

        public static T[] FindObjectsOfType<T>() =>
            GameObject.all.Where(o => o.activeSelf).SelectMany(o => o.GetComponents<T>()).ToArray();
        public static T FindObjectOfType<T>() => FindObjectsOfType<T>().FirstOrDefault();
        public static void DontDestroyOnLoad(Object target) => ((target as Component)?.gameObject ?? (GameObject)target).kept = true;
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        readonly List<Component> components = new List<Component>();
        internal bool kept;

        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            all.Add(this);
        }

        public void SetActive(bool value) => activeSelf = value;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T AddComponent<T>() where T : Component, new()
        {
            // No Awake runs when a component is added here, unlike Unity, which calls Awake at
            // once. The loop only ever calls Start, Update and OnApplicationQuit.
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }
        public static GameObject Find(string name) => all.FirstOrDefault(o => o.activeSelf && o.name == name);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        /// <summary>
        /// This includes inactive objects, while Unity's parameterless GetComponentsInChildren
        /// skips them.
        /// </summary>
        public T[] GetComponentsInChildren<T>() =>
            GameObject.all.Where(o => IsBelow(o.transform)).SelectMany(o => o.GetComponents<T>()).ToArray();
        bool IsBelow(Transform t) => t != null && (t == transform || IsBelow(t.parent));
    }

    public class Transform : Component
    {
        public Vector3 position { get; set; }
        public Transform parent { get; set; }
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        List<IEnumerator> waiting = new List<IEnumerator>();

        public void StartCoroutine(IEnumerator routine)
        {
            // Yielded values are ignored here: each yield waits only for the next resume pass,
            // which follows all Updates of the running Frame. In Unity, yield null waits a frame
            // and WaitForSeconds waits its time.
            if (routine.MoveNext()) waiting.Add(routine);
        }

        internal void ResumeCoroutines()
        {
            IEnumerator[] now = waiting.ToArray();
            waiting.Clear();
            foreach (IEnumerator routine in now)
                if (routine.MoveNext()) waiting.Add(routine);
        }
    }

    /// <summary>The player loop: the host calls Frame once a frame and Quit at the end.</summary>
    public static class EngineLoop
    {
        public static void Frame()
        {
            List<MonoBehaviour> now = Object.FindObjectsOfType<MonoBehaviour>().ToList();
            // A Start returning IEnumerator is only invoked here, so its body never runs, unlike
            // Unity, which runs it as a coroutine.
            foreach (MonoBehaviour b in now.Where(b => !b.started && Alive(b))) { b.started = true; Call(b, "Start"); }
            foreach (MonoBehaviour b in now.Where(Alive)) Call(b, "Update");
            foreach (MonoBehaviour b in now.Where(Alive)) b.ResumeCoroutines();
            Input.keys.Clear();
        }

        public static void Quit()
        {
            foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour>()) Call(b, "OnApplicationQuit");
        }

        static bool Alive(MonoBehaviour b) => GameObject.all.Contains(b.gameObject) && b.gameObject.activeSelf;

        static void Call(MonoBehaviour b, string method) =>
            b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(b, null);
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction / (float)Math.Sqrt(direction.x * direction.x + direction.y * direction.y + direction.z * direction.z);
        }
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public Collider collider;
    }

    public class Collider : Component { }

    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);
    }

    public static class Physics
    {
        /// <summary>The nearest box met within maxDistance, with the outward normal of the face hit.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
        {
            hit = default;
            float nearest = maxDistance;
            foreach (BoxCollider box in Object.FindObjectsOfType<BoxCollider>())
            {
                float enter = 0, exit = nearest;
                int face = -1;
                for (int i = 0; i < 3 && enter <= exit; i++)
                {
                    float o = ray.origin[i], d = ray.direction[i];
                    float low = box.transform.position[i] - box.size[i] / 2, high = low + box.size[i];
                    if (d == 0) { if (o < low || o > high) exit = -1; continue; }
                    float near = ((d > 0 ? low : high) - o) / d, far = ((d > 0 ? high : low) - o) / d;
                    if (near > enter) { enter = near; face = i; }
                    exit = Math.Min(exit, far);
                }
                if (face < 0 || enter > exit) continue;
                nearest = enter;
                float side = ray.direction[face] > 0 ? -1 : 1;
                hit.point = ray.origin + ray.direction * enter;
                hit.normal = new Vector3(face == 0 ? side : 0, face == 1 ? side : 0, face == 2 ? side : 0);
                hit.collider = box;
            }
            return hit.collider != null;
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public static Camera main => Object.FindObjectOfType<Camera>();

        /// <summary>The camera looks along +z with no rotation; screen (0,0) is the bottom left.</summary>
        public Ray ScreenPointToRay(Vector3 pos)
        {
            float scale = (float)Math.Tan(fieldOfView * Math.PI / 360) / (Screen.height / 2f);
            return new Ray(transform.position, new Vector3((pos.x - Screen.width / 2f) * scale, (pos.y - Screen.height / 2f) * scale, 1));
        }
    }

    public enum KeyCode { O, P, PageUp, PageDown, Keypad2, Keypad4, Keypad6, Keypad8 }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static Vector3 mousePosition { get; set; }
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
        /// <summary>Host side: the key goes down in the coming frame.</summary>
        public static void PressKey(KeyCode key) => keys.Add(key);
    }

    /// <summary>Kept as key=value lines in PlayerPrefs.txt in the working folder.</summary>
    public static class PlayerPrefs
    {
        const string path = "PlayerPrefs.txt";
        static Dictionary<string, int> prefs;
        static Dictionary<string, int> Prefs => prefs ??= File.Exists(path)
            ? File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static bool HasKey(string key) => Prefs.ContainsKey(key);
        public static int GetInt(string key) => Prefs.TryGetValue(key, out int value) ? value : 0;
        public static void SetInt(string key, int value) => Prefs[key] = value;
        public static void DeleteKey(string key) => Prefs.Remove(key);
        public static void Save() => File.WriteAllLines(path, Prefs.Select(p => p.Key + "=" + p.Value));
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static string identifier { get; set; }
        public static string productName { get; set; }
        /// <summary>
        /// Always true here; in Unity it is true only inside the Editor.
        /// </summary>
        public static bool isEditor => true;
        public static void OpenURL(string url) => Console.WriteLine("URL opened: " + url);
        /// <summary>Writes an empty placeholder file: nothing is rendered.</summary>
        public static void CaptureScreenshot(string filename)
        {
            File.WriteAllBytes(filename, new byte[0]);
            Console.WriteLine("screenshot written: " + filename);
        }
    }

    public static class Screen
    {
        public static int width { get; set; }
        public static int height { get; set; }
    }

    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text) { this.text = text; }
    }

    public class AudioSource : Behaviour
    {
        public float pitch = 1;
        public bool isPlaying { get; private set; }
        public void Play()
        {
            // Here isPlaying stays true once set, whereas Unity clears it when the clip ends.
            isPlaying = true;
            Console.WriteLine("sound played: " + name + ", pitch " + pitch);
        }
    }

    public class Sprite : Object { }

    public class WaitForEndOfFrame { }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Set by the host: builds the named scene's objects, as the scene file would.</summary>
        public static Action<string> sceneBuilder;

        public static void LoadScene(string sceneName)
        {
            // The old objects are dropped at once here without OnDestroy, while Unity completes
            // LoadScene in the next frame and calls OnDestroy on the old scene's objects.
            GameObject.all.RemoveAll(o => !o.kept);
            sceneBuilder?.Invoke(sceneName);
        }
    }
}
