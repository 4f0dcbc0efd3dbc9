// Stand-in for the Unity engine (namespace UnityEngine), which is not rebuilt here: only the members
// the scripts in src/ call, plus Engine.Frame, Input's keys, Collision2D and Application.levels, with
// which the example host runs frames, input, collisions and scene loads. There is no physics solver,
// renderer or sound output: collisions come from the host, and a sound is only recorded as playing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>
        /// Destroys at once here, taking the object's children and its place in the scene with it;
        /// Unity's Destroy waits until the end of the current frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) Destroy(child.gameObject);
                go.transform.parent = null;
                go.activeSelf = false;
                GameObject.scene.Remove(go);
            }
            else if (obj is Component component) component.gameObject.components.Remove(component);
        }

        public static void DestroyObject(Object obj) { Destroy(obj); }

        public static void DontDestroyOnLoad(Object obj) { ((obj as Component)?.gameObject ?? (GameObject)obj).kept = true; }

        /// <summary>The active objects of type T: GameObjects, or components on them.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return GameObject.scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components.Prepend<Object>(g)).OfType<T>().ToArray();
        }
    }

    public class GameObject : Object
    {
        internal static List<GameObject> scene = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        internal bool kept;
        public string tag = "Untagged";
        public Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            scene.Add(this);
        }

        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }

        /// <summary>Switching an object on calls OnEnable on the behaviours that this brings into play.</summary>
        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelf = value;
            if (!was && activeInHierarchy && !Application.building) Enable();
        }

        internal void Enable()
        {
            foreach (Behaviour b in components.OfType<Behaviour>().ToArray()) if (b.enabled) (b as MonoBehaviour)?.Call("OnEnable");
            foreach (Transform child in transform.children.ToArray()) if (child.gameObject.activeSelf) child.gameObject.Enable();
        }

        public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            if (activeInHierarchy && !Application.building) (component as MonoBehaviour)?.Call("OnEnable");
            return component;
        }

        /// <summary>Calls the method, public or not, on every script of this object; an IEnumerator runs as a coroutine.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (MonoBehaviour script in components.OfType<MonoBehaviour>().ToArray()) script.Call(methodName, value);
        }

        /// <summary>
        /// Matches the name only. Unity's GameObject.Find also takes a path such as Parent/Child,
        /// which here finds nothing unless an object bears that whole name.
        /// </summary>
        public static GameObject Find(string name) { return scene.FirstOrDefault(g => g.name == name && g.activeInHierarchy); }
        public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
        public static GameObject[] FindGameObjectsWithTag(string tag) { return scene.Where(g => g.tag == tag && g.activeInHierarchy).ToArray(); }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public Transform transform { get { return gameObject.transform; } }
        public Rigidbody2D rigidbody2D { get { return gameObject.rigidbody2D; } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
        public void SendMessage(string methodName, object value = null) { gameObject.SendMessage(methodName, value); }
    }

    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 position;
        public Quaternion rotation;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent
        {
            get { return parentTransform; }
            set { parentTransform?.children.Remove(this); parentTransform = value; value?.children.Add(this); }
        }

        /// <summary>A child by name, active or not.</summary>
        public Transform Find(string name) { return children.FirstOrDefault(c => c.name == name); }
        /// <summary>
        /// Find and FindChild here take a single name and search direct children only; Unity's
        /// Transform.Find also follows a path of names separated by slashes.
        /// </summary>
        public Transform FindChild(string name) { return Find(name); }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                bool was = isEnabled;
                isEnabled = value;
                if (!was && value && gameObject.activeInHierarchy && !Application.building) (this as MonoBehaviour)?.Call("OnEnable");
            }
        }

        public bool isActiveAndEnabled { get { return isEnabled && gameObject.activeInHierarchy && gameObject.components.Contains(this); } }
    }

    public class MonoBehaviour : Behaviour
    {
        class Routine { public IEnumerator steps; public double until; public int frame; }

        readonly List<Routine> routines = new List<Routine>();
        internal bool started;

        public void StartCoroutine(IEnumerator routine) { Step(new Routine { steps = routine }); }

        void Step(Routine routine)
        {
            routines.Remove(routine);
            try
            {
                if (!routine.steps.MoveNext()) return;
            }
            catch (Exception e) { Console.Error.WriteLine(e); return; }
            routine.until = Time.now + ((routine.steps.Current as WaitForSeconds)?.seconds ?? 0);
            routine.frame = Engine.frameCount;
            routines.Add(routine);
        }

        /// <summary>Resumes the coroutines whose wait is over: a frame later at least, and after their scaled seconds.</summary>
        internal void Resume()
        {
            foreach (Routine routine in routines.ToArray()) if (routine.frame < Engine.frameCount && Time.now >= routine.until) Step(routine);
        }

        /// <summary>Calls a method by name, public or not, as the engine does; what it throws is printed, and the game goes on.</summary>
        internal void Call(string methodName, object value = null)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null) return;
            object result;
            try
            {
                result = method.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e) { Console.Error.WriteLine(e.InnerException); return; }
            if (result is IEnumerator routine) StartCoroutine(routine);
        }
    }

    /// <summary>The frame loop, which the engine runs and the host drives: not a member of Unity's API.</summary>
    public static class Engine
    {
        public const float step = 1f / 64;
        internal static int frameCount;

        /// <summary>One frame: Start where it has not run, FixedUpdate, Update, then coroutines, then a pending scene load.</summary>
        public static void Frame()
        {
            Time.deltaTime = step * Time.timeScale;
            Time.now += Time.deltaTime;
            frameCount++;
            foreach (string message in new[] { "Start", "FixedUpdate", "Update" })
            {
                foreach (MonoBehaviour script in Object.FindObjectsOfType<MonoBehaviour>())
                {
                    // Start runs once, before the first FixedUpdate and Update.
                    if (!script.isActiveAndEnabled || (message == "Start") == script.started) continue;
                    if (message == "Start") script.started = true;
                    script.Call(message);
                }
            }
            foreach (MonoBehaviour script in Object.FindObjectsOfType<MonoBehaviour>()) if (script.isActiveAndEnabled) script.Resume();
            Input.keysDown.Clear();
            Application.EndFrame();
        }
    }

    public class Rigidbody2D : Component
    {
        public float mass = 1;
        public bool isKinematic;
        public float gravityScale = 1;
        public Vector3 velocity;
        public float angularVelocity;

        /// <summary>
        /// Velocity changes by force times deltaTime over mass, and nothing in this stub moves the
        /// transform by velocity; Unity integrates velocity into position in its physics step.
        /// </summary>
        public void AddForce(Vector3 force) { if (!isKinematic) velocity = velocity + force * (Time.deltaTime / mass); }

        /// <summary>A sleeping body is at rest.</summary>
        public void Sleep() { velocity = Vector3.zero; angularVelocity = 0; }
    }

    public class Collider2D : Behaviour { public bool isTrigger; }
    public class BoxCollider2D : Collider2D { }

    /// <summary>A contact, which the host makes from its input.</summary>
    public class Collision2D { public GameObject gameObject; }

    public class AudioClip : Object { }
    public class Sprite : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;
        public bool isPlaying;
        /// <summary>
        /// Play only sets isPlaying, which stays true until Stop; Unity plays the clip and clears
        /// isPlaying when it ends.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        /// <summary>
        /// Plays nothing here, unlike Unity, which plays the clip once.
        /// </summary>
        public void PlayOneShot(AudioClip clip) { }
    }

    public static class Resources
    {
        /// <summary>The file under Resources/ with that path and any extension: a Sprite for an image, an AudioClip for a sound.</summary>
        public static Object Load(string path)
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string file = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            if (file == null) return null;
            Object asset = file.EndsWith(".wav") ? new AudioClip() : new Sprite();
            asset.name = Path.GetFileNameWithoutExtension(file);
            return asset;
        }

        public static T Load<T>(string path) where T : Object { return Load(path) as T; }
    }

    public static class Application
    {
        /// <summary>The scenes the build holds, each with what builds it; the host fills it.</summary>
        public static Dictionary<string, Action> levels = new Dictionary<string, Action>();
        public static string loadedLevelName;
        internal static bool building;
        static string pending;

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadLevel(string name) { pending = name; }

        internal static void EndFrame()
        {
            string name = pending;
            pending = null;
            if (name == null) return;
            if (!levels.ContainsKey(name))
            {
                Console.WriteLine("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            foreach (GameObject go in GameObject.scene.ToArray()) if (!go.kept && go.transform.parent == null) Object.Destroy(go);
            int first = GameObject.scene.Count;
            building = true;
            levels[name]();
            building = false;
            loadedLevelName = name;
            foreach (GameObject go in GameObject.scene.Skip(first).ToArray()) if (go.activeSelf && go.transform.parent == null) go.Enable();
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Held in memory for this run only; Unity's PlayerPrefs are saved and come back the next
        /// time the game starts.
        /// </summary>
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        public static int GetInt(string key) { return ints.TryGetValue(key, out int value) ? value : 0; }
        public static void SetInt(string key, int value) { ints[key] = value; }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        /// <summary>The upper bound is excluded.</summary>
        public static int Range(int min, int max) { return random.Next(min, max); }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime;
        internal static double now;
    }

    /// <summary>
    /// Setting sleepTimeout does nothing here; in Unity, NeverSleep keeps the device screen from
    /// dimming.
    /// </summary>
    public static class Screen { public static int sleepTimeout; }
    public static class SleepTimeout { public const int NeverSleep = -1; }

    /// <summary>
    /// Only Escape is defined here; Unity's KeyCode holds every key.
    /// </summary>
    public enum KeyCode { Escape = 27 }

    public static class Input
    {
        public static Vector3 acceleration;
        /// <summary>The keys pressed down this frame; the host adds them, and the frame's end clears them.</summary>
        public static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
    }

    /// <summary>
    /// Writes nothing here, unlike Unity, which prints the message to its console and log.
    /// </summary>
    public static class Debug { public static void Log(object message) { } }

    public class WaitForSeconds
    {
        public float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 up { get { return new Vector3(0, 1, 0); } }
        public static Vector3 down { get { return new Vector3(0, -1, 0); } }
        public static Vector3 left { get { return new Vector3(-1, 0, 0); } }
        public static Vector3 right { get { return new Vector3(1, 0, 0); } }
        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
        public static Vector3 operator *(Vector3 v, float d) { return new Vector3(v.x * d, v.y * d, v.z * d); }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z); }
    }

    public struct Quaternion
    {
        public Vector3 eulerAngles;
        public static Quaternion Euler(float x, float y, float z) { return new Quaternion { eulerAngles = new Vector3(x, y, z) }; }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Text : Behaviour { public string text = ""; }
}
