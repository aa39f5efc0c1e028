// Stand-in for the Unity engine (UnityEngine): not Unity. Only the members that src/ calls, in
// Unity's names, doing their plainest work: objects, components, transforms, time, input, a box
// raycast and PlayerPrefs. No rendering, sound or physics simulation. The frame loop and the host's
// calls are in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum Space { World, Self }

    public enum TouchPhase { Began, Moved, Stationary, Ended }

    public class Object
    {
        internal bool destroyed;
        public string name;

        // False for null and for a destroyed object, as in Unity.
        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aLives = a, bLives = b;
            return aLives && bLives ? ReferenceEquals(a, b) : aLives == bLives;
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o && this == o;
        public override int GetHashCode() => base.GetHashCode();

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) =>
            Engine.Clone((GameObject)original, position, rotation);

        /// <summary>
        /// A destroyed component stays in its object's component list, only flagged, so
        /// GetComponent can still return it; Unity removes it.
        /// </summary>
        public static void Destroy(Object obj) => Engine.doomed.Add(obj);
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        internal bool active = true;
        internal readonly List<Component> components = new List<Component>();
        public readonly Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component, new() => (T)Add(new T());

        internal Component Add(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public Component GetComponent(string type) => components.Find(c => c.GetType().Name == type);
        T Get<T>() where T : Component => components.OfType<T>().FirstOrDefault();
        public Camera camera => Get<Camera>();
        public AudioSource audio => Get<AudioSource>();
        public Renderer renderer => Get<Renderer>();
        public ParticleEmitter particleEmitter => Get<ParticleEmitter>();

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            // Deactivating sends nothing here, where Unity sends OnDisable.
            if (!was && activeInHierarchy) Engine.Wake(this, true);
        }

        /// <summary>
        /// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            Engine.objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public Camera camera => gameObject.camera;
        public AudioSource audio => gameObject.audio;
        public Renderer renderer => gameObject.renderer;
        public ParticleEmitter particleEmitter => gameObject.particleEmitter;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awake, started;

        // Runs the routine at once up to its first yield.
        public void StartCoroutine(IEnumerator routine) => Engine.Run(this, routine);

        /// <summary>
        /// Type.GetMethod(string) finds only public methods, so a private method name gives null
        /// here, while Unity's InvokeRepeating also calls non-public methods.
        /// </summary>
        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            StartCoroutine(Repeat(GetType().GetMethod(methodName), time, repeatRate));

        IEnumerator Repeat(MethodInfo method, float time, float repeatRate)
        {
            for (double due = Time.clock + time; ; due += repeatRate)
            {
                yield return new WaitForSeconds((float)(due - Time.clock));
                method.Invoke(this, null);
            }
        }
    }

    public class WaitForSeconds
    {
        internal readonly double until;

        public WaitForSeconds(float seconds) => until = Time.clock + seconds;
    }

    // Local values are fields, copied by Instantiate; the world values are worked out from the parents.
    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        // Keeps the world position and rotation.
        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 worldPosition = position;
                Quaternion worldRotation = rotation;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = worldPosition;
                rotation = worldRotation;
            }
        }

        public int childCount => children.Count;

        /// <summary>
        /// The parent's localScale is ignored, where Unity scales local positions by it.
        /// </summary>
        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition;
            set => localPosition = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
        }

        public Quaternion rotation
        {
            get => parentTransform == null ? localRotation : parentTransform.rotation * localRotation;
            set => localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value.x, value.y, value.z);
        }

        public Vector3 localEulerAngles
        {
            get => localRotation.eulerAngles;
            set => localRotation = Quaternion.Euler(value.x, value.y, value.z);
        }

        public Vector3 forward
        {
            get => rotation * new Vector3(0, 0, 1);
            set => rotation = Quaternion.LookRotation(value);
        }

        public Vector3 right => rotation * new Vector3(1, 0, 0);

        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;

        // src/ moves in world space only.
        public void Translate(Vector3 translation, Space relativeTo) => position = position + translation;

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion turn = Quaternion.AngleAxis(angle, axis);
            position = point + turn * (position - point);
            rotation = turn * rotation;
        }

        public void LookAt(Vector3 worldPosition) => forward = worldPosition - position;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        public static Camera main => Engine.objects
            .Where(g => g.tag == "MainCamera" && g.activeInHierarchy).Select(g => g.camera).FirstOrDefault(c => c != null);

        // Perspective with the vertical fieldOfView; pixel (0, 0) is the bottom left.
        public Ray ScreenPointToRay(Vector3 position)
        {
            float half = MathF.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            var direction = new Vector3((2 * position.x / Screen.width - 1) * half * Screen.width / Screen.height,
                (2 * position.y / Screen.height - 1) * half, 1);
            return new Ray(transform.position, transform.rotation * direction.normalized);
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    // A box centred on its object's position, axis-aligned.
    public class Collider : Component
    {
        public Vector3 size = new Vector3(1, 1, 1);
    }

    public static class Physics
    {
        // The nearest collider of an active object that the ray meets within maxDistance.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            float nearest = maxDistance;
            foreach (var collider in Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()))
            {
                Vector3 centre = collider.transform.position;
                // Only position and size count, ignoring rotation and scale as Unity's BoxCollider
                // would not; a ray starting inside a box hits it with enter 0, where Unity reports
                // no collider containing the origin.
                float enter = 0, exit = nearest;
                for (int axis = 0; axis < 3 && enter <= exit; axis++)
                {
                    float low = centre[axis] - collider.size[axis] / 2, high = centre[axis] + collider.size[axis] / 2;
                    float from = ray.origin[axis], step = ray.direction[axis];
                    if (step == 0)
                    {
                        if (from < low || from > high) enter = float.PositiveInfinity;
                        continue;
                    }
                    float a = (low - from) / step, b = (high - from) / step;
                    enter = Math.Max(enter, Math.Min(a, b));
                    exit = Math.Min(exit, Math.Max(a, b));
                }
                if (enter <= exit)
                {
                    nearest = enter;
                    hitInfo.collider = collider;
                }
            }
            return hitInfo.collider != null;
        }
    }

    public class TextMesh : Component
    {
        public string text;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material own;

        // Each renderer has its own material, so a clone gets a new one.
        public Material material => own ??= new Material();
    }

    // Keeps the one texture's offset and scale that src/ sets.
    public class Material : Object
    {
        public Vector2 mainTextureOffset, mainTextureScale = new Vector2(1, 1);

        /// <summary>
        /// propertyName is ignored: any name sets the main texture values, where Unity sets the
        /// named property.
        /// </summary>
        public void SetTextureOffset(string propertyName, Vector2 offset) => mainTextureOffset = offset;
        public void SetTextureScale(string propertyName, Vector2 scale) => mainTextureScale = scale;
    }

    // No sound: Play does nothing.
    public class AudioSource : Behaviour
    {
        public float volume = 1;

        public void Play() { }
    }

    public class ParticleEmitter : Component
    {
        public bool emit;
    }

    public static class Time
    {
        internal static double clock, sinceLevelLoad;
        public static float timeScale = 1;
        public static float deltaTime { get; internal set; }
        public static float time => (float)clock;
        public static float timeSinceLevelLoad => (float)sinceLevelLoad;
    }

    public static class Screen
    {
        /// <summary>
        /// Zero until SetResolution is called, where Unity reports the real screen size.
        /// </summary>
        public static int width { get; private set; }
        public static int height { get; private set; }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    // The host sets the mouse and fingers (Engine.SetMouse, Engine.SetTouches) before a frame.
    public static class Input
    {
        internal static bool held, wasHeld;
        internal static Vector2[] fingers = { }, lastFingers = { };
        public static Vector3 mousePosition { get; internal set; }
        public static Touch[] touches { get; private set; } = { };
        public static int touchCount => touches.Length;

        /// <summary>
        /// The button number is ignored, where Unity tracks each button separately.
        /// </summary>
        public static bool GetMouseButton(int button) => held;
        public static bool GetMouseButtonDown(int button) => held && !wasHeld;
        public static bool GetMouseButtonUp(int button) => !held && wasHeld;

        // A finger is Began in its first frame, Moved or Stationary after, and Ended in one last frame.
        internal static void BeginFrame() => touches = Enumerable.Range(0, Math.Max(fingers.Length, lastFingers.Length))
            .Select(i => i >= fingers.Length ? new Touch { position = lastFingers[i], phase = TouchPhase.Ended }
                : new Touch
                {
                    position = fingers[i],
                    phase = i >= lastFingers.Length ? TouchPhase.Began
                        : fingers[i].Equals(lastFingers[i]) ? TouchPhase.Stationary : TouchPhase.Moved
                }).ToArray();

        internal static void EndFrame()
        {
            wasHeld = held;
            lastFingers = fingers;
        }
    }

    // Int values kept in a small file of key=value lines.
    public static class PlayerPrefs
    {
        public static string path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");

        static Dictionary<string, int> Read() => File.Exists(path)
            ? File.ReadAllLines(path).Select(line => line.Split('=')).ToDictionary(pair => pair[0], pair => int.Parse(pair[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key) => Read().GetValueOrDefault(key);

        public static void SetInt(string key, int value)
        {
            var values = Read();
            values[key] = value;
            File.WriteAllLines(path, values.Select(pair => pair.Key + "=" + pair.Value));
        }
    }

    public static class Application
    {
        // Loaded at the end of the frame.
        public static void LoadLevel(string name) => Engine.pending = name;
    }
}
