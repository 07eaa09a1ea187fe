// Stand-in for Unity's player loop: component lifecycle (Awake, OnEnable, Start, OnDisable,
// OnDestroy), messages found by name, the frame order, coroutines and deferred Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        static List<GameObject> _objects = new List<GameObject>();
        static List<Component> _components = new List<Component>();
        static readonly HashSet<Component> _awoken = new HashSet<Component>();
        static readonly HashSet<Component> _started = new HashSet<Component>();
        static List<Coroutine> _coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> _pendingDestroy = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> _methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();
        static float _fixedAccumulator;
        static float _scaledTotal;
        internal static bool InFixedStep;
        internal static bool QuitRequested;

        internal static void ResetAll()
        {
            _objects = new List<GameObject>();
            _components = new List<Component>();
            _awoken.Clear();
            _started.Clear();
            _coroutines = new List<Coroutine>();
            _pendingDestroy.Clear();
            _fixedAccumulator = 0;
            _scaledTotal = 0;
            QuitRequested = false;
            Physics.ResetAll();
        }

        internal static void Register(GameObject go)
        {
            _objects.Add(go);
        }

        internal static IEnumerable<GameObject> AllObjects()
        {
            foreach (GameObject go in _objects.ToArray())
            {
                if (go.IsAlive)
                {
                    yield return go;
                }
            }
        }

        internal static IEnumerable<Component> AllComponents()
        {
            foreach (Component c in _components.ToArray())
            {
                if (c.IsAlive)
                {
                    yield return c;
                }
            }
        }

        // ---- messages ----

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (!_methods.TryGetValue(type, out Dictionary<string, MethodInfo> byName))
            {
                byName = new Dictionary<string, MethodInfo>();
                _methods[type] = byName;
            }
            if (byName.TryGetValue(name, out MethodInfo m))
            {
                return m;
            }
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (mi.Name == name && mi.GetParameters().Length <= 1)
                    {
                        m = mi;
                        break;
                    }
                }
                if (m != null)
                {
                    break;
                }
            }
            byName[name] = m;
            return m;
        }

        internal static bool Call(Component c, string name, object arg = null, bool hasArg = false)
        {
            if (!(c is MonoBehaviour))
            {
                return false;
            }
            MethodInfo m = FindMethod(c.GetType(), name);
            if (m == null)
            {
                return false;
            }
            object[] args = m.GetParameters().Length == 0 ? null : new object[] { hasArg ? arg : null };
            object result;
            try
            {
                result = m.Invoke(c, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return true;
            }
            if (result is IEnumerator routine)
            {
                StartCoroutine((MonoBehaviour)c, routine);
            }
            return true;
        }

        internal static void SendToObject(GameObject go, string name, object[] args)
        {
            foreach (Component c in go._components.ToArray())
            {
                if (c.IsAlive && c is Behaviour b && b.isActiveAndEnabled)
                {
                    Call(c, name, args == null ? null : args[0], args != null);
                }
            }
        }

        // ---- lifecycle ----

        internal static void ComponentAdded(Component c)
        {
            _components.Add(c);
            if (c._gameObject.activeInHierarchy)
            {
                Awaken(c);
            }
        }

        static void Awaken(Component c)
        {
            if (!c.IsAlive || !c._gameObject.activeInHierarchy)
            {
                return;
            }
            if (!_awoken.Contains(c))
            {
                _awoken.Add(c);
                Call(c, "Awake");
            }
            if (c.IsAlive && c is Behaviour b && b._enabled && c._gameObject.activeInHierarchy)
            {
                Call(c, "OnEnable");
            }
        }

        internal static void Activate(GameObject root)
        {
            if (root.activeInHierarchy)
            {
                HierarchyActiveChanged(root, true);
            }
        }

        internal static void HierarchyActiveChanged(GameObject go, bool active)
        {
            List<Component> list = new List<Component>();
            CollectActiveTree(go, list, active);
            foreach (Component c in list)
            {
                if (active)
                {
                    Awaken(c);
                }
                else if (c.IsAlive && c is Behaviour b && b._enabled && _awoken.Contains(c))
                {
                    if (c is MonoBehaviour mb)
                    {
                        StopAllCoroutines(mb);
                    }
                    Call(c, "OnDisable");
                }
            }
        }

        static void CollectActiveTree(GameObject go, List<Component> list, bool active)
        {
            if (go != null && go._activeSelf)
            {
                foreach (Component c in go._components)
                {
                    if (!(c is Transform))
                    {
                        list.Add(c);
                    }
                }
                foreach (Transform t in go.transform._children.ToArray())
                {
                    CollectActiveTree(t._gameObject, list, active);
                }
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!b._gameObject.activeInHierarchy)
            {
                return;
            }
            if (b._enabled)
            {
                Awaken(b);
            }
            else if (_awoken.Contains(b))
            {
                Call(b, "OnDisable");
            }
        }

        static bool Runs(Component c)
        {
            return c.IsAlive && c is MonoBehaviour b && b._enabled && c._gameObject.activeInHierarchy;
        }

        static void RunStarts()
        {
            bool any = true;
            while (any)
            {
                any = false;
                foreach (Component c in _components.ToArray())
                {
                    if (!_started.Contains(c) && _awoken.Contains(c) && Runs(c))
                    {
                        _started.Add(c);
                        any = true;
                        Call(c, "Start");
                    }
                }
            }
        }

        static void Broadcast(string name)
        {
            foreach (Component c in _components.ToArray())
            {
                if (_started.Contains(c) && Runs(c))
                {
                    Call(c, name);
                }
            }
        }

        internal static void BroadcastAll(string name, object arg)
        {
            foreach (Component c in _components.ToArray())
            {
                if (Runs(c))
                {
                    Call(c, name, arg, true);
                }
            }
        }

        // ---- destroy ----

        internal static void Destroy(Object obj, float delay)
        {
            if (obj == null)
            {
                return;
            }
            _pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null)
            {
                return;
            }
            if (obj is GameObject go)
            {
                DestroyObject(go);
            }
            else if (obj is Component c && !(c is Transform))
            {
                DestroyComponent(c);
            }
            else if (obj is Transform t)
            {
                // Destroying a Transform destroys its whole GameObject here; Unity refuses and
                // logs an error that a Transform can't be destroyed.
                DestroyObject(t.gameObject);
            }
            else
            {
                obj._destroyed = true;
            }
        }

        static void DestroyComponent(Component c)
        {
            if (!c.IsAlive)
            {
                return;
            }
            if (c is Behaviour b && b._enabled && c._gameObject.activeInHierarchy && _awoken.Contains(c))
            {
                Call(c, "OnDisable");
            }
            if (_awoken.Contains(c))
            {
                Call(c, "OnDestroy");
            }
            if (c is MonoBehaviour mb)
            {
                StopAllCoroutines(mb);
            }
            c._destroyed = true;
            c._gameObject._components.Remove(c);
            _components.Remove(c);
        }

        static void DestroyObject(GameObject go)
        {
            if (!go.IsAlive)
            {
                return;
            }
            if (go.activeInHierarchy)
            {
                HierarchyActiveChanged(go, false);
            }
            DestroyTree(go);
            Transform t = go.transform;
            if (t._parent != null)
            {
                t._parent._children.Remove(t);
                t._parent = null;
            }
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Transform child in go.transform._children.ToArray())
            {
                DestroyTree(child.gameObject);
            }
            foreach (Component c in go._components.ToArray())
            {
                if (c is Transform)
                {
                    continue;
                }
                if (_awoken.Contains(c))
                {
                    Call(c, "OnDestroy");
                }
                if (c is MonoBehaviour mb)
                {
                    StopAllCoroutines(mb);
                }
                c._destroyed = true;
                _components.Remove(c);
            }
            go.transform._destroyed = true;
            go._destroyed = true;
            _objects.Remove(go);
        }

        static void FlushDestroys()
        {
            for (int i = 0; i < _pendingDestroy.Count; i++)
            {
                if (_pendingDestroy[i].Value <= Time.time)
                {
                    Object o = _pendingDestroy[i].Key;
                    _pendingDestroy.RemoveAt(i);
                    i--;
                    DestroyNow(o);
                }
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                return null;
            }
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(owner, routine);
            _coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutine(Coroutine co)
        {
            if (co != null)
            {
                co.Done = true;
            }
        }

        internal static void StopAllCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in _coroutines)
            {
                if (co.Owner == owner)
                {
                    co.Done = true;
                }
            }
        }

        static bool Ready(Coroutine co, bool endOfFrame)
        {
            object w = co.Waiting;
            if (w is WaitForEndOfFrame)
            {
                return endOfFrame;
            }
            if (endOfFrame)
            {
                return false;
            }
            if (w == null)
            {
                return co.LastFrame != Time.frameCount;
            }
            if (w is WaitForSeconds)
            {
                return Time.time >= co.WaitUntil;
            }
            if (w is WaitForSecondsRealtime)
            {
                return Time.realtimeSinceStartup >= co.WaitUntil;
            }
            if (w is Coroutine other)
            {
                return other.Done;
            }
            if (w is CustomYieldInstruction cy)
            {
                return !cy.keepWaiting;
            }
            return co.LastFrame != Time.frameCount;
        }

        static void Step(Coroutine co)
        {
            co.LastFrame = Time.frameCount;
            while (!co.Done)
            {
                if (co.Owner == null || !co.Owner.gameObject.activeInHierarchy)
                {
                    co.Done = true;
                    return;
                }
                IEnumerator top = co.Stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    co.Done = true;
                    return;
                }
                if (co.Done)
                {
                    return;
                }
                if (!more)
                {
                    co.Stack.Pop();
                    if (co.Stack.Count == 0)
                    {
                        co.Done = true;
                        return;
                    }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction))
                {
                    co.Stack.Push(nested);
                    continue;
                }
                co.Waiting = y;
                if (y is WaitForSeconds ws)
                {
                    co.WaitUntil = Time.time + ws.Seconds;
                }
                else if (y is WaitForSecondsRealtime wr)
                {
                    co.WaitUntil = Time.realtimeSinceStartup + wr.waitTime;
                }
                return;
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in _coroutines.ToArray())
            {
                if (!co.Done && Ready(co, endOfFrame))
                {
                    Step(co);
                }
            }
            _coroutines.RemoveAll(c => c.Done);
        }

        // ---- frame ----

        internal static void Frame(float dt)
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = dt;
            // realtimeSinceStartup grows by the frame's dt, not by the wall clock as in Unity, so
            // realtime waits follow the simulated frame times.
            Time.realtimeSinceStartup += dt;
            Time.unscaledTime += dt;
            RunStarts();
            float scaled = dt * Time.timeScale;
            _fixedAccumulator += scaled;
            InFixedStep = true;
            // There is no cap on fixed steps per frame: a long dt runs as many FixedUpdate and
            // physics steps as fit, unlike Unity, which limits the catch-up through
            // Time.maximumDeltaTime.
            while (_fixedAccumulator >= Time.fixedDeltaTime - 1e-6f && Time.timeScale > 0)
            {
                _fixedAccumulator -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Time.fixedTime += Time.fixedDeltaTime;
                Time.time = Time.fixedTime;
                Broadcast("FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
            }
            InFixedStep = false;
            _scaledTotal += scaled;
            Time.time = _scaledTotal;
            Time.deltaTime = scaled;
            Broadcast("Update");
            foreach (Component c in _components.ToArray())
            {
                if (c is AudioSource a && c.IsAlive)
                {
                    a.Step();
                }
            }
            RunCoroutines(false);
            Broadcast("LateUpdate");
            // Animators step, and fire their animation events, after LateUpdate here; Unity runs
            // its animation update before LateUpdate, so LateUpdate code sees Animator changes one
            // frame later than in Unity.
            Animator.StepAll(scaled);
            LeanTween.Tick(scaled, dt);
            RunCoroutines(true);
            FlushDestroys();
        }
    }

    public static class Time
    {
        public static float time;
        public static float deltaTime;
        public static float unscaledDeltaTime;
        public static float unscaledTime;
        public static float fixedTime;
        public static float fixedDeltaTime = 0.02f;
        public static float realtimeSinceStartup;
        public static float timeScale = 1f;
        public static int frameCount;

        internal static void Reset()
        {
            time = deltaTime = unscaledDeltaTime = unscaledTime = fixedTime = realtimeSinceStartup = 0;
            timeScale = 1f;
            frameCount = 0;
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour Owner;
        internal readonly Stack<IEnumerator> Stack = new Stack<IEnumerator>();
        internal object Waiting;
        internal float WaitUntil;
        internal int LastFrame;
        internal bool Done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Owner = owner;
            Stack.Push(routine);
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float Seconds;

        public WaitForSeconds(float seconds)
        {
            Seconds = seconds;
        }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        public float waitTime;

        public WaitForSecondsRealtime(float time)
        {
            waitTime = time;
        }

        public override bool keepWaiting
        {
            // Always false here: the engine holds the wait itself by comparing
            // realtimeSinceStartup with the deadline set when the routine yields, unlike Unity,
            // where keepWaiting itself checks the real clock.
            get { return false; }
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public void Reset()
        {
        }
    }
}
