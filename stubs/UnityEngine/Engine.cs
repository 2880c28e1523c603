// Stand-in for Unity's player loop: the engine is not here, so this runs the scripts' life cycle
// (Awake, OnEnable, Start, Update, FixedUpdate, OnGUI), messages, Invoke, coroutines, Instantiate,
// Destroy and scene loads, frame by frame, as the host (Host) asks.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(Object obj, float at, bool timed)> destroyQueue = new List<(Object, float, bool)>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        internal static bool building;
        internal static int frame;
        internal static (string level, AsyncOperation op)? pendingLoad;

        internal sealed class Invocation
        {
            internal readonly MonoBehaviour target;
            internal readonly string method;
            internal float due;
            internal readonly float repeat;
            internal readonly int frame = Engine.frame;
            internal Invocation(MonoBehaviour target, string method, float delay, float repeat)
            {
                this.target = target;
                this.method = method;
                due = Time.time + delay;
                this.repeat = repeat;
            }
        }

        // ---- messages ----

        static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();

        static MethodInfo[] Methods(Type type, string name)
        {
            if (methodCache.TryGetValue((type, name), out var found)) return found;
            var list = new List<MethodInfo>();
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && m.GetParameters().Length <= 1));
            return methodCache[(type, name)] = list.ToArray();
        }

        /// <summary>Calls a message on one component as Unity does; false when it has no such method.</summary>
        internal static bool Call(Component c, string name, object value = null, bool hasValue = false)
        {
            var methods = Methods(c.GetType(), name);
            if (methods.Length == 0) return false;
            var m = methods.FirstOrDefault(x => x.GetParameters().Length == 1 && hasValue && Accepts(x, value))
                    ?? methods.FirstOrDefault(x => x.GetParameters().Length == 0);
            if (m == null)
            {
                Debug.LogError($"Failed to call function {name} of class {c.GetType().Name}: " +
                               (hasValue ? $"a {value?.GetType().Name ?? "null"} does not match its parameter" : "it requires 1 parameter"));
                return true;
            }
            try
            {
                var result = m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value });
                if (result is IEnumerator e && c is MonoBehaviour mb) StartCoroutine(mb, e);
            }
            catch (TargetInvocationException ex)
            {
                Debug.LogException(ex.InnerException);
            }
            return true;
        }

        static bool Accepts(MethodInfo m, object value)
        {
            var p = m.GetParameters()[0].ParameterType;
            return value == null ? !p.IsValueType : p.IsInstanceOfType(value);
        }

        internal static object Invoke(MonoBehaviour c, string name)
        {
            var m = Methods(c.GetType(), name).FirstOrDefault(x => x.GetParameters().Length == 0);
            if (m == null)
            {
                Debug.LogError($"Trying to Invoke method: {c.GetType().Name}.{name} couldn't be called.");
                return null;
            }
            try { return m.Invoke(c, null); }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); return null; }
        }

        internal static void Send(IEnumerable<GameObject> targets, string name, object value, bool hasValue, SendMessageOptions options)
        {
            bool received = false;
            foreach (var go in targets.ToList())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (var c in go.components.OfType<MonoBehaviour>().ToList())
                    if (!c.destroyed) received |= Call(c, name, value, hasValue);
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError($"SendMessage {name} has no receiver!");
        }

        internal static List<GameObject> Descendants(GameObject go, bool includeInactive = false)
        {
            var list = new List<GameObject>();
            void Walk(GameObject g)
            {
                if (!includeInactive && !g.activeInHierarchy) return;
                list.Add(g);
                foreach (var child in g.transform.children.ToList()) Walk(child.gameObject);
            }
            Walk(go);
            return list;
        }

        internal static IEnumerable<GameObject> Ancestors(GameObject go)
        {
            for (var t = go.transform; t; t = t.parent) yield return t.gameObject;
        }

        // ---- life cycle ----

        internal static void Wake(Component c)
        {
            if (c is ParticleSystem ps && ps.playOnAwake && float.IsNaN(ps.playedAt)) ps.Play(false);
            if (!(c is Behaviour b) || b.awoken || c.destroyed) return;
            b.awoken = true;
            if (b is MonoBehaviour) Call(b, "Awake");
            if (b.enabled && b.go.activeInHierarchy && !b.destroyed && b is MonoBehaviour) Call(b, "OnEnable");
            if (b is AudioSource a && a.playOnAwake && a.enabled) a.Play();
        }

        /// <summary>Runs a change of activeSelf or of parents, then sends Awake/OnEnable/OnDisable where activeInHierarchy changed.</summary>
        internal static void ChangeActive(GameObject root, Action change)
        {
            var before = Descendants(root, true).Select(g => (g, g.activeInHierarchy)).ToList();
            change();
            if (building || root.prefab) return;
            foreach (var (g, was) in before)
            {
                bool now = g.activeInHierarchy;
                if (now == was || g.destroyed) continue;
                foreach (var c in g.components.OfType<Behaviour>().ToList())
                {
                    if (now && !c.awoken) Wake(c);
                    else if (c.enabled && c is MonoBehaviour) Call(c, now ? "OnEnable" : "OnDisable");
                }
                if (!now) coroutines.RemoveAll(r => r.owner.go == g);
            }
        }

        static IEnumerable<MonoBehaviour> Live() =>
            objects.ToList().Where(o => !o.prefab && !o.destroyed && o.activeInHierarchy)
                .SelectMany(o => o.components.OfType<MonoBehaviour>().ToList());

        static void CallAll(string name)
        {
            foreach (var b in Live())
                if (b.isActiveAndEnabled && b.started) Call(b, name);
        }

        internal static void StartPending()
        {
            foreach (var b in Live())
                if (b.isActiveAndEnabled && b.awoken && !b.started)
                {
                    b.started = true;
                    Call(b, "Start");
                }
        }

        internal static void Frame()
        {
            frame++;
            Time.unscaledTime += Host.FrameTime;
            Time.deltaTime = Host.FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.timeSinceLevelLoad += Time.deltaTime;
            Input.BeginFrame();
            StartPending();

            fixedAccumulator += Time.deltaTime;
            float frameDelta = Time.deltaTime;
            // Every fixed step owed is run with no cap, unlike Unity, which limits how much time
            // one frame may hand to FixedUpdate through Time.maximumDeltaTime.
            while (fixedAccumulator >= Time.fixedDeltaTime)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                CallAll("FixedUpdate");
                Physics2D.Step();
            }
            Time.deltaTime = frameDelta;

            CallAll("Update");
            RunInvokes();
            RunCoroutines();
            foreach (var a in objects.ToList().Where(o => !o.prefab && o.activeInHierarchy)
                         .SelectMany(o => o.components.OfType<Animation>().ToList()))
                if (a.isActiveAndEnabled) a.Advance(Time.deltaTime);
            CallAll("LateUpdate");
            Camera.rendering = Camera.main;
            foreach (var b in Live())
                if (b.isActiveAndEnabled && b.started && b.go.renderer && b.go.renderer.isVisible) Call(b, "OnWillRenderObject");
            Camera.rendering = null;
            GUI.BeginFrame();
            CallAll("OnGUI");
            GUI.EndFrame();
            EndOfFrame();
            Input.EndFrame();
        }

        static float fixedAccumulator;

        static void RunInvokes()
        {
            foreach (var i in invokes.ToList())
            {
                if (!invokes.Contains(i) || i.frame == frame || i.due > Time.time) continue;
                if (i.target.destroyed) { invokes.Remove(i); continue; }
                if (i.repeat > 0) i.due += i.repeat;
                else invokes.Remove(i);
                Invoke(i.target, i.method);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner };
            if (routine == null) { c.done = true; return c; }
            c.stack.Push(routine);
            coroutines.Add(c);
            Resume(c);
            return c;
        }

        static bool Waiting(Coroutine c)
        {
            switch (c.waitingOn)
            {
                case null: return c.frame == frame;
                case WaitForSeconds w:
                    if (float.IsNaN(w.until)) w.until = Time.time + w.seconds;
                    return Time.time < w.until;
                case WWW www: return !www.isDone;
                case AsyncOperation op: return !op.isDone;
                case Coroutine child: return !child.done;
                default: return c.frame == frame;
            }
        }

        static void Resume(Coroutine c)
        {
            c.waitingOn = null;
            while (c.stack.Count > 0)
            {
                bool more;
                try { more = c.stack.Peek().MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); more = false; c.stack.Clear(); }
                if (!more) { if (c.stack.Count > 0) c.stack.Pop(); continue; }
                var y = c.stack.Peek().Current;
                if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
                if (y is WaitForSeconds w) w.until = Time.time + w.seconds;
                c.waitingOn = y;
                c.frame = frame;
                return;
            }
            c.done = true;
            coroutines.Remove(c);
        }

        static void RunCoroutines()
        {
            foreach (var c in coroutines.ToList())
            {
                if (!coroutines.Contains(c)) continue;
                if (c.owner.destroyed || !c.owner.go.activeInHierarchy) { coroutines.Remove(c); continue; }
                if (!Waiting(c)) Resume(c);
            }
        }

        static void EndOfFrame()
        {
            // Objects queued by Destroy are removed only here, after LateUpdate,
            // OnWillRenderObject and OnGUI, so they still get this frame's render and GUI calls;
            // Unity removes them after the Update loop and before rendering.
            foreach (var d in destroyQueue.ToList())
                if (!d.timed || d.at <= Time.time)
                {
                    destroyQueue.Remove(d);
                    DestroyNow(d.obj);
                }
            if (pendingLoad is var (level, op))
            {
                // An async load's progress climbs by a fixed 0.25 each frame until it reaches
                // 0.75, and the level is built at the end of the following frame; in Unity,
                // progress follows the actual loading work instead.
                if (op != null && op.progress < 0.75f) op.progress += 0.25f;
                else
                {
                    pendingLoad = null;
                    LoadNow(level);
                    if (op != null) { op.progress = 1; op.isDone = true; }
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go)
            {
                foreach (var g in Descendants(go, true).AsEnumerable().Reverse())
                {
                    foreach (var c in g.components.ToList()) DestroyComponent(c);
                    g.destroyed = true;
                    objects.Remove(g);
                }
                go.transform.parentValue?.children.Remove(go.transform);
            }
            else if (obj is Component c) DestroyComponent(c);
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            if (c is Behaviour b && b.awoken && c is MonoBehaviour)
            {
                if (b.enabled && c.go.activeInHierarchy) Call(c, "OnDisable");
                Call(c, "OnDestroy");
            }
            c.destroyed = true;
            if (!(c is Transform)) c.go.components.Remove(c);
            invokes.RemoveAll(i => i.target == c);
            coroutines.RemoveAll(r => r.owner == c);
        }

        // ---- scenes ----

        internal static void LoadNow(string level)
        {
            if (!builders.TryGetValue(level, out var builder))
            {
                Debug.LogError($"Level '{level}' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            foreach (var go in objects.Where(o => !o.transform.parentValue && !o.kept && !o.prefab).ToList()) DestroyNow(go);
            Application.loadedLevelName = level;
            Time.timeSinceLevelLoad = 0;
            Build(builder);
        }

        /// <summary>Runs a builder with Awake held back, as a scene's data is all in place before Awake.</summary>
        internal static void Build(Action builder)
        {
            int first = objects.Count;
            building = true;
            try { builder(); }
            finally { building = false; }
            foreach (var go in objects.Skip(first).ToList())
                if (!go.prefab && !go.destroyed && go.activeInHierarchy)
                    foreach (var c in go.components.ToList()) Wake(c);
        }

        // ---- Instantiate ----

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (!(original is GameObject) && !(original is Component)) return original.Copy();
            var srcGo = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var copies = new List<(Component src, Component dst)>();
            GameObject Copy(GameObject src, Transform parent)
            {
                var dst = new GameObject(src.name, src.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes)
                    { tag = src.tag, layer = src.layer };
                dst.activeSelfValue = src.activeSelfValue;
                map[src] = dst;
                map[src.transform] = dst.transform;
                copies.Add((src.transform, dst.transform));
                foreach (var c in src.components.Where(c => !(c is Transform) && !c.destroyed))
                {
                    var cc = (Component)Activator.CreateInstance(c.GetType());
                    cc.go = dst;
                    dst.components.Add(cc);
                    map[c] = cc;
                    copies.Add((c, cc));
                }
                if (parent) { dst.transform.parentValue = parent; parent.children.Add(dst.transform); }
                foreach (var child in src.transform.children.ToList()) Copy(child.gameObject, dst.transform);
                return dst;
            }
            var root = Copy(srcGo, null);
            root.name = srcGo.name + "(Clone)";
            foreach (var (src, dst) in copies) CopyFields(src, dst, map);
            root.transform.localScale = srcGo.transform.lossyScale;
            root.transform.position = position ?? srcGo.transform.position;
            root.transform.rotation = rotation ?? srcGo.transform.rotation;
            if (!building && root.activeInHierarchy)
                foreach (var g in Descendants(root))
                    foreach (var c in g.components.ToList()) Wake(c);
            return map[original];
        }

        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            for (var t = src.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool engineType = t.Namespace?.StartsWith("UnityEngine") == true;
                    if (!engineType && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (f.IsInitOnly || f.GetCustomAttribute<NonSerializedAttribute>() != null) continue;
                    f.SetValue(dst, Remap(f.GetValue(src), map));
                }
            if (src is Behaviour b) ((Behaviour)dst).enabled = b.enabled;
            dst.Cloned();
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object o: return map.TryGetValue(o, out var copy) ? copy : o;
                case Array a:
                    var na = (Array)a.Clone();
                    for (int i = 0; i < na.Length; i++) na.SetValue(Remap(na.GetValue(i), map), i);
                    return na;
                case IList l when value.GetType().IsGenericType:
                    var nl = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var x in l) nl.Add(Remap(x, map));
                    return nl;
                // Any other reference value, such as an instance of a [Serializable] class, is
                // shared between original and clone here, whereas Unity copies such serialized
                // fields by value when it instantiates.
                default: return value;
            }
        }
    }
}
