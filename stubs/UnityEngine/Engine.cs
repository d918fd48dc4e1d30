// Host part of the UnityEngine stand-in: the scene, the frame loop, messages by name, the inspector's
// serialization defaults, Instantiate's copy, coroutines and simulated time. The start and the tests
// drive the game through Engine.Frame/RunFrames/Reset. Plain stand-in, not the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>(host) The scene and its frame loop.</summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        static long seq;
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<(Object obj, float at)> timedDestroys = new List<(Object, float)>();
        static readonly List<(MonoBehaviour mb, string name, float at)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static readonly List<Action> earlyUpdate = new List<Action>();
        internal static readonly List<Action> resets = new List<Action>();
        /// <summary>(host) Game time that one frame advances.</summary>
        public static float frameTime = 0.02f;
        /// <summary>(host) Exceptions thrown by scripts' messages and coroutines; Unity logs them and goes on.</summary>
        public static readonly List<Exception> exceptions = new List<Exception>();
        /// <summary>(host) All live objects of the scene.</summary>
        public static IReadOnlyList<GameObject> Objects => objects;

        internal static void Register(Component c)
        {
            if (c is Behaviour b) b.order = seq++;
            components.Add(c);
            if (c.gameObject.activeInHierarchy) Wake(c);
        }

        static void Wake(Component c)
        {
            if (c.destroyed) return;
            if (!c.awoken)
            {
                c.awoken = true;
                Messages.Call(c, "Awake");
            }
            if (c is Behaviour b && b.isEnabled && !c.destroyed && c.gameObject.activeInHierarchy) Messages.Call(c, "OnEnable");
        }

        /// <summary>The object and all its descendants, parents before children.</summary>
        internal static List<GameObject> Subtree(GameObject g)
        {
            var list = new List<GameObject>();
            void Walk(GameObject o) { list.Add(o); foreach (var ch in o.transform.children) Walk(ch.gameObject); }
            Walk(g);
            return list;
        }

        internal static List<(GameObject go, bool was)> ActiveStates(GameObject g) => Subtree(g).Select(o => (o, o.activeInHierarchy)).ToList();

        internal static void ActivityChanged(List<(GameObject go, bool was)> before)
        {
            foreach (var (go, was) in before)
            {
                bool now = go.activeInHierarchy;
                if (now == was) continue;
                foreach (var c in go.components.ToArray())
                {
                    if (c.destroyed || c.gameObject != go) continue;
                    if (now) Wake(c);
                    else if (c is Behaviour b && c.awoken)
                    {
                        if (b.isEnabled) Messages.Call(c, "OnDisable");
                        if (c is MonoBehaviour mb) Coroutines.StopAll(mb);
                    }
                }
            }
        }

        internal static void SetEnabledState(Behaviour b, bool on) => Messages.Call(b, on ? "OnEnable" : "OnDisable");

        internal static void QueueDestroy(Object o) => destroyQueue.Add(o);
        internal static void DestroyLater(Object o, float at) => timedDestroys.Add((o, at));

        internal static void DestroyNow(Object o)
        {
            if (o is null || o.destroyed) return;
            if (o is GameObject g)
            {
                var all = Subtree(g);
                foreach (var x in all)
                    if (x.activeInHierarchy)
                        foreach (var c in x.components.ToArray())
                            if (c is Behaviour b && b.awoken && b.isEnabled && !c.destroyed) Messages.Call(c, "OnDisable");
                foreach (var x in all)
                    foreach (var c in x.components.ToArray())
                        if (c.awoken && !(c is Transform) && !c.destroyed) Messages.Call(c, "OnDestroy");
                g.transform.parentT?.children.Remove(g.transform);
                g.transform.parentT = null;
                foreach (var x in all)
                {
                    foreach (var c in x.components) Kill(c);
                    x.destroyed = true;
                    objects.Remove(x);
                }
            }
            else if (o is Transform t) DestroyNow(t.gameObject);
            else if (o is Component c)
            {
                if (c is Behaviour b && b.awoken && b.isEnabled && c.gameObject.activeInHierarchy) Messages.Call(c, "OnDisable");
                if (c.awoken) Messages.Call(c, "OnDestroy");
                Kill(c);
                c.gameObject.components.Remove(c);
            }
            else
            {
                if (o is ScriptableObject) { Messages.Call(o, "OnDisable"); Messages.Call(o, "OnDestroy"); }
                o.destroyed = true;
            }
        }

        static void Kill(Component c)
        {
            c.destroyed = true;
            components.Remove(c);
            if (c is MonoBehaviour mb) { Coroutines.StopAll(mb); invokes.RemoveAll(i => i.mb == mb); }
        }

        internal static void Invoke(MonoBehaviour mb, string name, float delay) => invokes.Add((mb, name, Time.time + delay));
        internal static void CancelInvoke(MonoBehaviour mb, string name) => invokes.RemoveAll(i => i.mb == mb && (name == null || i.name == name));
        internal static bool IsInvoking(MonoBehaviour mb, string name) => invokes.Any(i => i.mb == mb && i.name == name);

        static bool Live(Behaviour b) => !b.destroyed && b.isEnabled && b.gameObject.activeInHierarchy;

        static void CallAll(string message, bool needStarted)
        {
            foreach (var c in components.ToArray())
                if (c is Behaviour b && Live(b) && (!needStarted || b.started)) Messages.Call(b, message);
        }

        static void StartPending()
        {
            foreach (var c in components.ToArray())
                if (c is Behaviour b && !b.started && b.awoken && Live(b))
                {
                    b.started = true;
                    Messages.Call(b, "Start");
                }
        }

        /// <summary>(host) Runs n frames of frameTime each.</summary>
        public static void RunFrames(int n) { for (int i = 0; i < n; i++) Frame(); }
        /// <summary>(host) Runs frames until the given game time has passed.</summary>
        public static void RunSeconds(float seconds) => RunFrames(Mathf.CeilToInt(seconds / frameTime - 1e-4f));

        /// <summary>(host) One frame: fixed steps with physics, Start, input, Update, coroutines, LateUpdate, end of frame, destroys.</summary>
        public static void Frame()
        {
            Time.BeginFrame(frameTime);
            StartPending();
            // Fixed steps run until fixed time catches up, with no cap, unlike Unity, which limits
            // the steps taken in one frame by Time.maximumDeltaTime.
            while (Time.timeScale > 0 && Time.fixedTime + Time.fixedDeltaTime <= Time.time + 1e-5f)
            {
                Time.fixedTime += Time.fixedDeltaTime;
                Time.inFixedStep = true;
                CallAll("FixedUpdate", true);
                Physics.Step(Time.fixedDeltaTime);
                Coroutines.Resume(Coroutines.Phase.Fixed);
                Time.inFixedStep = false;
            }
            Input.BeginFrame();
            StartPending();
            foreach (var a in earlyUpdate.ToArray()) a();
            CallAll("Update", true);
            foreach (var inv in invokes.ToArray())
            {
                if (inv.at > Time.time + 1e-5f || !invokes.Contains(inv)) continue;
                invokes.Remove(inv);
                if (!inv.mb.destroyed) Messages.Call(inv.mb, inv.name);
            }
            Coroutines.Resume(Coroutines.Phase.Update);
            Animator.Advance();
            CallAll("LateUpdate", true);
            Coroutines.Resume(Coroutines.Phase.EndOfFrame);
            foreach (var td in timedDestroys.ToArray())
                if (td.at <= Time.time + 1e-5f) { timedDestroys.Remove(td); Object.Destroy(td.obj); }
            FlushDestroys();
            Time.frameCount++;
        }

        internal static void FlushDestroys()
        {
            while (destroyQueue.Count > 0)
            {
                var list = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (var o in list) DestroyNow(o);
            }
        }

        /// <summary>(host) Destroys every object (sending OnDisable/OnDestroy) and clears time, input and the stand-ins' state.</summary>
        public static void Reset()
        {
            foreach (var g in objects.ToArray()) if (!g.destroyed && g.transform.parent == null) DestroyNow(g);
            foreach (var g in objects.ToArray()) DestroyNow(g);
            objects.Clear(); components.Clear(); destroyQueue.Clear(); timedDestroys.Clear(); invokes.Clear();
            Coroutines.Clear();
            exceptions.Clear();
            earlyUpdate.Clear();
            Time.Reset();
            frameTime = 0.02f;
            Input.Reset();
            Physics.Reset();
            Random.InitState(0);
            Application.Reset();
            Screen.SetResolution(1920, 1080, true);
            AudioListener.volume = 1f;
            Debug.logs.Clear();
            foreach (var r in resets) r();
        }
    }

    /// <summary>Messages found by name, public or private, on the most derived type that declares them.</summary>
    internal static class Messages
    {
        static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();
        internal static MethodInfo Find(Type t, string name)
        {
            if (cache.TryGetValue((t, name), out var m)) return m;
            for (Type x = t; x != null && m == null; x = x.BaseType)
                m = x.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(mi => mi.Name == name && mi.GetParameters().Length <= 1).OrderBy(mi => mi.GetParameters().Length).FirstOrDefault();
            return cache[(t, name)] = m;
        }

        /// <summary>Calls the message if the object has it; a coroutine message starts a coroutine.</summary>
        internal static bool Call(object target, string name, object arg = null)
        {
            var m = Find(target.GetType(), name);
            if (m == null) return false;
            var ps = m.GetParameters();
            if (ps.Length == 1 && arg != null && !ps[0].ParameterType.IsInstanceOfType(arg)) return false;
            try
            {
                object r = m.Invoke(target, ps.Length == 1 ? new[] { arg } : null);
                if (r is IEnumerator e && target is MonoBehaviour mb && mb.gameObject.activeInHierarchy) Coroutines.Start(mb, e);
            }
            catch (TargetInvocationException e) { Report(e.InnerException); }
            return true;
        }

        internal static void Report(Exception e)
        {
            Engine.exceptions.Add(e);
            Debug.LogException(e);
        }

        internal static bool SendTo(GameObject g, string name, object arg)
        {
            if (!g.activeInHierarchy) return false;
            bool any = false;
            foreach (var c in g.components.ToArray())
                if (c is MonoBehaviour && !c.destroyed) any |= Call(c, name, arg);
            return any;
        }
    }

    /// <summary>What the inspector gives serialized fields on creation: "" strings, empty arrays and lists, new serializable classes.</summary>
    internal static class Serialization
    {
        internal static bool IsSerialized(FieldInfo f) =>
            !f.IsStatic && !f.IsInitOnly && !f.IsLiteral && !f.IsNotSerialized &&
            (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !typeof(Delegate).IsAssignableFrom(f.FieldType);

        internal static IEnumerable<FieldInfo> Fields(Type t, Type stopAt)
        {
            for (Type x = t; x != null && x != stopAt && x != typeof(object); x = x.BaseType)
                foreach (var f in x.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    yield return f;
        }

        internal static bool IsSerializableClass(Type t) =>
            t.IsClass && t != typeof(string) && !typeof(Object).IsAssignableFrom(t) && !t.IsAbstract && t.IsSerializable &&
            !typeof(Delegate).IsAssignableFrom(t) && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;

        internal static void ApplyDefaults(object obj, int depth = 0)
        {
            // Nested serializable classes get defaults only down to this depth, lower than Unity's
            // serializer limit of ten.
            if (depth > 6) return;
            foreach (var f in Fields(obj.GetType(), typeof(MonoBehaviour)))
            {
                if (!IsSerialized(f) || f.DeclaringType.Assembly == typeof(Object).Assembly && depth == 0) continue;
                Type ft = f.FieldType;
                object v = f.GetValue(obj);
                if (v == null)
                {
                    if (ft == typeof(string)) v = "";
                    else if (ft.IsArray) v = Array.CreateInstance(ft.GetElementType(), 0);
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(ft);
                    else if (IsSerializableClass(ft)) v = Activator.CreateInstance(ft, true);
                    else continue;
                    f.SetValue(obj, v);
                }
                if (IsSerializableClass(ft) && !(v is IEnumerable)) ApplyDefaults(v, depth + 1);
            }
        }
    }

    /// <summary>Instantiate: copies a hierarchy and points references inside it at the copies.</summary>
    internal static class Cloner
    {
        internal static Object Clone(Object original, Transform parent, Vector3? pos, Quaternion? rot)
        {
            if (original is null || original.destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is GameObject || original is Component)
            {
                GameObject src = original is GameObject g ? g : ((Component)original).gameObject;
                var map = new Dictionary<Object, Object>();
                var made = new List<(Component src, Component dst)>();
                GameObject root = CopyTree(src, map, made);
                root.name = src.name + "(Clone)";
                bool active = src.selfActive;
                root.selfActive = false;
                foreach (var (s, d) in made) Copy(s, d, map);
                var before = Engine.ActiveStates(root);
                if (parent != null) { root.transform.parentT = parent; parent.children.Add(root.transform); }
                if (pos.HasValue) { root.transform.position = pos.Value; root.transform.rotation = rot.Value; }
                root.selfActive = active;
                Engine.ActivityChanged(before);
                return map[original];
            }
            var copy = (Object)Activator.CreateInstance(original.GetType(), true);
            // All instance fields of the original are copied, serialized or not, unlike Unity's
            // Instantiate of such an object, which copies only serialized fields.
            foreach (var f in Serialization.Fields(original.GetType(), typeof(Object))) f.SetValue(copy, Deep(f.GetValue(original), new Dictionary<Object, Object>(), 0));
            copy.name = original.name + "(Clone)";
            copy.destroyed = false; copy.destroyQueued = false;
            return copy;
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map, List<(Component, Component)> made)
        {
            var t = new Transform { localPosition = src.transform.localPosition, localRotation = src.transform.localRotation, localScale = src.transform.localScale };
            var g = new GameObject(src.name, t) { tag = src.tag, layer = src.layer, selfActive = src.selfActive };
            map[src] = g; map[src.transform] = t;
            foreach (var c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var d = (Component)Activator.CreateInstance(c.GetType(), true);
                d.gameObject = g;
                g.components.Add(d);
                map[c] = d;
                made.Add((c, d));
            }
            foreach (var ch in src.transform.children)
            {
                var cg = CopyTree(ch.gameObject, map, made);
                cg.transform.parentT = t; t.children.Add(cg.transform);
            }
            return g;
        }

        static void Copy(Component s, Component d, Dictionary<Object, Object> map)
        {
            bool stub = s.GetType().Assembly == typeof(Object).Assembly;
            foreach (var f in Serialization.Fields(s.GetType(), typeof(MonoBehaviour)))
            {
                if (f.DeclaringType == typeof(Component) || f.DeclaringType == typeof(Object)) continue;
                if (f.DeclaringType == typeof(Behaviour) && f.Name != nameof(Behaviour.isEnabled)) continue;
                bool own = f.DeclaringType.Assembly == typeof(Object).Assembly;
                if (!stub && !own && !Serialization.IsSerialized(f)) continue;
                f.SetValue(d, Deep(f.GetValue(s), map, 0));
            }
            if (s is Behaviour sb) ((Behaviour)d).isEnabled = sb.isEnabled;
            Engine.Register(d);
        }

        static object Deep(object v, Dictionary<Object, Object> map, int depth)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case string _: return v;
                case Array a:
                    var na = (Array)a.Clone();
                    if (!a.GetType().GetElementType().IsValueType) for (int i = 0; i < a.Length; i++) na.SetValue(Deep(a.GetValue(i), map, depth + 1), i);
                    return na;
            }
            Type t = v.GetType();
            if (t.IsGenericType && (t.GetGenericTypeDefinition() == typeof(List<>) || t.GetGenericTypeDefinition() == typeof(Dictionary<,>)))
            {
                // A dictionary is copied with its entries here; Unity does not serialize
                // dictionaries, so its clone would keep the field's initial value instead.
                if (t.GetGenericTypeDefinition() == typeof(Dictionary<,>)) return Activator.CreateInstance(t, v);
                var l = (IList)Activator.CreateInstance(t);
                foreach (var e in (IList)v) l.Add(Deep(e, map, depth + 1));
                return l;
            }
            if (depth < 6 && Serialization.IsSerializableClass(t))
            {
                var n = Activator.CreateInstance(t, true);
                foreach (var f in Serialization.Fields(t, null)) f.SetValue(n, Deep(f.GetValue(v), map, depth + 1));
                return n;
            }
            return v;
        }
    }

    internal static class Coroutines
    {
        internal enum Phase { Fixed, Update, EndOfFrame }
        static readonly List<Coroutine> all = new List<Coroutine>();
        internal static void Clear() => all.Clear();

        internal static Coroutine Start(MonoBehaviour mb, IEnumerator routine)
        {
            var c = new Coroutine { owner = mb, root = routine };
            c.stack.Push(routine);
            all.Add(c);
            Step(c);
            return c;
        }

        static void Finish(Coroutine c) { c.done = true; all.Remove(c); }

        static void Step(Coroutine c)
        {
            while (!c.done)
            {
                var top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Messages.Report(e); Finish(c); return; }
                if (c.done) return;
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) { Finish(c); return; }
                    continue;
                }
                object y = top.Current;
                c.lastStep = Time.frameCount;
                c.waitingOn = y;
                switch (y)
                {
                    case WaitForSeconds w: c.resumeAt = Time.time + w.seconds; return;
                    case Coroutine other: if (other.done) continue; return;
                    case IEnumerator e: c.stack.Push(e); continue;
                    default: return;
                }
            }
        }

        static bool Ready(Coroutine c, Phase p)
        {
            switch (c.waitingOn)
            {
                case WaitForEndOfFrame _: return p == Phase.EndOfFrame;
                case WaitForFixedUpdate _: return p == Phase.Fixed;
                case WaitForSeconds _: return p == Phase.Update && Time.time + 1e-5f >= c.resumeAt;
                case Coroutine other: return p == Phase.Update && other.done;
                default: return p == Phase.Update && c.lastStep < Time.frameCount;
            }
        }

        internal static void Resume(Phase p)
        {
            foreach (var c in all.ToArray())
            {
                if (c.done) continue;
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { Finish(c); continue; }
                if (Ready(c, p)) Step(c);
            }
        }

        internal static void Stop(MonoBehaviour mb, Coroutine c) { if (c != null && c.owner == mb) Finish(c); }
        internal static void Stop(MonoBehaviour mb, IEnumerator r) { foreach (var c in all.Where(c => c.owner == mb && c.root == r).ToArray()) Finish(c); }
        internal static void Stop(MonoBehaviour mb, string name) { foreach (var c in all.Where(c => c.owner == mb && c.root.GetType().Name.StartsWith("<" + name + ">")).ToArray()) Finish(c); }
        internal static void StopAll(MonoBehaviour mb) { foreach (var c in all.Where(c => c.owner == mb).ToArray()) Finish(c); }
    }

    /// <summary>Simulated time, so runs repeat exactly.</summary>
    public static class Time
    {
        static float scaledDelta, unscaledDelta;
        internal static bool inFixedStep;
        /// <summary>
        /// Time.time keeps the frame's time while FixedUpdate runs here, unlike Unity, where it
        /// returns fixedTime inside the fixed step.
        /// </summary>
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        /// <summary>
        /// This follows the simulated unscaled clock, unlike Unity, where it is real elapsed time
        /// since the player started.
        /// </summary>
        public static float realtimeSinceStartup => unscaledTime;
        public static float fixedTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }
        public static float deltaTime => inFixedStep ? fixedDeltaTime : scaledDelta;
        public static float unscaledDeltaTime => unscaledDelta;
        internal static void BeginFrame(float dt)
        {
            unscaledDelta = dt;
            scaledDelta = dt * timeScale;
            unscaledTime += dt;
            time += scaledDelta;
        }
        internal static void Reset() { time = unscaledTime = fixedTime = 0; scaledDelta = unscaledDelta = 0; frameCount = 0; timeScale = 1; fixedDeltaTime = 0.02f; inFixedStep = false; }
    }
}
