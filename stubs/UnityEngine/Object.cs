// Stand-in for Unity's object model (Object, GameObject, Component, Behaviour, MonoBehaviour):
// the engine is not here; this keeps the scene, the components and their messages for the scripts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Object
    {
        string _name = "";
        internal bool destroyed;
        internal static int nextId;
        internal readonly int id = ++nextId;

        public virtual string name { get => _name; set => _name = value; }

        static bool Dead(Object o) => (object)o == null || o.destroyed;
        public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : !Dead(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Dead(o);
        public override bool Equals(object o) => ReferenceEquals(this, o) || o == null && destroyed;
        public override int GetHashCode() => id;
        /// <summary>
        /// Gives the bare name; Unity's Object.ToString adds the type in parentheses after the
        /// name.
        /// </summary>
        public override string ToString() => name;
        internal virtual Object Copy() => (Object)MemberwiseClone();

        public static void Destroy(Object obj) => Destroy(obj, 0);
        public static void Destroy(Object obj, float t)
        {
            if (obj) Engine.destroyQueue.Add((obj, Time.time + t, t > 0));
        }

        public static Object Instantiate(Object original) => Engine.Clone(original, null, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) =>
            Engine.Clone(original, position, rotation);

        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (var go in Engine.objects.ToArray())
            {
                if (!go.activeInHierarchy || go.prefab) continue;
                if (type.IsInstanceOfType(go)) found.Add(go);
                else found.AddRange(go.components.Where(c => type.IsInstanceOfType(c) && !c.destroyed));
            }
            var array = (Object[])Array.CreateInstance(type, found.Count);
            found.CopyTo(array);
            return array;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go) go.transform.root.gameObject.kept = true;
        }
    }

    /// <summary>An object of the scene (or of a prefab) that holds components.</summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true, prefab, kept;
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; private set; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.go = this;
            this.components.Add(transform);
            Engine.objects.Add(this);
            foreach (var t in components)
                if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        public GameObject gameObject => this;
        public bool activeSelf => activeSelfValue;
        public bool activeInHierarchy => activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) => Engine.ChangeActive(this, () => activeSelfValue = value);
        public void SetActiveRecursively(bool state)
        {
            Engine.ChangeActive(this, () =>
            {
                foreach (var t in transform.GetComponentsInChildren<Transform>(true)) t.gameObject.activeSelfValue = state;
            });
        }

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.go = this;
            // A serialized string field (public or [SerializeField]) is never null: the inspector holds "".
            foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                if (f.FieldType == typeof(string) && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && f.GetValue(c) == null) f.SetValue(c, "");
            components.Add(c);
            if (activeInHierarchy && !prefab && !Engine.building) Engine.Wake(c);
            return c;
        }
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(string type) => components.FirstOrDefault(c => !c.destroyed && c.GetType().Name == type);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => transform.GetComponentsInChildren<T>(includeInactive);

        /// <summary>
        /// Any tag string is accepted, and a tag no object carries just gives null; Unity throws
        /// when the tag is not defined in the project's tag list.
        /// </summary>
        public static GameObject FindWithTag(string tag) =>
            Engine.objects.FirstOrDefault(o => o.tag == tag && !o.prefab && !o.destroyed && o.activeInHierarchy);

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) =>
            Engine.Send(new[] { this }, methodName, value, value != null, options);
        public void SendMessage(string methodName, SendMessageOptions options) => Engine.Send(new[] { this }, methodName, null, false, options);
        public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) =>
            Engine.Send(Engine.Descendants(this), methodName, value, value != null, options);
        public void BroadcastMessage(string methodName, SendMessageOptions options) =>
            Engine.Send(Engine.Descendants(this), methodName, null, false, options);
        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) =>
            Engine.Send(Engine.Ancestors(this), methodName, value, value != null, options);
        public void SendMessageUpwards(string methodName, SendMessageOptions options) =>
            Engine.Send(Engine.Ancestors(this), methodName, null, false, options);

        // Unity 4 shortcuts.
        public Renderer renderer => GetComponent<Renderer>();
        public Collider2D collider2D => GetComponent<Collider2D>();
        public Animation animation => GetComponent<Animation>();
        public AudioSource audio => GetComponent<AudioSource>();
        public ParticleSystem particleSystem => GetComponent<ParticleSystem>();
        public Light light => GetComponent<Light>();
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go?.transform;
        public override string name { get => go.name; set => go.name = value; }
        public string tag { get => go.tag; set => go.tag = value; }

        public Component GetComponent(Type type) => go.GetComponent(type);
        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(string type) => go.GetComponent(type);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
            Engine.Descendants(go, includeInactive).SelectMany(o => o.components)
                .Where(c => c is T && !c.destroyed).Cast<T>().ToArray();

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) =>
            go.SendMessage(methodName, value, options);
        public void SendMessage(string methodName, SendMessageOptions options) => go.SendMessage(methodName, options);
        public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) =>
            go.BroadcastMessage(methodName, value, options);
        public void BroadcastMessage(string methodName, SendMessageOptions options) => go.BroadcastMessage(methodName, options);
        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) =>
            go.SendMessageUpwards(methodName, value, options);
        public void SendMessageUpwards(string methodName, SendMessageOptions options) => go.SendMessageUpwards(methodName, options);

        public Renderer renderer => go.renderer;
        public Collider2D collider2D => go.collider2D;
        public Animation animation => go.animation;
        public AudioSource audio => go.audio;
        public ParticleSystem particleSystem => go.particleSystem;
        public Light light => go.light;

        /// <summary>Engine components copy their own state here after Instantiate copied the fields.</summary>
        internal virtual void Cloned() { }
    }

    public class Behaviour : Component
    {
        bool enabledValue = true;
        internal bool awoken, started;
        public bool enabled
        {
            get => enabledValue;
            set
            {
                if (enabledValue == value) return;
                enabledValue = value;
                if (awoken && go.activeInHierarchy && !destroyed) Engine.Call(this, value ? "OnEnable" : "OnDisable");
            }
        }
        /// <summary>
        /// This is internal, so scripts cannot read it; Unity's Behaviour.isActiveAndEnabled is
        /// public.
        /// </summary>
        internal bool isActiveAndEnabled => enabledValue && !destroyed && go.activeInHierarchy && !go.prefab;
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time) => Engine.invokes.Add(new Engine.Invocation(this, methodName, time, -1));
        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Engine.invokes.Add(new Engine.Invocation(this, methodName, time, repeatRate));
        public void CancelInvoke() => Engine.invokes.RemoveAll(i => i.target == this);
        public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => i.target == this && i.method == methodName);
        public bool IsInvoking(string methodName) => Engine.invokes.Any(i => i.target == this && i.method == methodName);

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public Coroutine StartCoroutine(string methodName) => Engine.StartCoroutine(this, (IEnumerator)Engine.Invoke(this, methodName));
        public void StopAllCoroutines() => Engine.coroutines.RemoveAll(c => c.owner == this);

        public static void print(object message) => Debug.Log(message);
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitingOn;
        internal int frame;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds, until = float.NaN;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
    }

    /// <summary>
    /// The type passed in is dropped, and AddComponent never reads this attribute, so no required
    /// component is added; Unity adds any component that is required but not yet on the object when
    /// the component asking for it is added.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute { public RequireComponent(Type type) { } }
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
}
