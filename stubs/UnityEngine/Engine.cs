// Stand-in for the Unity player loop: the world of live objects, the lifecycle callbacks
// (Awake, OnEnable, Start, Update, OnDisable, OnDestroy, OnApplicationQuit) found by reflection,
// coroutines, Invoke, delayed Destroy, scaled time. Engine.Step runs one frame; Engine.Build
// defers Awake/OnEnable while a scene or prefab is put together; Engine.Reset makes a fresh world.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float timeScale = 1f;
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForEndOfFrame : YieldInstruction { }

    public class WaitUntil : YieldInstruction
    {
        internal readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal object current;
        internal float until;
        internal int yieldFrame;
        internal bool done;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, enabledState;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var m = Engine.FindMethod(GetType(), methodName);
            var routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
            return Engine.StartCoroutine(this, routine, methodName);
        }
        public void StopCoroutine(string methodName) => Engine.StopCoroutines(co => co.owner == this && co.methodName == methodName);
        public void StopCoroutine(IEnumerator routine) => Engine.StopCoroutines(co => co.owner == this && co.routine == routine);
        public void StopCoroutine(Coroutine routine) => Engine.StopCoroutines(co => co == routine);
        public void Invoke(string methodName, float time) => Engine.invokes.Add(Tuple.Create(this, methodName, Time.time + time));
    }

    public static class Engine
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Collider2D> colliders = new List<Collider2D>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Tuple<MonoBehaviour, string, float>> invokes = new List<Tuple<MonoBehaviour, string, float>>();
        static readonly List<Tuple<Object, float>> destroys = new List<Tuple<Object, float>>();
        static readonly Dictionary<Tuple<Type, string>, MethodInfo> methods = new Dictionary<Tuple<Type, string>, MethodInfo>();
        internal static readonly List<Action> resetHooks = new List<Action>();
        static int building;

        /// <summary>Set by Application.Quit: the host ends its run.</summary>
        public static bool quitRequested { get; internal set; }

        /// <summary>Runs one frame of the given length in seconds (scaled by Time.timeScale).</summary>
        public static void Step(float seconds)
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = seconds;
            Time.unscaledTime += seconds;
            // deltaTime is the whole step times timeScale with no cap, whereas Unity clamps it to
            // Time.maximumDeltaTime.
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (var b in behaviours.ToArray())
            {
                if (b.started || !b.enabledState || b.destroyed) continue;
                b.started = true;
                var m = FindMethod(b.GetType(), "Start");
                if (m == null) continue;
                if (m.ReturnType == typeof(IEnumerator)) Call(() => StartCoroutine(b, (IEnumerator)m.Invoke(b, null), null));
                else Call(b, m);
            }
            // Update is the only per-frame callback here: LateUpdate and FixedUpdate, which Unity
            // calls, are never called.
            foreach (var b in behaviours.ToArray())
                if (b.started && b.enabledState && !b.destroyed) Call(b, "Update");
            foreach (var co in coroutines.ToArray())
                if (!co.done && Ready(co)) Advance(co);
            foreach (var inv in invokes.ToArray())
            {
                if (inv.Item3 > Time.time) continue;
                invokes.Remove(inv);
                // A name with no matching method is skipped silently, whereas Unity logs an error
                // that the Invoke couldn't be called.
                if (inv.Item1) Call(inv.Item1, inv.Item2);
            }
            foreach (var co in coroutines.ToArray())
                if (!co.done && co.current is WaitForEndOfFrame && co.yieldFrame <= Time.frameCount) Advance(co);
            foreach (var d in destroys.ToArray())
            {
                if (d.Item2 > Time.time) continue;
                destroys.Remove(d);
                DestroyNow(d.Item1);
            }
            SceneManagement.SceneManager.Tick();
        }

        /// <summary>Puts objects together without lifecycle calls, then wakes what is active.</summary>
        public static void Build(Action build)
        {
            building++;
            try { build(); }
            finally { building--; }
            if (building == 0) WakeAll();
        }

        /// <summary>Makes a built object a prefab: out of the world, copied by Instantiate.</summary>
        public static T MakePrefab<T>(T obj) where T : Object
        {
            var go = obj as GameObject ?? ((Component)(Object)obj).gameObject;
            Unregister(go);
            go.asset = true;
            return obj;
        }

        /// <summary>A fresh, empty world: objects, time, scenes, prefs cache, input, plug-in state.</summary>
        public static void Reset()
        {
            foreach (var go in objects) MarkDestroyed(go);
            objects.Clear(); behaviours.Clear(); colliders.Clear(); coroutines.Clear();
            invokes.Clear(); destroys.Clear();
            building = 0;
            quitRequested = false;
            Time.time = Time.unscaledTime = Time.deltaTime = 0;
            Time.frameCount = 0;
            Time.timeScale = 1f;
            foreach (var hook in resetHooks) hook();
        }

        internal static IEnumerable<GameObject> LiveObjects() => objects.ToArray();

        internal static void Register(GameObject go) => objects.Add(go);

        internal static void Unregister(GameObject go)
        {
            objects.Remove(go);
            foreach (var c in go.components)
            {
                if (c is MonoBehaviour b) behaviours.Remove(b);
                if (c is Collider2D col) colliders.Remove(col);
            }
            foreach (var child in go.transform.children) Unregister(child.gameObject);
        }

        static void RegisterTree(GameObject go)
        {
            objects.Add(go);
            foreach (var c in go.components) Track(c);
            foreach (var child in go.transform.children) RegisterTree(child.gameObject);
        }

        static void Track(Component c)
        {
            if (c is MonoBehaviour b) behaviours.Add(b);
            if (c is Collider2D col) colliders.Add(col);
        }

        internal static void ComponentAdded(Component c)
        {
            if (c.go.asset || !objects.Contains(c.go)) return;
            Track(c);
            if (building == 0 && c.go.activeInHierarchy && c is MonoBehaviour b) Wake(b);
        }

        internal static void Instantiated(GameObject copy)
        {
            RegisterTree(copy);
            if (building == 0 && copy.activeInHierarchy) WakeTree(copy);
        }

        static void WakeAll()
        {
            foreach (var go in objects.ToArray())
                if (go.activeInHierarchy)
                    foreach (var c in go.components.ToArray())
                        if (c is MonoBehaviour b) Wake(b);
        }

        static void WakeTree(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour b) Wake(b);
            foreach (var child in go.transform.children.ToArray()) WakeTree(child.gameObject);
        }

        static void Wake(MonoBehaviour b)
        {
            if (b.destroyed || !b.go.activeInHierarchy) return;
            if (!b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            if (b.enabled && !b.enabledState && b.go.activeInHierarchy)
            {
                b.enabledState = true;
                Call(b, "OnEnable");
            }
        }

        static void Sleep(MonoBehaviour b)
        {
            StopCoroutines(co => co.owner == b);
            if (!b.enabledState) return;
            b.enabledState = false;
            Call(b, "OnDisable");
        }

        static void SleepTree(GameObject go)
        {
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour b) Sleep(b);
            foreach (var child in go.transform.children.ToArray()) SleepTree(child.gameObject);
        }

        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            if (go.asset || wasActive == go.activeInHierarchy || !objects.Contains(go)) return;
            if (wasActive) SleepTree(go);
            else if (building == 0) WakeTree(go);
        }

        internal static void EnabledChanged(Behaviour behaviour)
        {
            if (!(behaviour is MonoBehaviour b) || !b.awoken || !b.go.activeInHierarchy) return;
            if (b.enabled && !b.enabledState)
            {
                b.enabledState = true;
                Call(b, "OnEnable");
            }
            else if (!b.enabled && b.enabledState)
            {
                b.enabledState = false;
                Call(b, "OnDisable");
            }
        }

        internal static void Destroy(Object obj, float t)
        {
            if (obj) destroys.Add(Tuple.Create(obj, Time.time + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            var go = obj as GameObject;
            if (go == null)
            {
                var c = (Component)obj;
                if (c is MonoBehaviour b) Finish(b);
                c.destroyed = true;
                c.go.components.Remove(c);
                if (c is Collider2D col) colliders.Remove(col);
                return;
            }
            SleepTree(go);
            FinishTree(go);
            go.transform.parentTransform?.children.Remove(go.transform);
            go.transform.parentTransform = null;
            Unregister(go);
            MarkDestroyed(go);
        }

        static void Finish(MonoBehaviour b)
        {
            Sleep(b);
            behaviours.Remove(b);
            if (b.awoken) Call(b, "OnDestroy");
        }

        static void FinishTree(GameObject go)
        {
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour b && b.awoken) Call(b, "OnDestroy");
            foreach (var child in go.transform.children.ToArray()) FinishTree(child.gameObject);
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (var c in go.components) c.destroyed = true;
            foreach (var child in go.transform.children) MarkDestroyed(child.gameObject);
        }

        /// <summary>Unloads a scene: every live root not marked DontDestroyOnLoad is destroyed.</summary>
        internal static void UnloadScene()
        {
            foreach (var go in objects.ToArray())
                if (go.transform.parent == null && !go.dontDestroyOnLoad) DestroyNow(go);
        }

        internal static void ApplicationQuit()
        {
            quitRequested = true;
            // Only OnApplicationQuit is sent and every object stays alive, whereas Unity follows
            // quitting with OnDisable and OnDestroy for the scene's objects.
            foreach (var b in behaviours.ToArray()) Call(b, "OnApplicationQuit");
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            var key = Tuple.Create(type, name);
            if (methods.TryGetValue(key, out var found)) return found;
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
                if (found != null) break;
            }
            return methods[key] = found;
        }

        static void Call(MonoBehaviour b, string name)
        {
            var m = FindMethod(b.GetType(), name);
            if (m != null) Call(b, m);
        }

        static void Call(MonoBehaviour b, MethodInfo m) => Call(() => m.Invoke(b, m.GetParameters().Length == 0 ? null : new object[] { null }));

        static void Call(Action action)
        {
            try { action(); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            catch (Exception e) { Debug.LogException(e); }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (!owner.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, routine = routine, methodName = name };
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(Predicate<Coroutine> match)
        {
            foreach (var co in coroutines.ToArray())
                if (match(co))
                {
                    co.done = true;
                    coroutines.Remove(co);
                }
        }

        static bool Ready(Coroutine co)
        {
            switch (co.current)
            {
                case WaitForEndOfFrame _: return false;
                case WaitForSeconds _: return Time.time >= co.until && Time.frameCount > co.yieldFrame;
                case WaitUntil w: return w.predicate();
                case AsyncOperation op: return op.isDone;
                case Coroutine inner: return inner.done;
                default: return Time.frameCount > co.yieldFrame;
            }
        }

        static void Advance(Coroutine co)
        {
            bool more = false;
            Call(() => more = co.routine.MoveNext());
            if (!more || co.done)
            {
                co.done = true;
                coroutines.Remove(co);
                return;
            }
            co.current = co.routine.Current;
            co.yieldFrame = Time.frameCount;
            if (co.current is IEnumerator nested) co.current = StartCoroutine(co.owner, nested, null);
            if (co.current is WaitForSeconds w) co.until = Time.time + w.seconds;
        }
    }
}
