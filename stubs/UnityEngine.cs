// Stand-in for the Unity engine, a host program that is not had here: only the members that the
// scripts in src/ and their host (example/, tests/) call, with Unity's order of calls kept plainly.
// Engine.Frame runs one frame; nothing is rendered, and scenes are built in code by the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // False once destroyed, as in Unity.
        public static implicit operator bool(Object obj) => obj != null && !obj.destroyed;

        /// <summary>
        /// Only a GameObject's name and tag are copied here, and none of its components, while
        /// Unity clones the whole object with all its components.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var source = original as GameObject;
            var copy = new GameObject(source.name + "(Clone)") { tag = source.tag };
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy as T;
        }

        /// <summary>
        /// The argument is cast to GameObject, so only whole objects can be destroyed here, whereas
        /// Unity can also destroy a single component.
        /// </summary>
        public static void Destroy(Object obj, float t = 0) => Engine.Destroy((GameObject)obj, t);
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.Objects.Add(this);
        }

        public void SetActive(bool value) => activeSelf = value;

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        // Calls methodName on each behaviour of this object that has it, as physics does for
        // OnCollisionEnter and OnTriggerEnter.
        public void SendMessage(string methodName, object value)
        {
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToList())
                behaviour.Call(methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation;
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

        internal void Call(string method, params object[] args) =>
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
    }

    public class AudioSource : Component
    {
        // Plays from the start, as with Unity's Play On Awake.
        public bool isPlaying { get; private set; } = true;

        public void Stop() => isPlaying = false;
    }

    public class Collider : Component
    {
    }

    public class Collision
    {
        public GameObject gameObject;
    }

    public struct Quaternion
    {
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            float dx = target.x - current.x, dy = target.y - current.y, dz = target.z - current.z;
            var distance = (float)Math.Sqrt(dx * dx + dy * dy + dz * dz);
            if (distance <= maxDistanceDelta || distance == 0)
                return target;
            var step = maxDistanceDelta / distance;
            return new Vector3(current.x + dx * step, current.y + dy * step, current.z + dz * step);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1;
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in memory for this process, while Unity's PlayerPrefs are written to
        /// disk and survive a restart.
        /// </summary>
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key) => ints.TryGetValue(key, out var value) ? value : 0;
        public static void SetInt(string key, int value) => ints[key] = value;
        public static void DeleteAll() => ints.Clear();
    }

    public enum KeyCode
    {
        Escape
    }

    public static class Input
    {
        // The keys the host holds down.
        public static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key) => held.Contains(key);
    }

    public static class Application
    {
        internal static string requested;
        public static string loadedLevelName { get; internal set; }

        public static void LoadLevel(string name) => requested = name;
        /// <summary>
        /// Unity's version returns an AsyncOperation and loads over later frames; this stub returns
        /// nothing and switches scene at the end of the current frame, as LoadLevel does.
        /// </summary>
        public static void LoadLevelAsync(string name) => requested = name;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    // The host's side of the engine: the current scene's objects and the frame loop.
    public static class Engine
    {
        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public double due;
        }

        public static readonly List<GameObject> Objects = new List<GameObject>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<GameObject, double> doomed = new Dictionary<GameObject, double>();
        static double now;

        static bool Live(Component component) => component && component.gameObject.activeSelf;

        // Runs up to the next yield; false when the coroutine has ended.
        static bool Step(Routine routine)
        {
            if (!routine.body.MoveNext())
                return false;
            routine.due = now + ((routine.body.Current as WaitForSeconds)?.seconds ?? 0);
            return true;
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var routine = new Routine { owner = owner, body = body };
            if (Step(routine))
                routines.Add(routine);
        }

        internal static void Destroy(GameObject obj, float t) => doomed[obj] = now + t;

        static void Remove(GameObject obj)
        {
            obj.destroyed = true;
            obj.components.ForEach(component => component.destroyed = true);
            Objects.Remove(obj);
        }

        // One frame of the given seconds, scaled by Time.timeScale.
        public static void Frame(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            now += Time.deltaTime;
            var behaviours = Objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            // Awake waits for the next Engine.Frame here, while Unity calls it as soon as
            // AddComponent puts the script on an active object.
            foreach (var behaviour in behaviours.Where(b => !b.awoken))
            {
                behaviour.awoken = true;
                behaviour.Call("Awake");
            }
            foreach (var behaviour in behaviours.Where(b => !b.started))
            {
                behaviour.started = true;
                behaviour.Call("Start");
            }
            foreach (var behaviour in behaviours.Where(Live))
                behaviour.Call("Update");
            // As Unity stops the coroutines of an inactive or destroyed object.
            foreach (var routine in routines.ToList())
                if (!Live(routine.owner) || (routine.due <= now && !Step(routine)))
                    routines.Remove(routine);
            foreach (var obj in doomed.Where(d => d.Value <= now).Select(d => d.Key).ToList())
            {
                doomed.Remove(obj);
                Remove(obj);
            }
            if (Application.requested != null)
            {
                Objects.ToList().ForEach(Remove);
                routines.Clear();
                doomed.Clear();
                Application.loadedLevelName = Application.requested;
                Application.requested = null;
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Button : Component
    {
        public bool interactable;
    }
}
