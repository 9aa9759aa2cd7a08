// The stand-in's own driver for Unity's player loop (UnityEngine): the host program and the tests call
// PlayerLoop.RunFrame() once per frame. A frame advances Time, runs Start for scripts not yet started, FixedUpdate
// (fixed 0.02 s steps), Update, the coroutines, the animations, LateUpdate, the end-of-frame coroutines, the due
// Invoke calls and the due Destroy calls. Exceptions from scripts are logged with Debug.LogError and the loop goes on, as in Unity.
// PlayerLoop.Reset() destroys every live object and clears all timers and queues.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        internal static readonly List<GameObject> liveObjects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<(Object obj, float due)> destroyQueue = new List<(Object, float)>();
        static float fixedAccumulator;
        /// <summary>
        /// The step is fixed at 0.02 s. Unity takes it from Time.fixedDeltaTime, which defaults to
        /// 0.02 but can be changed.
        /// </summary>
        const float FixedStep = 0.02f;

        sealed class InvokeEntry
        {
            public MonoBehaviour owner;
            public string method;
            public float due;
            public float rate;
            public bool cancelled;
        }

        public static void RunFrame(float deltaTime = 1f / 30f)
        {
            Time.Advance(deltaTime);
            Input.BeginFrame();
            AndroidJavaObject.DeliverAnswers();
            MonoBehaviour[] snapshot = behaviours.ToArray();

            foreach (MonoBehaviour mb in snapshot)
                if (!mb.destroyed && mb.live && !mb.started)
                {
                    mb.started = true;
                    CallMessage(mb, "Start");
                }

            // The accumulator has no upper bound, so one long frame runs every step that fits:
            // RunFrame(1f) gives 50 FixedUpdate calls. Unity limits this catch-up with
            // Time.maximumDeltaTime.
            fixedAccumulator += Time.deltaTime;
            while (fixedAccumulator >= FixedStep)
            {
                fixedAccumulator -= FixedStep;
                // Time.time and Time.deltaTime keep the frame's values during these calls. Inside
                // FixedUpdate, Unity returns Time.fixedTime and Time.fixedDeltaTime instead.
                foreach (MonoBehaviour mb in snapshot)
                    if (!mb.destroyed && mb.live && mb.started) CallMessage(mb, "FixedUpdate");
            }

            foreach (MonoBehaviour mb in snapshot)
                if (!mb.destroyed && mb.live && mb.started) CallMessage(mb, "Update");

            RunCoroutines(false);
            Animation.AdvanceAll(Time.deltaTime);

            foreach (MonoBehaviour mb in snapshot)
                if (!mb.destroyed && mb.live && mb.started) CallMessage(mb, "LateUpdate");

            RunCoroutines(true);
            RunInvokes();
            RunDestroys();
            Input.EndFrame();
        }

        public static void Reset()
        {
            foreach (GameObject go in liveObjects.ToArray())
                if (!go.destroyed && go.transform.parent == null) go.DestroyNow();
            foreach (GameObject go in liveObjects.ToArray())
                if (!go.destroyed) go.DestroyNow();
            liveObjects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroyQueue.Clear();
            fixedAccumulator = 0;
            Time.ResetClock();
            Input.ResetState();
            Resources.ClearCache();
            Application.quitRequested = false;
        }

        // ---- registry ----

        internal static void Register(GameObject go) => liveObjects.Add(go);
        internal static void Unregister(GameObject go) => liveObjects.Remove(go);
        internal static void Unregister(MonoBehaviour mb) => behaviours.Remove(mb);

        internal static IEnumerable<Object> LiveObjectsAndComponents()
        {
            foreach (GameObject go in liveObjects.ToArray())
            {
                if (go.destroyed) continue;
                yield return go;
                foreach (Component c in go.components.ToArray()) if (!c.destroyed) yield return c;
            }
        }

        // Awake at once, then OnEnable when the object is active and the behaviour enabled.
        internal static void ComponentAdded(Component c)
        {
            if (!(c is Behaviour b)) return;
            if (c is MonoBehaviour mb) behaviours.Add(mb);
            // Awake runs here as soon as the component is added, even on an inactive GameObject.
            // Unity holds Awake back until the GameObject is first active.
            b.awoken = true;
            if (c is MonoBehaviour m) CallMessage(m, "Awake");
            if (!b.destroyed) b.RefreshLive();
        }

        // ---- calls by name ----

        static readonly Dictionary<(Type, string), MethodInfo> messageCache = new Dictionary<(Type, string), MethodInfo>();
        static readonly Dictionary<(Type, string), MethodInfo[]> namedCache = new Dictionary<(Type, string), MethodInfo[]>();

        static IEnumerable<MethodInfo> MethodsNamed(Type type, string name)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && !m.IsGenericMethodDefinition) yield return m;
        }

        // Calls a lifecycle message (no parameter) if the script declares it. An IEnumerator Start runs as a coroutine.
        internal static void CallMessage(MonoBehaviour mb, string message)
        {
            Type type = mb.GetType();
            MethodInfo method;
            lock (messageCache)
            {
                if (!messageCache.TryGetValue((type, message), out method))
                {
                    method = null;
                    foreach (MethodInfo m in MethodsNamed(type, message))
                        if (m.GetParameters().Length == 0) { method = m; break; }
                    messageCache[(type, message)] = method;
                }
            }
            if (method == null) return;
            object result = Invoke(mb, method, null);
            if (result is IEnumerator routine && !mb.destroyed) StartCoroutine(mb, routine);
        }

        // Calls the method named `name` taking no parameter or one parameter that accepts `value`. Used by
        // SendMessage, Invoke and animation events. Returns whether a method was found.
        internal static bool CallByName(MonoBehaviour mb, string name, object value)
        {
            Type type = mb.GetType();
            MethodInfo[] methods;
            lock (namedCache)
            {
                if (!namedCache.TryGetValue((type, name), out methods))
                {
                    methods = new List<MethodInfo>(MethodsNamed(type, name)).ToArray();
                    namedCache[(type, name)] = methods;
                }
            }
            MethodInfo zero = null;
            foreach (MethodInfo m in methods)
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType || Nullable.GetUnderlyingType(ps[0].ParameterType) != null
                                                     : ps[0].ParameterType.IsInstanceOfType(value)))
                {
                    Invoke(mb, m, new[] { value });
                    return true;
                }
                if (ps.Length == 0 && zero == null) zero = m;
            }
            if (zero == null) return false;
            object result = Invoke(mb, zero, null);
            if (result is IEnumerator routine && !mb.destroyed) StartCoroutine(mb, routine);
            return true;
        }

        static object Invoke(MonoBehaviour mb, MethodInfo method, object[] args)
        {
            try
            {
                return method.Invoke(mb, args);
            }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                LogException(e.InnerException);
                return null;
            }
        }

        // Logs the exception with its stack, without the frames of the reflection call that reached the script.
        static void LogException(Exception e)
        {
            var lines = new List<string>();
            foreach (string line in (e.StackTrace ?? "").Split('\n'))
                if (!line.TrimStart().StartsWith("at System.Reflection.")) lines.Add(line.TrimEnd('\r'));
            Debug.LogError(e.GetType().FullName + ": " + e.Message + "\n" + string.Join("\n", lines));
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (owner.destroyed || owner.go == null || !owner.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in coroutines)
                if (co.owner == (object)owner) co.done = true;
        }

        static void Step(Coroutine co)
        {
            co.lastStepFrame = Time.frameCount;
            bool more;
            try
            {
                more = co.routine.MoveNext();
            }
            catch (Exception e)
            {
                LogException(e);
                more = false;
            }
            if (!more || co.done)
            {
                co.done = true;
                return;
            }
            object y = co.routine.Current;
            if (y is IEnumerator nested)
                y = StartCoroutine(co.owner, nested);
            else if (y is WaitForSeconds w)
                co.resumeAt = Time.time + w.seconds;
            co.waitFor = y;
        }

        static bool Ready(Coroutine co, bool endOfFrame)
        {
            object y = co.waitFor;
            if (y is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame || co.lastStepFrame >= Time.frameCount) return false;
            switch (y)
            {
                case WaitForSeconds _: return Time.time >= co.resumeAt;
                case Coroutine c: return c.done;
                case WWW www: return www.isDone;
                case AsyncOperation op: return op.isDone;
                default: return true;
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done) continue;
                MonoBehaviour owner = co.owner;
                if (owner.destroyed || owner.go == null || !owner.go.activeInHierarchy)
                {
                    co.done = true;
                    continue;
                }
                if (Ready(co, endOfFrame)) Step(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate) =>
            invokes.Add(new InvokeEntry { owner = owner, method = method, due = Time.time + time, rate = rate });

        // A null method name cancels all of the owner's invokes.
        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            foreach (InvokeEntry e in invokes)
                if (e.owner == (object)owner && (method == null || e.method == method)) e.cancelled = true;
        }

        static void RunInvokes()
        {
            foreach (InvokeEntry e in invokes.ToArray())
            {
                if (e.cancelled || e.owner.destroyed) { e.cancelled = true; continue; }
                if (Time.time < e.due) continue;
                if (e.rate > 0) e.due += e.rate; else e.cancelled = true;
                if (!CallByName(e.owner, e.method, null))
                    Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.method + " couldn't be called.");
            }
            invokes.RemoveAll(e => e.cancelled);
        }

        // ---- Destroy ----

        internal static void ScheduleDestroy(Object obj, float delay) => destroyQueue.Add((obj, Time.time + Math.Max(0f, delay)));

        static void RunDestroys()
        {
            for (int guard = 0; guard < 100; guard++)
            {
                var due = destroyQueue.FindAll(e => e.due <= Time.time);
                if (due.Count == 0) return;
                destroyQueue.RemoveAll(e => e.due <= Time.time);
                foreach (var e in due)
                {
                    try
                    {
                        e.obj.DestroyNow();
                    }
                    catch (Exception ex)
                    {
                        LogException(ex);
                    }
                }
            }
        }
    }
}
