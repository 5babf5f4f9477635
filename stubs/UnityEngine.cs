// Stand-in for the Unity engine, not a rebuild: the members that the scripts call, and Engine, the
// frame loop that the example and the tests run in Unity's place. It prints one line for each
// change that a player would see or hear.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        /// <summary>
        /// A component's name here is its own field, null unless set, whereas in Unity it is its
        /// GameObject's name.
        /// </summary>
        public string name;

        /// <summary>
        /// Only a GameObject original works here: for a component the cast gives null and Clone
        /// throws. Unity instead clones the component's whole GameObject and returns the copy's
        /// component.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object { return (original as GameObject).Clone(null) as T; }

        /// <summary>
        /// A component passed here throws InvalidCastException, while Unity keeps the component's
        /// GameObject.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { ((GameObject)target).kept = true; }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// Unlike Unity, a change of active state here calls no OnEnable or OnDisable on the
        /// object's components.
        /// </summary>
        public void SetActive(bool value)
        {
            if (active != value) Console.WriteLine(name + (value ? " shown" : " hidden"));
            active = value;
        }

        public static GameObject Find(string name) { return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy); }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            Attach(component);
            return component;
        }

        public void SendMessage(string methodName, object value)
        {
            bool received = false;
            foreach (Component component in components.ToArray()) received |= Engine.Call(component, methodName, value);
            if (!received) Console.WriteLine("SendMessage " + methodName + " has no receiver on " + name);
        }

        void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            Engine.fresh.Add(component);
        }

        internal GameObject Clone(Transform parent)
        {
            GameObject copy = new GameObject(parent == null ? name + "(Clone)" : name) { tag = tag, active = active };
            copy.transform.parent = parent;
            // Components are copied field by field, so references into the original hierarchy
            // still point there, whereas Unity's Instantiate remaps them to the copy.
            foreach (Component component in components.Skip(1)) copy.Attach(component.Copy());
            foreach (Transform child in transform) child.gameObject.Clone(copy.transform);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

        internal Component Copy() { return (Component)MemberwiseClone(); }
    }

    public class Transform : Component, IEnumerable
    {
        readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 localPosition;
        public Quaternion localRotation;

        public Transform parent
        {
            get { return parentTransform; }
            // A new parent doesn't remove the transform from its old parent's children, unlike
            // Unity, which moves it.
            set { parentTransform = value; value?.children.Add(this); }
        }

        public IEnumerator GetEnumerator() { return children.GetEnumerator(); }
    }

    public class Collider : Component { }

    public class MonoBehaviour : Component
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { owner = this, routine = routine };
            Engine.coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine coroutine in Engine.coroutines) coroutine.done |= coroutine.owner == this;
        }

        public void Invoke(string methodName, float time) { Engine.invokes.Add((this, methodName, Engine.time + time)); }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal Func<bool> ready;
        internal bool done;

        // Runs the routine up to its next yield and works out when it goes on.
        internal void Step()
        {
            if (done = done || !routine.MoveNext()) return;
            int frame = Engine.frame;
            if (routine.Current is WaitForSeconds wait)
            {
                double due = Engine.time + wait.seconds;
                ready = () => Engine.time >= due;
            }
            else if (routine.Current is Coroutine inner) ready = () => inner.done;
            else ready = () => Engine.frame > frame;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Time
    {
        internal static float scale = 1;

        public static float timeScale
        {
            get { return scale; }
            set { if (scale != value) Console.WriteLine("time scale " + value); scale = value; }
        }

        public static float realtimeSinceStartup { get { return (float)Engine.realtime; } }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    // Kept in memory for the run.
    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, object> saved = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0) { return saved.TryGetValue(key, out object value) ? (int)value : defaultValue; }

        public static void SetInt(string key, int value) { saved[key] = value; }

        public static string GetString(string key, string defaultValue) { return saved.TryGetValue(key, out object value) ? (string)value : defaultValue; }

        public static void SetString(string key, string value) { saved[key] = value; }

        public static bool HasKey(string key) { return saved.ContainsKey(key); }

        public static void DeleteKey(string key) { saved.Remove(key); }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static int Range(int min, int max) { return random.Next(min, max); }
    }

    public static class Mathf
    {
        public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        float level = 1;
        double end;

        public float volume
        {
            get { return level; }
            set { if (level != value) Console.WriteLine(gameObject.name + " volume " + value); level = value; }
        }

        public bool isPlaying { get { return Engine.realtime < end; } }

        public void Play()
        {
            end = Engine.realtime + clip.length;
            Console.WriteLine(gameObject.name + " plays " + clip.name);
        }
    }

    public class Sprite : Object { }

    public struct Rect
    {
        public Rect(float x, float y, float width, float height) { }
    }

    public static class GUI
    {
        public static bool Button(Rect position, string text) { return Engine.pressed == text; }
    }

    public struct Vector3 { }

    public struct Quaternion { }

    /// <summary>
    /// The host's side: Unity's frame loop. Components added get Awake and OnEnable at the next
    /// frame, once the host has set their fields as the inspector would, then Start; each frame
    /// advances time, steps coroutines and due Invokes and calls OnGUI.
    /// </summary>
    public static class Engine
    {
        const double FrameTime = 1.0 / 64;
        public static Action<string> BuildScene;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> fresh = new List<Component>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(MonoBehaviour owner, string method, double due)> invokes = new List<(MonoBehaviour, string, double)>();
        internal static int frame;
        internal static double time, realtime;
        internal static string pressed;

        public static void Run(double seconds)
        {
            do Frame(); while ((seconds -= FrameTime) > 1e-9);
        }

        // Presses the OnGUI button with that label in the next frame.
        public static void Press(string label)
        {
            pressed = label;
            Frame();
        }

        static void Frame()
        {
            frame++;
            time += FrameTime * Time.scale;
            realtime += FrameTime;
            Component[] started = fresh.ToArray();
            fresh.Clear();
            foreach (Component component in started) { Call(component, "Awake"); Call(component, "OnEnable"); }
            foreach (Component component in started) Call(component, "Start");
            foreach (Coroutine coroutine in coroutines.ToArray()) if (!coroutine.done && coroutine.ready()) coroutine.Step();
            coroutines.RemoveAll(coroutine => coroutine.done);
            foreach (var invoke in invokes.Where(invoke => invoke.due <= time).ToArray())
            {
                invokes.Remove(invoke);
                Call(invoke.owner, invoke.method);
            }
            foreach (GameObject o in objects.Where(o => o.activeInHierarchy).ToArray())
            {
                foreach (Component component in o.components.ToArray()) Call(component, "OnGUI");
            }
            pressed = null;
        }

        internal static bool Call(Component component, string method, params object[] args)
        {
            MethodInfo m = component.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            m?.Invoke(component, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : args, null);
            return m != null;
        }

        // Ends the objects, their coroutines and Invokes; each enabled component gets OnDisable.
        internal static void End(Func<GameObject, bool> which)
        {
            foreach (GameObject o in objects.Where(which).ToArray())
            {
                objects.Remove(o);
                foreach (Component component in o.components)
                {
                    if (!fresh.Remove(component)) Call(component, "OnDisable");
                    coroutines.RemoveAll(coroutine => coroutine.owner == component);
                    invokes.RemoveAll(invoke => invoke.owner == component);
                }
            }
        }

        // Everything back to a fresh start, for a test.
        public static void Reset()
        {
            End(o => true);
            PlayerPrefs.saved.Clear();
            Time.scale = 1;
            frame = 0;
            time = realtime = 0;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        string shown = "";

        public string text
        {
            get { return shown; }
            set { if (shown != value) Console.WriteLine(gameObject.name + " text: " + value); shown = value; }
        }
    }

    public class Image : Component
    {
        Sprite shown;

        public Sprite sprite
        {
            get { return shown; }
            // Setting null throws here, as value.name is read, while Unity accepts null.
            set { if (shown != value) Console.WriteLine(gameObject.name + " image: " + value.name); shown = value; }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Ends the scene's objects but those kept by DontDestroyOnLoad, then has the host build the new one.
        public static void LoadScene(string sceneName)
        {
            // Unity swaps scenes at the end of the frame and also calls OnDestroy; here old
            // objects end at once with OnDisable only.
            Engine.End(o => !o.kept);
            Console.WriteLine("scene " + sceneName + " loaded");
            Engine.BuildScene?.Invoke(sceneName);
        }
    }
}
