// Stand-in for the Unity engine's player loop: not Unity. It holds the loaded scene, calls the
// messages Main, OnEnable, Start, Update and LateUpdate by name, runs coroutines and invokes,
// clones and destroys objects and loads levels. The host registers a builder for each scene,
// sets the mouse and fingers and runs frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public double until;
            public int frame;
        }

        public static readonly List<GameObject> objects = new List<GameObject>();
        public static string scene;
        internal static string pending;
        internal static readonly List<Object> doomed = new List<Object>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static bool building;
        static int frame;

        public static void Register(string name, Action builder) => builders[name] = builder;

        public static void SetMouse(float x, float y, bool down)
        {
            Input.mousePosition = new Vector3(x, y, 0);
            Input.held = down;
        }

        public static void SetTouches(params Vector2[] fingers) => Input.fingers = fingers;

        // Destroys every object and builds the scene anew; static fields survive.
        public static void Load(string name)
        {
            foreach (var g in objects) MarkDestroyed(g);
            objects.Clear();
            routines.Clear();
            doomed.Clear();
            pending = null;
            scene = name;
            Time.sinceLevelLoad = 0;
            building = true;
            builders[name]();
            building = false;
            foreach (var g in objects.ToArray()) Wake(g, false);
        }

        public static void Frame(double seconds)
        {
            frame++;
            Time.deltaTime = (float)(seconds * Time.timeScale);
            Time.clock += Time.deltaTime;
            Time.sinceLevelLoad += Time.deltaTime;
            Input.BeginFrame();
            var all = objects.ToArray();
            foreach (var b in Behaviours(all).Where(b => !b.started))
            {
                b.started = true;
                if (Send(b, "Start") is IEnumerator start) b.StartCoroutine(start);
            }
            foreach (var b in Behaviours(all).Where(b => b.started)) Send(b, "Update");
            foreach (var r in routines.ToArray())
            {
                if (!r.owner.gameObject) routines.Remove(r);
                else if (r.frame < frame && Time.clock + 1e-5 >= r.until && !Step(r)) routines.Remove(r);
            }
            foreach (var b in Behaviours(all).Where(b => b.started)) Send(b, "LateUpdate");
            foreach (var o in doomed.ToArray())
            {
                if (o is GameObject g) Remove(g);
                else o.destroyed = true;
            }
            doomed.Clear();
            Input.EndFrame();
            if (pending != null) Load(pending);
        }

        /// <summary>
        /// Unity skips Start, Update and LateUpdate for a MonoBehaviour whose enabled is false;
        /// this selects every awake behaviour on an active object and ignores enabled.
        /// </summary>
        static IEnumerable<MonoBehaviour> Behaviours(GameObject[] all) =>
            all.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.awake);

        static object Send(MonoBehaviour b, string message)
        {
            var key = (b.GetType(), message);
            if (!messages.TryGetValue(key, out var method))
                messages[key] = method = b.GetType().GetMethod(message, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, Type.EmptyTypes);
            return method?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        // Main the first time, then OnEnable; children that are active too when tree is set.
        internal static void Wake(GameObject g, bool tree)
        {
            if (building || !g.activeInHierarchy) return;
            foreach (var b in g.components.OfType<MonoBehaviour>().ToArray())
            {
                if (!b.awake)
                {
                    b.awake = true;
                    // Unity sends Awake at this point; this stub sends a method named Main
                    // instead, and never Awake.
                    Send(b, "Main");
                }
                Send(b, "OnEnable");
            }
            if (tree) foreach (var child in g.transform.children.ToArray()) Wake(child.gameObject, true);
        }

        internal static void Run(MonoBehaviour owner, IEnumerator body)
        {
            var routine = new Routine { owner = owner, body = body };
            if (Step(routine)) routines.Add(routine);
        }

        // Runs to the next yield; false once the routine has ended.
        static bool Step(Routine r)
        {
            if (!r.body.MoveNext()) return false;
            r.until = r.body.Current is WaitForSeconds wait ? wait.until : 0;
            r.frame = frame;
            return true;
        }

        // Clones the hierarchy; references into it point at the clone's counterparts.
        internal static GameObject Clone(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            GameObject root = Copy(original, null, map);
            root.name += "(Clone)";
            // Only public instance fields are copied, so a list or array is shared with the
            // original; Unity's Instantiate copies serialized fields, private ones marked
            // SerializeField included, and gives the clone its own lists and arrays.
            foreach (var (from, to) in map.Where(pair => pair.Key is Component).ToArray())
                foreach (var field in from.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                {
                    object value = field.GetValue(from);
                    field.SetValue(to, value is Object o && map.TryGetValue(o, out var counterpart) ? counterpart : value);
                }
            root.transform.position = position;
            root.transform.rotation = rotation;
            Wake(root, true);
            return root;
        }

        static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            var g = new GameObject(original.name) { tag = original.tag, active = original.active };
            g.transform.parent = parent;
            map[original] = g;
            map[original.transform] = g.transform;
            foreach (var c in original.components.Where(c => c is not Transform))
                map[c] = g.Add((Component)Activator.CreateInstance(c.GetType()));
            foreach (var child in original.transform.children) Copy(child.gameObject, g.transform, map);
            return g;
        }

        static void Remove(GameObject g)
        {
            g.transform.parent?.children.Remove(g.transform);
            foreach (var child in g.transform.children.ToArray()) Remove(child.gameObject);
            objects.Remove(g);
            MarkDestroyed(g);
        }

        static void MarkDestroyed(GameObject g)
        {
            g.destroyed = true;
            foreach (var c in g.components) c.destroyed = true;
        }
    }
}
