// Stand-in for Unity: the host's part. The frame loop, input, trigger boxes and ray casts, scenes
// and quitting. Engine, Input.Held, Input.HeldKeys, SceneManager.Register and LoadPending, and
// Application.isQuitting are stand-in only: the start and the tests play Unity's part with them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Time
    {
        public const float step = 0.02f;

        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public enum KeyCode
    {
        None = 0,
        /// <summary>
        /// Only None and the letters, with Unity's numbers for them; Unity's KeyCode has many more
        /// keys.
        /// </summary>
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
    }

    public static class Input
    {
        public static readonly Dictionary<string, float> Held = new Dictionary<string, float>();
        public static readonly HashSet<KeyCode> HeldKeys = new HashSet<KeyCode>();

        static Dictionary<string, float> now = new Dictionary<string, float>(), before = now;
        static HashSet<KeyCode> keysNow = new HashSet<KeyCode>(), keysBefore = keysNow;

        internal static void NextFrame()
        {
            before = now;
            now = new Dictionary<string, float>(Held);
            keysBefore = keysNow;
            keysNow = new HashSet<KeyCode>(HeldKeys);
        }

        static float Value(Dictionary<string, float> values, string name) => values.TryGetValue(name, out var v) ? v : 0;

        /// <summary>
        /// There is no smoothing, and an unknown name gives 0; Unity smooths keyboard axes in
        /// GetAxis and throws for an axis that isn't set up.
        /// </summary>
        public static float GetAxis(string axisName) => Value(now, axisName);
        public static float GetAxisRaw(string axisName) => Value(now, axisName);
        public static bool GetButton(string buttonName) => Value(now, buttonName) != 0;
        public static bool GetButtonDown(string buttonName) => Value(now, buttonName) != 0 && Value(before, buttonName) == 0;
        public static bool GetKeyDown(KeyCode key) => keysNow.Contains(key) && !keysBefore.Contains(key);
        public static bool anyKeyDown => keysNow.Any(k => !keysBefore.Contains(k));
    }

    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>The objects of the scene, in the order they were made.</summary>
        public static IEnumerable<GameObject> Objects => objects;

        /// <summary>Runs one frame in Unity's order.</summary>
        public static void Frame()
        {
            // deltaTime is 0.02 on every frame; in Unity it is the time the last frame really
            // took.
            Time.deltaTime = Time.step;
            Time.time += Time.step;
            Input.NextFrame();
            // Start is sent only at the top of a frame, and Awake, OnEnable and LateUpdate are
            // never sent; Unity sends all three.
            foreach (var script in Running())
            {
                if (script.started || !Runs(script)) continue;
                script.started = true;
                Send(script, "Start");
            }
            foreach (var script in Running()) Send(script, "FixedUpdate");
            Physics.Triggers();
            foreach (var script in Running()) Send(script, "Update");
            SceneManager.LoadPending();
        }

        static bool Runs(MonoBehaviour script) => script && script.enabled && script.gameObject.activeInHierarchy;

        static IEnumerable<MonoBehaviour> Running() => components.OfType<MonoBehaviour>().ToList().Where(Runs);

        internal static void Send(MonoBehaviour script, string message, params object[] args)
        {
            var key = (script.GetType(), message);
            if (!messages.TryGetValue(key, out var method))
                messages[key] = method = key.Item1.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                method?.Invoke(script, method.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                // As Unity's console shows an exception; the frame goes on.
                Debug.Log(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
            }
        }

        internal static void Clear()
        {
            foreach (var o in objects) o.destroyed = true;
            foreach (var c in components) c.destroyed = true;
            objects.Clear();
            components.Clear();
        }
    }

    public class Collider : Component { }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);
        public bool isTrigger;

        /// <summary>
        /// Boxes stay aligned with the world axes and ignore rotation; Unity's BoxCollider turns
        /// with its transform.
        /// </summary>
        internal Vector3 Min => transform.position + center - size / 2;
        internal Vector3 Max => transform.position + center + size / 2;
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
        public Transform transform => collider.transform;
    }

    public static class Physics
    {
        static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();

        static List<BoxCollider> Boxes() => Engine.components.OfType<BoxCollider>().Where(b => b.gameObject.activeInHierarchy).ToList();

        static bool Overlap(BoxCollider a, BoxCollider b) =>
            a.Min.x < b.Max.x && b.Min.x < a.Max.x && a.Min.y < b.Max.y && b.Min.y < a.Max.y && a.Min.z < b.Max.z && b.Min.z < a.Max.z;

        internal static void Triggers()
        {
            var boxes = Boxes();
            var now = new HashSet<(BoxCollider, BoxCollider)>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    var (a, b) = (boxes[i], boxes[j]);
                    // No Rigidbody is needed here; Unity sends trigger messages only when one of
                    // the two colliders has one.
                    if (a.gameObject != b.gameObject && (a.isTrigger || b.isTrigger) && Overlap(a, b)) now.Add((a, b));
                }
            foreach (var pair in now) Tell(pair, touching.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter");
            foreach (var pair in touching.Where(p => !now.Contains(p))) Tell(pair, "OnTriggerExit");
            touching = now;
        }

        static void Tell((BoxCollider a, BoxCollider b) pair, string message)
        {
            foreach (var (self, other) in new[] { pair, (pair.b, pair.a) })
                if (self.gameObject.activeInHierarchy)
                    foreach (var script in self.gameObject.GetComponents<MonoBehaviour>())
                        Engine.Send(script, message, other);
        }

        internal static void Forget() => touching.Clear();

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            var d = direction.normalized;
            float nearest = maxDistance;
            foreach (var box in Boxes())
            {
                // The slab method: the distance at which the ray has entered all three slabs.
                float enter = float.NegativeInfinity, leave = float.PositiveInfinity;
                for (int axis = 0; axis < 3; axis++)
                {
                    float o = Pick(origin, axis), v = Pick(d, axis), lo = Pick(box.Min, axis), hi = Pick(box.Max, axis);
                    if (v == 0)
                    {
                        if (o < lo || o > hi) leave = float.NegativeInfinity;
                        continue;
                    }
                    float t1 = (lo - o) / v, t2 = (hi - o) / v;
                    enter = Math.Max(enter, Math.Min(t1, t2));
                    leave = Math.Min(leave, Math.Max(t1, t2));
                }
                if (enter < 0 || enter > leave || enter > nearest) continue;
                nearest = enter;
                hitInfo = new RaycastHit { point = origin + d * enter, distance = enter, collider = box };
            }
            return hitInfo.collider != null;
        }

        static float Pick(Vector3 v, int axis) => axis == 0 ? v.x : axis == 1 ? v.y : v.z;
    }

    public static class Application
    {
        public static bool isQuitting;

        /// <summary>
        /// Only sets the flag that Run's loop reads; Unity's Quit closes the player.
        /// </summary>
        public static void Quit() => isQuitting = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static string pending;

        public static void Register(string name, Action build) => scenes[name] = build;

        public static void LoadScene(string sceneName)
        {
            if (scenes.ContainsKey(sceneName)) pending = sceneName;
            else Debug.Log("Scene '" + sceneName + "' couldn't be loaded: it is not registered");
        }

        /// <summary>Destroys the scene's objects and builds the scene asked for, if any.</summary>
        public static void LoadPending()
        {
            if (pending == null) return;
            // Objects are only marked destroyed, with no OnDisable or OnDestroy; Unity sends both
            // when it unloads a scene.
            Engine.Clear();
            Physics.Forget();
            var build = scenes[pending];
            pending = null;
            build();
        }
    }
}

