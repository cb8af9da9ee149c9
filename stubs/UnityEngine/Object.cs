// Stand-in for UnityEngine.Object, GameObject and Component (engine stand-in; written from the game's callers).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName = "";
        internal bool destroyed;
        static int nextId;
        readonly int id = ++nextId;

        public Object() { }

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public int GetInstanceID() { return id; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object other ? this == other : ReferenceEquals(o, null) && destroyed; }
        public override int GetHashCode() { return id; }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { if (!IsNull(obj)) Engine.ScheduleDestroy(obj, t); }
        public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) Engine.DestroyNow(obj); }
        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            // A child object marks its hierarchy root here, whereas Unity only accepts root
            // objects and logs a warning for others.
            if (go != null) go.transform.root.gameObject.keepOnLoad = true;
        }

        public static Object Instantiate(Object original) { return Engine.Clone(original); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Clone(original); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            Object o = Engine.Clone(original);
            Transform t = (o as GameObject)?.transform ?? (o as Component)?.transform;
            if (t != null) { t.position = position; t.rotation = rotation; }
            return o;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in Engine.Objects())
                if (go.activeInHierarchy) { T c = go.GetComponent(typeof(T)) as T; if (c != null) return c; }
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.Objects().Where(go => go.activeInHierarchy).SelectMany(go => go.GetComponents<T>()).ToArray();
        }

        internal virtual Object ShallowCopy() { Object o = (Object)MemberwiseClone(); o.destroyed = false; return o; }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keepOnLoad;
        internal bool isAsset;
        internal bool active = true;
        Transform transformCache;
        /// <summary>
        /// Any string can be assigned as a tag here, whereas Unity throws a UnityException for a
        /// tag not defined in the project.
        /// </summary>
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            isAsset = Engine.buildingAsset;
            transformCache = new Transform();
            transformCache.gameObject = this;
            components.Add(transformCache);
            if (!isAsset) Engine.Register(this);
        }
        internal GameObject(bool noTransform) { }

        public Transform transform { get { return transformCache; } internal set { transformCache = value; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { return !destroyed && active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            if (!isAsset && was != activeInHierarchy) Engine.HierarchyActiveChanged(this, !was);
        }

        /// <summary>
        /// Plain string comparison, so an unknown tag just gives false, whereas Unity logs an error
        /// when the tag is not defined.
        /// </summary>
        public bool CompareTag(string t) { return tag == t; }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            if (!isAsset) Engine.ComponentAdded(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public Component GetComponent(string type)
        {
            foreach (Component c in components) if (!c.destroyed && c.GetType().Name == type) return c;
            return null;
        }
        public Component[] GetComponents(Type type) { return components.Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray(); }
        public T[] GetComponents<T>() { return components.Where(c => !c.destroyed && c is T).Cast<T>().ToArray(); }
        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>(false).FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }
        static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            list.AddRange(go.GetComponents<T>());
            foreach (Transform child in go.transform.children.ToArray()) Collect(child.gameObject, includeInactive, list);
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool found = false;
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour && !c.destroyed)
                    found |= Engine.Call(c, methodName, value == null ? new object[0] : new[] { value });
            if (!found && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                string trimmed = name.TrimStart('/');
                int slash = trimmed.IndexOf('/');
                string rootName = trimmed.Substring(0, slash);
                foreach (GameObject go in Engine.Objects())
                    if (go.transform.parent == null && go.name == rootName && go.activeInHierarchy)
                    {
                        Transform t = go.transform.Find(trimmed.Substring(slash + 1));
                        if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                    }
                return null;
            }
            foreach (GameObject go in Engine.Objects())
                if (go.name == name && go.activeInHierarchy) return go;
            return null;
        }

        public static GameObject FindWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
        public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }
        /// <summary>
        /// An undefined tag gives an empty array here, and null from FindWithTag, whereas Unity
        /// throws a UnityException.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.Objects().Where(go => go.tag == tag && go.activeInHierarchy).ToArray();
        }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Component : Object
    {
        internal GameObject owner;
        public GameObject gameObject { get { return owner; } internal set { owner = value; } }
        public Transform transform { get { return owner.transform; } }
        public override string name { get { return owner.name; } set { owner.name = value; } }
        public string tag { get { return owner.tag; } set { owner.tag = value; } }

        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public Component GetComponent(Type type) { return owner.GetComponent(type); }
        public Component[] GetComponents(Type type) { return owner.GetComponents(type); }
        public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return owner.GetComponentsInChildren<T>(includeInactive); }
        public bool CompareTag(string t) { return owner.tag == t; }
        public void SendMessage(string methodName) { owner.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { owner.SendMessage(methodName, value); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { owner.SendMessage(methodName, value, options); }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (this is MonoBehaviour mb && owner != null && !owner.isAsset && mb.awoken && owner.activeInHierarchy)
                    Engine.Call(this, value ? "OnEnable" : "OnDisable", new object[0]);
            }
        }
        public bool isActiveAndEnabled { get { return enabled && owner.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        /// <summary>
        /// Auto-property that starts false, unlike Unity, where useGUILayout defaults to true.
        /// </summary>
        public bool useGUILayout { get; set; }

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Engine.FindMethod(GetType(), methodName, value == null ? 0 : 1);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            IEnumerator routine = (IEnumerator)m.Invoke(this, value == null ? new object[0] : new[] { value });
            return Engine.StartCoroutine(this, routine, methodName);
        }
        public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, c => c.methodName == methodName); }
        public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutines(this, c => c.routine == routine); }
        public void StopCoroutine(Coroutine routine) { Engine.StopCoroutines(this, c => c == routine); }
        public void StopAllCoroutines() { Engine.StopCoroutines(this, c => true); }

        /// <summary>
        /// Runs as a coroutine on this behaviour, so StopAllCoroutines cancels it, unlike Unity,
        /// where only CancelInvoke stops an Invoke.
        /// </summary>
        public void Invoke(string methodName, float time) { StartCoroutine(Engine.InvokeLater(this, methodName, time)); }

        public static void print(object message) { Debug.Log(message); }

        internal override Object ShallowCopy()
        {
            MonoBehaviour m = (MonoBehaviour)base.ShallowCopy();
            m.awoken = m.started = false;
            return m;
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal bool done;
        internal object wait;
        internal int waitFrame;
        internal float waitStart;
        internal readonly Stack<IEnumerator> nested = new Stack<IEnumerator>();
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    public class UnityException : Exception
    {
        public UnityException() { }
        public UnityException(string message) : base(message) { }
    }
}
