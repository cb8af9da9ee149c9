// Stand-in for the Unity player's runtime (engine stand-in): object registry, messages, coroutines,
// instantiation, destruction, scene loading and the frame loop that the host drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();
        static string pendingLevel;
        internal static bool buildingAsset;
        internal static readonly string[] levels = { "Patch", "Menu", "Game" };

        /// <summary>Folder that holds Scenes/, Resources/ and the other editor assets.</summary>
        public static string AssetsPath = "Assets";
        /// <summary>Seconds of unscaled time one frame lasts.</summary>
        public static float FrameStep = 1f / 30f;
        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested;

        internal static IEnumerable<GameObject> Objects() { return objects.ToArray().Where(o => !o.destroyed); }

        /// <summary>Drops every object and all engine state (a fresh player).</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray()) MarkDestroyed(go);
            objects.Clear(); behaviours.Clear(); coroutines.Clear(); destroyQueue.Clear();
            pendingLevel = null; QuitRequested = false;
            Time.Reset(); Input.Reset();
            Application.loadedLevel = -1; Application.loadedLevelName = "";
        }

        internal static void Register(GameObject go) { objects.Add(go); }

        internal static void ComponentAdded(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                behaviours.Add(mb);
                if (c.gameObject.activeInHierarchy) Wake(mb);
            }
        }

        static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake", new object[0]);
            }
            if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable", new object[0]);
        }

        internal static void HierarchyActiveChanged(GameObject go, bool nowActive)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
                if (nowActive) Wake(mb);
                else
                {
                    if (mb.awoken && mb.enabled) Call(mb, "OnDisable", new object[0]);
                    StopCoroutines(mb, x => true);
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) HierarchyActiveChanged(child.gameObject, nowActive);
        }

        // ---- messages

        internal static MethodInfo FindMethod(Type type, string name, int argc)
        {
            string key = type.FullName + ":" + name + ":" + argc;
            if (methodCache.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length == argc) { found = m; break; }
            if (found == null && argc > 0) found = FindMethod(type, name, 0);
            methodCache[key] = found;
            return found;
        }

        /// <summary>Calls a method by name on a component, as Unity sends messages; an exception is logged.</summary>
        public static bool Call(Object target, string method, object[] args)
        {
            MethodInfo m = FindMethod(target.GetType(), method, args.Length);
            if (m == null) return false;
            try
            {
                object result = m.Invoke(target, m.GetParameters().Length == 0 ? new object[0] : args);
                if (result is IEnumerator routine && target is MonoBehaviour mb) StartCoroutine(mb, routine, null);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            return true;
        }

        /// <summary>Sends a message by name to every active MonoBehaviour (as plug-ins do with their callbacks).</summary>
        public static void Broadcast(string method, params object[] args)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (!mb.destroyed && mb.awoken && mb.gameObject.activeInHierarchy) Call(mb, method, args);
        }

        // ---- coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            Coroutine c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                c.done = true;
                return c;
            }
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (Coroutine c in coroutines.ToArray())
                if (c.owner == (object)owner && which(c)) { c.done = true; coroutines.Remove(c); }
        }

        internal static IEnumerator InvokeLater(MonoBehaviour owner, string method, float time)
        {
            yield return new WaitForSeconds(time);
            Call(owner, method, new object[0]);
        }

        static void Step(Coroutine c)
        {
            while (true)
            {
                IEnumerator current = c.nested.Count > 0 ? c.nested.Peek() : c.routine;
                bool more;
                try { more = current.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Finish(c); return; }
                if (!more)
                {
                    if (c.nested.Count > 0) { c.nested.Pop(); continue; }
                    Finish(c);
                    return;
                }
                object y = current.Current;
                if (y is IEnumerator inner) { c.nested.Push(inner); continue; }
                c.wait = y; c.waitFrame = Time.frameCount; c.waitStart = Time.time;
                return;
            }
        }

        static void Finish(Coroutine c) { c.done = true; coroutines.Remove(c); }

        static bool Ready(Coroutine c)
        {
            if (Time.frameCount <= c.waitFrame) return false;
            switch (c.wait)
            {
                case WaitForSeconds w: return Time.time >= c.waitStart + w.seconds;
                case WWW www: return www.Wait(1000); // a slow request holds a frame a second at most; the frames go on without it
                case Coroutine other: return other.done;
                case AsyncOperation op: return op.isDone;
                // Every other yielded value, null included, resumes at this single point after
                // Update on a later frame; in Unity, WaitForEndOfFrame resumes after rendering and
                // WaitForFixedUpdate after the physics step.
                default: return true;
            }
        }

        // ---- instantiate and destroy

        internal static Object Clone(Object original)
        {
            if (original is GameObject go) return CloneTree(go);
            if (original is Component comp)
            {
                GameObject copy = CloneTree(comp.gameObject);
                return copy.components[comp.gameObject.components.IndexOf(comp)];
            }
            return original.ShallowCopy();
        }

        static GameObject CloneTree(GameObject source)
        {
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<GameObject> made = new List<GameObject>();
            GameObject root = CopyObject(source, null, map, made);
            root.name = source.name + "(Clone)";
            foreach (GameObject g in made)
                foreach (Component c in g.components)
                    if (!(c is Transform)) FixFields(c, c.GetType(), map);
            Adopt(made);
            return root;
        }

        /// <summary>Puts built objects into the scene and wakes their active behaviours.</summary>
        internal static void Adopt(List<GameObject> made)
        {
            foreach (GameObject g in made) { g.isAsset = false; Register(g); }
            foreach (GameObject g in made)
                foreach (Component c in g.components.ToArray())
                    if (c is MonoBehaviour mb) { behaviours.Add(mb); if (g.activeInHierarchy && !mb.destroyed) Wake(mb); }
        }

        static GameObject CopyObject(GameObject src, Transform parent, Dictionary<object, object> map, List<GameObject> made)
        {
            GameObject g = new GameObject(true) { name = src.name, tag = src.tag, layer = src.layer, active = src.active };
            map[src] = g;
            made.Add(g);
            foreach (Component c in src.components)
            {
                // Each copy starts as a copy of every field, private and non-serialized ones
                // included, whereas Unity's Instantiate copies only serialized data; the
                // references inside are remapped afterwards by FixFields.
                Component copy = (Component)c.ShallowCopy();
                copy.gameObject = g;
                map[c] = copy;
                g.components.Add(copy);
                if (copy is Transform t) g.transform = t;
            }
            if (parent != null) g.transform.SetParentRaw(parent);
            foreach (Transform child in src.transform.children) CopyObject(child.gameObject, g.transform, map, made);
            return g;
        }

        static void FixFields(object target, Type type, Dictionary<object, object> map)
        {
            for (Type t = type; t != null && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly && f.FieldType.IsValueType) continue;
                    object v = f.GetValue(target);
                    if (v is Delegate) { f.SetValue(target, null); continue; }
                    object fixedValue = FixValue(v, map);
                    if (!ReferenceEquals(v, fixedValue)) f.SetValue(target, fixedValue);
                }
        }

        static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        static object FixValue(object v, Dictionary<object, object> map)
        {
            if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
            if (map.TryGetValue(v, out object mapped)) return mapped;
            if (v is Object) return v;
            if (v is Array array)
            {
                Array copy = (Array)array.Clone();
                map[v] = copy;
                for (int i = 0; i < copy.Length; i++) copy.SetValue(FixValue(copy.GetValue(i), map), i);
                return copy;
            }
            if (v is IList list && v.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(v.GetType());
                map[v] = copy;
                foreach (object item in list) copy.Add(FixValue(item, map));
                return copy;
            }
            if (!v.GetType().IsValueType && v.GetType().IsDefined(typeof(SerializableAttribute), false) && !(v is Delegate))
            {
                object copy = memberwiseClone.Invoke(v, null);
                map[v] = copy;
                FixFields(copy, copy.GetType(), map);
                return copy;
            }
            return v;
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            // An asset (or a component on one) is marked destroyed at once, with its whole tree,
            // and is not queued; Unity's Destroy refuses to destroy an asset and logs an error
            // instead.
            if (obj is GameObject g && g.isAsset || obj is Component c && c.gameObject.isAsset) { MarkDestroyed(obj); return; }
            destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            // A Transform passed here takes its whole GameObject with it, where Unity refuses to
            // destroy a Transform component and logs an error asking for the GameObject instead.
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                bool active = go.activeInHierarchy;
                foreach (Component c in go.components.ToArray()) DestroyComponent(c, active);
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                go.destroyed = true;
                objects.Remove(go);
            }
            else if (obj is Transform t) DestroyNow(t.gameObject);
            else if (obj is Component comp)
            {
                DestroyComponent(comp, comp.gameObject.activeInHierarchy);
                comp.gameObject.components.Remove(comp);
            }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c, bool active)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour mb)
            {
                if (mb.awoken && active && mb.enabled) Call(mb, "OnDisable", new object[0]);
                if (mb.awoken) Call(mb, "OnDestroy", new object[0]);
                StopCoroutines(mb, x => true);
                behaviours.Remove(mb);
            }
            c.destroyed = true;
        }

        static void MarkDestroyed(Object obj)
        {
            obj.destroyed = true;
            if (obj is GameObject go)
            {
                foreach (Component c in go.components) c.destroyed = true;
                foreach (Transform child in go.transform.children) MarkDestroyed(child.gameObject);
            }
        }

        // ---- scenes

        internal static void RequestLevel(string name) { pendingLevel = name; }

        /// <summary>Unloads the current scene (all but DontDestroyOnLoad objects) and builds Assets/Scenes/name.txt.</summary>
        public static void LoadLevelNow(string name)
        {
            pendingLevel = null;
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
            Application.loadedLevel = Array.IndexOf(levels, name);
            Application.loadedLevelName = name;
            SceneReader.Build(File.ReadAllLines(Path.Combine(AssetsPath, "Scenes", name + ".txt")), false);
            Debug.Log("Level loaded: " + name);
            Broadcast("OnLevelWasLoaded", Application.loadedLevel);
        }

        // ---- the frame

        /// <summary>Runs one frame: Starts, Update, coroutines, animation, LateUpdate, OnGUI, destroys, level load.</summary>
        public static void Frame()
        {
            Time.Advance(FrameStep);
            Input.BeginFrame();
            RunStarts();
            // Physics steps once per frame by that frame's delta, and no FixedUpdate message is
            // sent; Unity runs FixedUpdate and physics on a fixed timestep, possibly several times
            // in one frame.
            Physics.Step(Time.deltaTime);
            ForEachLive("Update");
            foreach (Coroutine c in coroutines.ToArray())
                if (!c.done && c.owner.gameObject.activeInHierarchy && Ready(c)) Step(c);
            foreach (GameObject go in Objects())
                if (go.activeInHierarchy)
                    foreach (Animation a in go.GetComponents<Animation>()) a.Advance(Time.deltaTime);
            ForEachLive("LateUpdate");
            // OnGUI is sent once per frame here, whereas Unity sends it at least twice (layout and
            // repaint) and again for each input event.
            ForEachLive("OnGUI");
            // Queued destroys run only after LateUpdate and OnGUI, whereas Unity carries out a
            // delayed Destroy after the Update loop and before rendering.
            foreach (KeyValuePair<Object, float> d in destroyQueue.ToArray())
                if (d.Value <= Time.time) { destroyQueue.Remove(d); DestroyNow(d.Key); }
            if (pendingLevel != null) LoadLevelNow(pendingLevel);
        }

        static void RunStarts()
        {
            bool again = true;
            while (again)
            {
                again = false;
                foreach (MonoBehaviour mb in behaviours.ToArray())
                    if (!mb.started && mb.awoken && !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy)
                    {
                        mb.started = true;
                        again = true;
                        Call(mb, "Start", new object[0]);
                    }
            }
        }

        static void ForEachLive(string method)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.started && !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, method, new object[0]);
        }
    }
}
