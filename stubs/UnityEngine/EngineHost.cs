// Stand-in for the Unity engine's player loop. EngineHost is the host part that a test or the
// example drives in place of the engine: it resets the scene, runs frames, and feeds keys and the
// pointer. Scene holds the objects and runs the MonoBehaviour messages in Unity's order.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        /// <summary>Seconds a frame lasts.</summary>
        const float FrameTime = 0.02f;
        /// <summary>What Application.persistentDataPath gives; a temporary folder while it is null.</summary>
        public static string PersistentDataPath;
        /// <summary>Exceptions thrown by the scripts' messages; the engine logs them and goes on, as Unity does.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        /// <summary>Empties the scene and starts time, input and tweens afresh.</summary>
        public static void Reset()
        {
            foreach (GameObject go in Scene.objects.ToArray()) Scene.DestroyNow(go);
            Scene.objects.Clear();
            Scene.destroyQueue.Clear();
            Scene.invokes.Clear();
            Scene.touching.Clear();
            DG.Tweening.DOTween.Clear();
            Input.Clear();
            Time.time = 0f;
            Exceptions.Clear();
        }

        public static void Frame() { Scene.RunFrame(FrameTime); }

        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++) Frame();
        }

        public static void Run(float seconds) { Frames((int)Math.Ceiling(seconds / FrameTime - 1e-4)); }

        /// <summary>Runs frames until the condition holds or the time is up; tells which.</summary>
        public static bool RunUntil(Func<bool> condition, float maxSeconds)
        {
            float end = Time.time + maxSeconds;
            while (!condition())
            {
                if (Time.time >= end) return false;
                Frame();
            }
            return true;
        }

        public static void KeyDown(KeyCode key) { Input.held.Add(key); Input.down.Add(key); }
        public static void KeyUp(KeyCode key) { Input.held.Remove(key); Input.up.Add(key); }

        public static void MouseDown(int button = 0) { Input.buttonHeld[button] = true; Input.buttonDown[button] = true; }
        public static void MouseUp(int button = 0) { Input.buttonHeld[button] = false; Input.buttonUp[button] = true; }

        /// <summary>Puts the pointer on a world point, through the main camera.</summary>
        public static void PointAt(Vector3 world)
        {
            Vector3 screen = Camera.main.WorldToScreenPoint(world);
            Input.mousePosition = new Vector3(screen.x, screen.y, 0);
        }

        /// <summary>Puts the pointer on an object: the centre of its collider, else its position.</summary>
        public static void PointAt(GameObject target) { PointAt(Centre(target)); }

        static Vector3 Centre(GameObject target)
        {
            Collider2D col = target.GetComponent<Collider2D>();
            return col != null ? col.bounds.center : target.transform.position;
        }

        /// <summary>Points at the object, presses for a frame, releases for a frame.</summary>
        public static void Click(GameObject target) { Click(Centre(target)); }

        /// <summary>Points at a world point, presses for a frame, releases for a frame.</summary>
        public static void Click(Vector3 world)
        {
            PointAt(world);
            MouseDown();
            Frame();
            MouseUp();
            Frame();
        }
    }

    internal static class Scene
    {
        internal sealed class PendingInvoke
        {
            public MonoBehaviour target;
            public string method;
            public float time;
            public float rate;
            public long order;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
        internal static readonly HashSet<(int, int)> touching = new HashSet<(int, int)>();
        internal static int suspendAwake;
        static long invokeOrder;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        static MethodInfo Find(Type type, string name, Type[] args)
        {
            var key = (type, name + args.Length);
            if (methods.TryGetValue(key, out MethodInfo m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, args, null);
            methods[key] = m;
            return m;
        }

        internal static bool Send(MonoBehaviour b, string name, params object[] args)
        {
            MethodInfo m = Find(b.GetType(), name, args.Select(a => a is Collider2D ? typeof(Collider2D) : a.GetType()).ToArray());
            if (m == null) return false;
            try { m.Invoke(b, args); }
            catch (TargetInvocationException e)
            {
                // The exception is only recorded here, not logged, while Unity logs a script's
                // exception to the console and carries on.
                EngineHost.Exceptions.Add(e.InnerException);
            }
            return true;
        }

        internal static void Wake(Component c)
        {
            if (c is MonoBehaviour b && !b.awoken)
            {
                b.awoken = true;
                // Only Awake is sent here, while Unity also sends OnEnable to each enabled script
                // right after Awake and again whenever its object becomes active.
                Send(b, "Awake");
            }
            c.OnBecameActive();
        }

        /// <summary>The object has just become active in the hierarchy: wake it and its active children.</summary>
        internal static void Activate(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
                if (!c.destroyed && go.activeInHierarchy) Wake(c);
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) Activate(child.gameObject);
        }

        /// <summary>
        /// Unity sends OnDisable and OnDestroy to the active scripts of a destroyed object, but
        /// DestroyNow sends neither.
        /// </summary>
        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToArray()) DestroyComponent(c);
                go.transform.destroyed = true;
                Transform parent = go.transform.parent;
                if (parent != null) parent.children.Remove(go.transform);
                go.destroyed = true;
                objects.Remove(go);
            }
            else if (obj is Component c && !(c is Transform)) DestroyComponent(c);
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c is Transform) return;
            c.destroyed = true;
            c.gameObject.components.Remove(c);
            if (c is MonoBehaviour b) invokes.RemoveAll(i => ReferenceEquals(i.target, b));
        }

        internal static void AddInvoke(MonoBehaviour b, string method, float delay, float rate)
        {
            invokes.Add(new PendingInvoke { target = b, method = method, time = Time.time + delay, rate = rate, order = invokeOrder++ });
        }

        static List<MonoBehaviour> Behaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToArray())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is MonoBehaviour b) list.Add(b);
            return list.OrderBy(b => ExecutionOrder(b.GetType())).ToList();
        }

        static readonly Dictionary<Type, int> executionOrders = new Dictionary<Type, int>();

        static int ExecutionOrder(Type t)
        {
            if (!executionOrders.TryGetValue(t, out int order))
                executionOrders[t] = order = t.GetCustomAttribute<DefaultExecutionOrder>()?.order ?? 0;
            return order;
        }

        static bool Live(MonoBehaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }

        internal static void RunFrame(float dt)
        {
            Time.time += dt;
            for (int pass = 0; pass < 10; pass++)
            {
                var toStart = Behaviours().Where(b => b.awoken && !b.started && b.enabled).ToList();
                if (toStart.Count == 0) break;
                foreach (MonoBehaviour b in toStart)
                    if (Live(b) && !b.started) { b.started = true; Send(b, "Start"); }
            }
            // Physics steps once per frame with the frame's time, while Unity steps it at the
            // fixed timestep, as often as the elapsed time needs, and calls FixedUpdate before
            // each step, which is never sent here.
            StepPhysics(dt);
            foreach (MonoBehaviour b in Behaviours())
                if (Live(b) && b.started) Send(b, "Update");
            RunInvokes();
            DG.Tweening.DOTween.ManualUpdate(dt);
            foreach (MonoBehaviour b in Behaviours())
                if (Live(b) && b.started) Send(b, "LateUpdate");
            while (destroyQueue.Count > 0)
            {
                Object[] queued = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (Object o in queued) DestroyNow(o);
            }
            Input.EndFrame();
        }

        static void RunInvokes()
        {
            for (int guard = 0; guard < 100000; guard++)
            {
                PendingInvoke next = null;
                foreach (PendingInvoke i in invokes)
                    if (i.time <= Time.time + 1e-5f && (next == null || i.time < next.time || (i.time == next.time && i.order < next.order)))
                        next = i;
                if (next == null) return;
                invokes.Remove(next);
                if (next.target.destroyed) continue;
                if (next.rate > 0f) invokes.Add(new PendingInvoke { target = next.target, method = next.method, time = next.time + next.rate, rate = next.rate, order = next.order });
                if (!Send(next.target, next.method))
                    Debug.LogError("Trying to Invoke method: " + next.target.GetType().Name + "." + next.method + " couldn't be called.");
            }
        }

        static void StepPhysics(float dt)
        {
            Rigidbody2D.StepAll(dt);
            Collider2D[] colliders = Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled).ToArray();
            Bounds[] bounds = colliders.Select(c => c.bounds).ToArray();
            var now = new HashSet<(int, int)>();
            var entered = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Length; i++)
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (!a.isTrigger && !b.isTrigger) continue;
                    Bounds ba = bounds[i], bb = bounds[j];
                    // Overlap is tested on the colliders' axis-aligned bounds, where touching
                    // edges count, while Unity tests the collider shapes themselves.
                    if (ba.min.x > bb.max.x || ba.max.x < bb.min.x || ba.min.y > bb.max.y || ba.max.y < bb.min.y) continue;
                    if (a.attachedRigidbody == b.attachedRigidbody) continue;
                    var key = a.GetInstanceID() < b.GetInstanceID() ? (a.GetInstanceID(), b.GetInstanceID()) : (b.GetInstanceID(), a.GetInstanceID());
                    now.Add(key);
                    if (!touching.Contains(key)) entered.Add((a, b));
                }
            // Pairs that stop overlapping are dropped silently, while Unity sends OnTriggerExit2D
            // for them and OnTriggerStay2D while a pair keeps overlapping.
            touching.Clear();
            touching.UnionWith(now);
            foreach (var (a, b) in entered)
            {
                TriggerEnter(a, b);
                TriggerEnter(b, a);
            }
        }

        static void TriggerEnter(Collider2D self, Collider2D other)
        {
            if (self.destroyed || other.destroyed || !self.gameObject.activeInHierarchy) return;
            var receivers = new List<GameObject> { self.gameObject };
            Rigidbody2D body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject) receivers.Add(body.gameObject);
            foreach (GameObject go in receivers)
                foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>())
                    if (!b.destroyed) Send(b, "OnTriggerEnter2D", other);
        }
    }
}
