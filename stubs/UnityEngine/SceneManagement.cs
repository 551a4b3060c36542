// Stands in for the Unity engine: the list of scenes, the loaded scene's objects and the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The scenes that Application.LoadLevel loads, by index and name; build makes the scene's objects.</summary>
        public static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        public static readonly List<GameObject> objects = new List<GameObject>();

        internal static int loaded = -1, pending = -1;
        internal static readonly List<Object> destroying = new List<Object>();
        internal static readonly List<(MonoBehaviour owner, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
        static readonly List<Routine> routines = new List<Routine>();
        internal const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public string name;
            public int frame;
            public float wake;
        }

        /// <summary>Every object of the old scene goes; the new scene's objects are made, woken and started.</summary>
        public static void Load(int index)
        {
            pending = -1;
            // Old objects are only marked destroyed and no OnDisable or OnDestroy message is sent,
            // whereas Unity sends both when a scene unloads.
            foreach (var g in objects) g.destroyed = true;
            objects.Clear();
            destroying.Clear();
            invokes.Clear();
            routines.Clear();
            loaded = index;
            scenes[index].build();
            StartNew();
        }

        /// <summary>One frame of 1/60 s of game time.</summary>
        public static void Frame()
        {
            Time.frameCount++;
            // Every frame advances a fixed timeScale/60 seconds of game time; in Unity deltaTime
            // follows the real time the frame took.
            Time.deltaTime = Time.timeScale / 60;
            Time.time += Time.deltaTime;
            StartNew();
            if (Time.timeScale > 0)
            {
                // FixedUpdate runs exactly once per running frame with the same step, and a body
                // moves only by its velocity, with no gravity, forces or collisions; Unity's
                // physics runs on its own fixed timestep, zero or more times per frame.
                Each("FixedUpdate");
                foreach (var body in Live<Rigidbody>()) body.transform.position += body.velocity * Time.deltaTime;
            }
            Each("Update");
            foreach (var r in routines.ToArray())
            {
                if (!Active(r.owner)) routines.Remove(r);
                else if (r.frame < Time.frameCount && r.wake <= Time.time) Step(r);
            }
            foreach (var due in invokes.Where(i => i.due <= Time.time).ToArray())
            {
                invokes.Remove(due);
                if (Active(due.owner)) Call(due.owner, due.method);
            }
            foreach (var obj in destroying.ToArray()) Remove(obj);
            destroying.Clear();
            if (pending >= 0) Load(pending);
        }

        static void Remove(Object obj)
        {
            obj.destroyed = true;
            if (obj is Component component)
            {
                component.gameObject.components.Remove(component);
                return;
            }
            var g = (GameObject)obj;
            objects.Remove(g);
            g.transform.parent = null;
            foreach (var child in g.transform.children.ToArray()) Remove(child.gameObject);
        }

        static bool Active(Behaviour b) => b.Alive && b.enabled && b.gameObject.activeInHierarchy;

        static List<T> Live<T>() => objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToList();

        static void StartNew()
        {
            foreach (var b in Live<MonoBehaviour>().Where(b => !b.awoken))
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            foreach (var b in Live<MonoBehaviour>().Where(b => !b.started && b.enabled))
            {
                b.started = true;
                Call(b, "Start");
            }
        }

        static void Each(string method)
        {
            foreach (var b in Live<MonoBehaviour>())
                if (b.started && Active(b)) Call(b, method);
        }

        internal static object Call(object target, string name)
        {
            var key = (target.GetType(), name);
            if (!methods.TryGetValue(key, out var method)) methods[key] = method = key.Item1.GetMethod(name, Any, Type.EmptyTypes);
            return method == null ? null : Invoke(method, target, null);
        }

        /// <summary>A script's exception is logged and the frame goes on, as in the engine.</summary>
        internal static object Invoke(MethodInfo method, object target, object[] args)
        {
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
                return null;
            }
        }

        /// <summary>Runs to the first yield now; yield null waits a frame, WaitForSeconds that much game time.</summary>
        internal static void StartRoutine(MonoBehaviour owner, IEnumerator body, string name = null)
        {
            var r = new Routine { owner = owner, body = body, name = name };
            routines.Add(r);
            Step(r);
        }

        internal static void StopRoutines(MonoBehaviour owner, string name) => routines.RemoveAll(r => (object)r.owner == owner && r.name == name);

        static void Step(Routine r)
        {
            bool more;
            try
            {
                more = r.body.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                more = false;
            }
            if (!more)
            {
                routines.Remove(r);
                return;
            }
            r.frame = Time.frameCount;
            r.wake = r.body.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
        }
    }
}
