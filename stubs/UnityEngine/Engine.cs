// Stand-in for the Unity engine's scene objects and player loop, which do not run here: only the
// members the scripts call, and a frame loop that the host (example/, tests/) drives.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Component
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
    }

    public class RectTransform : Transform
    {
        public Rect rect;
    }

    public class GameObject
    {
        readonly List<Component> components = new List<Component>();
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf;
        public Transform transform => GetComponent<Transform>();

        public GameObject()
        {
            AddComponent<Transform>();
        }

        public void SetActive(bool value) => activeSelf = value;

        // As in Unity, Awake runs as soon as a behaviour is added.
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            if (component is MonoBehaviour behaviour)
                Engine.add(behaviour);
            return component;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        public void StartCoroutine(string methodName) =>
            start(new Coroutine(methodName, (IEnumerator)GetType().GetMethod(methodName, Engine.flags).Invoke(this, null)));

        public void StartCoroutine(IEnumerator routine) => start(new Coroutine(null, routine));

        public void StopCoroutine(string methodName) => coroutines.RemoveAll(c => c.name == methodName);

        // The body runs up to its first yield at once.
        void start(Coroutine coroutine)
        {
            coroutines.Add(coroutine);
            if (!coroutine.step())
                coroutines.Remove(coroutine);
        }

        internal void resumeCoroutines()
        {
            foreach (var coroutine in coroutines.ToArray())
                if (coroutines.Contains(coroutine) && coroutine.ready && !coroutine.step())
                    coroutines.Remove(coroutine);
        }
    }

    public class Coroutine
    {
        internal readonly string name;
        readonly IEnumerator body;
        int frame;
        double until;

        internal Coroutine(string name, IEnumerator body)
        {
            this.name = name;
            this.body = body;
        }

        // WaitForSeconds waits until its time has passed; anything else waits for the next frame.
        internal bool ready => Engine.frameCount > frame && Engine.clock >= until;

        internal bool step()
        {
            if (!body.MoveNext())
                return false;
            frame = Engine.frameCount;
            until = body.Current is WaitForSeconds wait ? Engine.clock + wait.seconds : 0;
            return true;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitForEndOfFrame
    {
    }

    /// <summary>
    /// The host's side of the player loop: it loads a scene by adding behaviours, then runs frames
    /// and quits.
    /// </summary>
    public static class Engine
    {
        internal const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DoNotWrapExceptions;
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static int frameCount;
        internal static double clock;

        internal static void add(MonoBehaviour behaviour)
        {
            behaviours.Add(behaviour);
            call(behaviour, "Awake");
        }

        /// <summary>Drops the loaded scene's behaviours, as loading another scene does.</summary>
        public static void clear() => behaviours.Clear();

        /// <summary>Start for new behaviours, Update for all, then the coroutines that are due.</summary>
        public static void frame(float deltaTime)
        {
            frameCount++;
            Time.deltaTime = deltaTime;
            clock += deltaTime;
            Input.nextFrame();
            foreach (var behaviour in behaviours.Where(b => !b.started).ToArray())
            {
                behaviour.started = true;
                call(behaviour, "Start");
            }
            foreach (var behaviour in behaviours.ToArray())
                call(behaviour, "Update");
            foreach (var behaviour in behaviours.ToArray())
                behaviour.resumeCoroutines();
        }

        public static void quit()
        {
            foreach (var behaviour in behaviours.ToArray())
            {
                call(behaviour, "OnApplicationPause", true);
                call(behaviour, "OnApplicationQuit");
            }
        }

        static void call(MonoBehaviour behaviour, string method, params object[] args) =>
            behaviour.GetType().GetMethod(method, flags)?.Invoke(behaviour, args);
    }
}
