// Stand-in for Unity's object model (UnityEngine.Object, GameObject, Component, Behaviour, MonoBehaviour),
// not the engine itself: it keeps the objects, their components and the messages Unity sends them, by reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Unity's HideFlags names flags such as hiding an object from the hierarchy or not saving it,
    /// but this stub's enum has no members. A hideFlags value set on an object is only held here
    /// and has no effect on finding or destroying it.
    /// </summary>
    public enum HideFlags { }

    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public class Object
    {
        static int s_NextId = 1;
        internal string m_UEName = "";
        internal bool m_UEDestroyed;
        internal bool m_UEDontDestroy;
        readonly int m_UEId;

        public Object() { m_UEId = s_NextId++; }

        public string name
        {
            get { var c = this as Component; return c != null && c.m_UEGameObject != null ? c.m_UEGameObject.m_UEName : m_UEName; }
            set { var c = this as Component; if (c != null && c.m_UEGameObject != null) c.m_UEGameObject.m_UEName = value; else m_UEName = value; }
        }

        public HideFlags hideFlags { get; set; }

        public int GetInstanceID() { return m_UEId; }

        public override int GetHashCode() { return m_UEId; }

        public override bool Equals(object other)
        {
            var o = other as Object;
            if (other != null && o == null) return false;
            return this == o;
        }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        static bool IsNull(Object o) { return (object)o == null || o.m_UEDestroyed; }

        public static bool operator ==(Object x, Object y)
        {
            bool xn = IsNull(x), yn = IsNull(y);
            if (xn || yn) return xn && yn;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) { return !(x == y); }

        public static implicit operator bool(Object exists) { return !IsNull(exists); }

        // ---- creation and destruction ----

        public static Object Instantiate(Object original) { return Cloner.Clone(original, null, null); }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Cloner.Clone(original, position, rotation);
        }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            EngineLoop.ScheduleDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }

        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            // allowDestroyingAssets is ignored here, so an asset object is destroyed like any
            // other. Unity refuses to destroy an asset unless that argument is true.
            if (IsNull(obj)) return;
            DestroyNow(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (IsNull(obj)) return;
            var go = obj as GameObject;
            if (go != null) { go.DestroyGameObject(); return; }
            var c = obj as Component;
            if (c != null)
            {
                if (c is Transform) { Debug.LogError("Destroying the transform component is not permitted."); return; }
                c.DestroyComponent();
                return;
            }
            obj.m_UEDestroyed = true;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            if (IsNull(target)) return;
            var t = Cloner.TransformOf(target);
            if (t != null) t.root.gameObject.m_UEDontDestroy = true;
            else target.m_UEDontDestroy = true;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var l = new List<T>();
            foreach (var o in FindAll(typeof(T), false)) l.Add((T)o);
            return l.ToArray();
        }

        internal static IEnumerable<Object> FindAll(Type type, bool includeInactive)
        {
            foreach (var go in GameObject.s_UEAll.ToArray())
            {
                if (go.m_UEDestroyed || go.m_UEIsAsset) continue;
                if (!includeInactive && !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) { yield return go; continue; }
                foreach (var c in go.m_UEComponents.ToArray())
                {
                    if (c.m_UEDestroyed || !type.IsInstanceOfType(c)) continue;
                    var b = c as Behaviour;
                    if (!includeInactive && b != null && !b.enabled) continue;
                    yield return c;
                }
            }
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> s_UEAll = new List<GameObject>();
        internal readonly List<Component> m_UEComponents = new List<Component>();
        internal bool m_UEActiveSelf = true;
        internal bool m_UEPlaceholder;
        internal readonly List<Type> m_UERemoved = new List<Type>();   // components destroyed on a placeholder: not added again
        internal bool m_UEIsAsset;
        Transform m_UETransform;
        string m_UETag = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false) { }

        internal GameObject(string name, bool asset)
        {
            m_UEName = name;
            m_UEIsAsset = asset;
            m_UETransform = (Transform)AttachComponent(typeof(Transform));
            s_UEAll.Add(this);
        }

        internal static GameObject NewPlaceholder(string name, Transform parent)
        {
            var go = new GameObject(name, parent != null && parent.gameObject.m_UEIsAsset);
            go.m_UEPlaceholder = true;
            if (parent != null) go.transform.SetParent(parent, false);
            return go;
        }

        public Transform transform { get { return m_UETransform; } }
        public GameObject gameObject { get { return this; } }

        /// <summary>
        /// Any string is kept as the tag here, and null becomes "Untagged". Unity rejects a tag
        /// that is not defined in the project.
        /// </summary>
        public string tag { get { return m_UETag; } set { m_UETag = value ?? "Untagged"; } }
        /// <summary>
        /// Any int is held as the layer here, unlike Unity, which only accepts layers in the range
        /// 0 to 31.
        /// </summary>
        public int layer { get; set; }
        public bool isStatic { get; set; }

        public bool CompareTag(string tag) { return m_UETag == tag; }

        public bool activeSelf { get { return m_UEActiveSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                if (m_UEDestroyed) return false;
                for (var t = m_UETransform; t != null; t = t.m_UEParent)
                    if (!t.m_UEGameObject.m_UEActiveSelf) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (m_UEDestroyed || m_UEActiveSelf == value) return;
            bool was = activeInHierarchy;
            m_UEActiveSelf = value;
            bool now = activeInHierarchy;
            if (was != now) ActiveChanged(now);
        }

        // sends Awake/OnEnable or OnDisable down the part of the hierarchy whose state changed
        internal void ActiveChanged(bool now)
        {
            if (m_UEIsAsset) return;
            foreach (var c in m_UEComponents.ToArray())
            {
                var mb = c as MonoBehaviour;
                if (mb == null || mb.m_UEDestroyed) continue;
                if (now)
                {
                    if (!mb.m_UEAwoken) { mb.m_UEAwoken = true; Messages.Call(mb, "Awake"); }
                    if (mb.enabled && !mb.m_UEDestroyed && activeInHierarchy) Messages.Call(mb, "OnEnable");
                }
                else
                {
                    if (mb.enabled && mb.m_UEAwoken) Messages.Call(mb, "OnDisable");
                    EngineLoop.StopCoroutinesOf(mb);
                }
            }
            foreach (var ch in m_UETransform.m_UEChildren.ToArray())
                if (ch.m_UEGameObject.m_UEActiveSelf && activeInHierarchy == now) ch.m_UEGameObject.ActiveChanged(now);
        }

        // ---- components ----

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(string className)
        {
            var t = Messages.FindType(className);
            if (t == null) { Debug.LogError("AddComponent: class '" + className + "' not found"); return null; }
            return AddComponent(t);
        }

        public Component AddComponent(Type componentType) { return AddComponent(componentType, true); }

        internal Component AddComponent(Type componentType, bool fillFields)
        {
            if (componentType == null || !typeof(Component).IsAssignableFrom(componentType)) return null;
            componentType = Messages.Concrete(componentType);
            if (componentType == null) return null;
            if (componentType == typeof(Transform)) return m_UETransform;
            foreach (RequireComponent rc in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (req != null && req != componentType && GetComponentNoAdd(req) == null) AddComponent(req, fillFields);
            var c = AttachComponent(componentType);
            var mb = c as MonoBehaviour;
            if (mb != null)
            {
                if (fillFields) Placeholders.FillFields(mb);
                if (!m_UEIsAsset && activeInHierarchy && !mb.m_UEDestroyed)
                {
                    mb.m_UEAwoken = true;
                    Messages.Call(mb, "Awake");
                    if (mb.enabled && !mb.m_UEDestroyed && activeInHierarchy) Messages.Call(mb, "OnEnable");
                }
            }
            return c;
        }

        internal Component AttachComponent(Type componentType)
        {
            Component.s_UEPending = this;
            Component c;
            try { c = (Component)Activator.CreateInstance(componentType, true); }
            catch (TargetInvocationException e) { Component.s_UEPending = null; throw e.InnerException ?? e; }
            Component.s_UEPending = null;
            c.m_UEGameObject = this;
            m_UEComponents.Add(c);
            var mb = c as MonoBehaviour;
            if (mb != null && !m_UEIsAsset) EngineLoop.Register(mb);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            if (m_UEDestroyed || type == null) return null;
            var found = GetComponentNoAdd(type);
            if (found != null) return found;
            // Unity answers null for a missing component. A placeholder here instead adds a
            // component of the asked type, filling its serialized fields, unless one of that type
            // was destroyed on it before. A lookup on an object that Find made up therefore
            // usually comes back with a new component rather than null.
            if (m_UEPlaceholder && typeof(Component).IsAssignableFrom(type) && !WasRemoved(type)) return AddComponent(type, true);
            return null;
        }

        // A component that the placeholder held and that was destroyed is gone, as on the prefab's object.
        internal bool WasRemoved(Type type)
        {
            foreach (var t in m_UERemoved)
                if (type.IsAssignableFrom(t)) return true;
            return false;
        }

        internal Component GetComponentNoAdd(Type type)
        {
            foreach (var c in m_UEComponents)
                if (!c.m_UEDestroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T[] GetComponents<T>() { return Messages.Cast<T>(GetComponents(typeof(T))); }

        public Component[] GetComponents(Type type)
        {
            var l = new List<Component>();
            foreach (var c in m_UEComponents)
                if (!c.m_UEDestroyed && type.IsInstanceOfType(c)) l.Add(c);
            return l.ToArray();
        }

        public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T), false); }

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            foreach (var t in m_UETransform.AllInHierarchy())
            {
                var g = t.m_UEGameObject;
                if (!includeInactive && !g.activeInHierarchy) continue;
                foreach (var c in g.m_UEComponents)
                    if (!c.m_UEDestroyed && type.IsInstanceOfType(c)) return c;
            }
            // The same fallback applies after the whole hierarchy was searched: the new component
            // goes on the placeholder itself, not on a child. Unity would return null.
            if (m_UEPlaceholder && typeof(Component).IsAssignableFrom(type) && !WasRemoved(type)) return AddComponent(type, true);
            return null;
        }

        public T[] GetComponentsInChildren<T>() { return Messages.Cast<T>(GetComponentsInChildren(typeof(T), false)); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return Messages.Cast<T>(GetComponentsInChildren(typeof(T), includeInactive)); }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            var l = new List<Component>();
            foreach (var t in m_UETransform.AllInHierarchy())
            {
                var g = t.m_UEGameObject;
                if (!includeInactive && !g.activeInHierarchy) continue;
                foreach (var c in g.m_UEComponents)
                    if (!c.m_UEDestroyed && type.IsInstanceOfType(c)) l.Add(c);
            }
            return l.ToArray();
        }

        // Unity 4's shortcut properties
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }

        // ---- messages ----

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!Messages.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        // ---- finding ----

        // Finds an active object by name or by path from a root ("A/B/C"). A find that finds nothing
        // answers a new blank placeholder of that name, standing in for what the scene held.
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            // Unity's GameObject.Find returns only active objects and gives null when none
            // matches. This stub falls back to an inactive object of that name, and when neither
            // search finds one it builds placeholders below instead of returning null.
            var found = FindExisting(name, true) ?? FindExisting(name, false);
            if (found != null) return found;
            string path = name.TrimStart('/');
            if (path.Length == 0) return null;
            string[] parts = path.Split('/');
            // under a blank parent, as the scene held it (screens reach the grid or table above a found item)
            if (parts.Length == 1) return NewPlaceholder(path, NewPlaceholder("(" + path + ")", null).transform);
            // the deepest part of the path that exists gets the missing rest as placeholder children
            string lead = name.StartsWith("/") ? "/" : "";
            for (int k = parts.Length - 1; k >= 1; k--)
            {
                string prefix = lead + string.Join("/", parts, 0, k);
                var g = FindExisting(prefix, true) ?? FindExisting(prefix, false);
                if (g != null) return g.m_UETransform.Find(string.Join("/", parts, k, parts.Length - k)).gameObject;
            }
            return NewPlaceholder(parts[0], null).m_UETransform.Find(string.Join("/", parts, 1, parts.Length - 1)).gameObject;
        }

        internal static GameObject FindExisting(string name, bool activeOnly)
        {
            if (name.IndexOf('/') < 0)
            {
                foreach (var g in s_UEAll)
                    if (!g.m_UEDestroyed && !g.m_UEIsAsset && g.m_UEName == name && (!activeOnly || g.activeInHierarchy)) return g;
                return null;
            }
            bool fromRoot = name.StartsWith("/");
            string path = name.TrimStart('/');
            string[] parts = path.Split('/');
            foreach (var g in s_UEAll)
            {
                if (g.m_UEDestroyed || g.m_UEIsAsset || g.m_UEName != parts[parts.Length - 1]) continue;
                if (activeOnly && !g.activeInHierarchy) continue;
                var t = g.m_UETransform;
                bool ok = true;
                for (int i = parts.Length - 2; i >= 0; i--)
                {
                    t = t.m_UEParent;
                    if (t == null || t.m_UEGameObject.m_UEName != parts[i]) { ok = false; break; }
                }
                if (ok && (!fromRoot || t.m_UEParent == null)) return g;
            }
            return null;
        }

        internal void DestroyGameObject()
        {
            if (m_UEDestroyed) return;
            foreach (var ch in m_UETransform.m_UEChildren.ToArray()) ch.m_UEGameObject.DestroyGameObject();
            bool wasActive = activeInHierarchy && !m_UEIsAsset;
            foreach (var c in m_UEComponents.ToArray())
            {
                var mb = c as MonoBehaviour;
                if (mb == null) continue;
                if (wasActive && mb.enabled && mb.m_UEAwoken) Messages.Call(mb, "OnDisable");
            }
            foreach (var c in m_UEComponents.ToArray())
            {
                var mb = c as MonoBehaviour;
                if (mb != null && mb.m_UEAwoken) Messages.Call(mb, "OnDestroy");
            }
            foreach (var c in m_UEComponents.ToArray())
            {
                c.m_UEDestroyed = true;
                var mb = c as MonoBehaviour;
                if (mb != null) EngineLoop.Unregister(mb);
            }
            if (m_UETransform.m_UEParent != null) m_UETransform.m_UEParent.m_UEChildren.Remove(m_UETransform);
            m_UETransform.m_UEParent = null;
            m_UEDestroyed = true;
            s_UEAll.Remove(this);
        }
    }

    public class Component : Object
    {
        [ThreadStatic] internal static GameObject s_UEPending;
        internal GameObject m_UEGameObject;

        public Component() { m_UEGameObject = s_UEPending; }

        public GameObject gameObject { get { return m_UEGameObject; } }
        public Transform transform { get { return m_UEGameObject != null ? m_UEGameObject.transform : null; } }

        public T GetComponent<T>() { return m_UEGameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return m_UEGameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return m_UEGameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return m_UEGameObject.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_UEGameObject.GetComponentsInChildren<T>(includeInactive); }

        // Unity 4's shortcut properties
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }

        internal void DestroyComponent()
        {
            if (m_UEDestroyed) return;
            var mb = this as MonoBehaviour;
            if (mb != null)
            {
                if (mb.enabled && mb.m_UEAwoken && m_UEGameObject != null && m_UEGameObject.activeInHierarchy) Messages.Call(mb, "OnDisable");
                if (mb.m_UEAwoken) Messages.Call(mb, "OnDestroy");
                EngineLoop.Unregister(mb);
            }
            m_UEDestroyed = true;
            if (m_UEGameObject != null && m_UEGameObject.m_UEPlaceholder) m_UEGameObject.m_UERemoved.Add(GetType());
            if (m_UEGameObject != null) m_UEGameObject.m_UEComponents.Remove(this);
        }
    }

    public class Behaviour : Component
    {
        internal bool m_UEEnabled = true;

        public bool enabled
        {
            get { return m_UEEnabled; }
            set
            {
                if (m_UEEnabled == value) return;
                m_UEEnabled = value;
                var mb = this as MonoBehaviour;
                if (mb == null || mb.m_UEDestroyed || !mb.m_UEAwoken || m_UEGameObject == null || !m_UEGameObject.activeInHierarchy) return;
                Messages.Call(mb, value ? "OnEnable" : "OnDisable");
            }
        }

        public bool isActiveAndEnabled { get { return m_UEEnabled && m_UEGameObject != null && m_UEGameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_UEAwoken;
        internal bool m_UEStarted;

        public void Invoke(string methodName, float time) { EngineLoop.AddInvoke(this, methodName, time, -1f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { EngineLoop.AddInvoke(this, methodName, time, repeatRate); }
        public void CancelInvoke() { EngineLoop.CancelInvoke(this, null); }
        public void CancelInvoke(string methodName) { EngineLoop.CancelInvoke(this, methodName); }
        public bool IsInvoking(string methodName) { return EngineLoop.IsInvoking(this, methodName); }

        public Coroutine StartCoroutine(IEnumerator routine) { return EngineLoop.StartCoroutine(this, routine, null); }

        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            var m = Messages.Find(GetType(), methodName, value);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            var r = m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value }) as IEnumerator;
            if (r == null) return null;
            return EngineLoop.StartCoroutine(this, r, methodName);
        }

        public void StopCoroutine(string methodName) { EngineLoop.StopCoroutine(this, methodName, null, null); }
    }

    // Messages that Unity sends by name: found by reflection, private methods too, as Unity does.
    internal static class Messages
    {
        static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> s_Cache = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();
        static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();

        internal static MethodInfo[] Methods(Type type, string name)
        {
            Dictionary<string, MethodInfo[]> byName;
            if (!s_Cache.TryGetValue(type, out byName)) s_Cache[type] = byName = new Dictionary<string, MethodInfo[]>();
            MethodInfo[] r;
            if (byName.TryGetValue(name, out r)) return r;
            var l = new List<MethodInfo>();
            var seen = new HashSet<string>();
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    string sig = m.GetParameters().Length.ToString();
                    foreach (var p in m.GetParameters()) sig += "," + p.ParameterType.FullName;
                    if (seen.Add(sig)) l.Add(m);
                }
            return byName[name] = l.ToArray();
        }

        internal static MethodInfo Find(Type type, string name, object arg)
        {
            MethodInfo zero = null;
            foreach (var m in Methods(type, name))
            {
                var ps = m.GetParameters();
                if (ps.Length == 1 && (arg == null ? !ps[0].ParameterType.IsValueType || Nullable.GetUnderlyingType(ps[0].ParameterType) != null : ps[0].ParameterType.IsInstanceOfType(arg))) return m;
                if (ps.Length == 0 && zero == null) zero = m;
            }
            if (zero == null && arg == null)
                foreach (var m in Methods(type, name))
                    if (m.GetParameters().Length == 1) return m;
            return zero;
        }

        // calls a lifecycle message (no argument); an IEnumerator result runs as a coroutine (Start, ...)
        internal static void Call(MonoBehaviour mb, string name)
        {
            var ms = Methods(mb.GetType(), name);
            if (ms.Length == 0) return;
            MethodInfo m = null;
            foreach (var x in ms) if (x.GetParameters().Length == 0) { m = x; break; }
            if (m == null) return;
            Invoke(mb, m, null);
        }

        internal static void Invoke(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            object r;
            try { r = m.Invoke(m.IsStatic ? null : mb, args); }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return;
            }
            var en = r as IEnumerator;
            if (en != null && !mb.m_UEDestroyed) EngineLoop.StartCoroutine(mb, en, m.Name);
        }

        // as Unity: inactive objects get no messages; disabled scripts do
        internal static bool Send(GameObject go, string name, object value)
        {
            bool any = false;
            if (!go.activeInHierarchy) return false;
            foreach (var c in go.m_UEComponents.ToArray())
            {
                var mb = c as MonoBehaviour;
                if (mb == null || mb.m_UEDestroyed) continue;
                var m = Find(mb.GetType(), name, value);
                if (m == null) continue;
                any = true;
                Invoke(mb, m, m.GetParameters().Length == 0 ? null : new[] { value });
            }
            return any;
        }

        internal static Type FindType(string name)
        {
            Type t;
            if (s_Types.TryGetValue(name, out t)) return t;
            foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types; }
                foreach (var x in types)
                    if (x != null && (x.Name == name || x.FullName == name) && typeof(Component).IsAssignableFrom(x)) { t = x; break; }
                if (t != null) break;
            }
            s_Types[name] = t;
            return t;
        }

        // the type actually added for an abstract or base component type
        internal static Type Concrete(Type t)
        {
            // Unity does not add a component of an abstract type such as Renderer or Collider.
            // This stub swaps in MeshRenderer and BoxCollider instead, so GetComponent<Renderer>()
            // on a placeholder gets a MeshRenderer.
            if (t == typeof(Renderer)) return typeof(MeshRenderer);
            if (t == typeof(Collider)) return typeof(BoxCollider);
            if (t.IsAbstract || t.IsInterface || t.ContainsGenericParameters) return null;
            if (t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)) return null;
            return t;
        }

        internal static T[] Cast<T>(Component[] cs)
        {
            var r = new T[cs.Length];
            for (int i = 0; i < cs.Length; i++) r[i] = (T)(object)cs[i];
            return r;
        }
    }
}
