// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component, Transform,
// Behaviour, MonoBehaviour): a plain in-process replacement so the project's scripts run on .NET.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        static int nextId = 1;
        readonly int id = nextId++;
        string objectName = "";
        internal bool destroyed;

        public virtual string name { get => objectName; set => objectName = value; }
        public override string ToString() => name + " (" + GetType().Name + ")";
        public override int GetHashCode() => id;
        public override bool Equals(object other) => other is Object o ? ReferenceEquals(this, o) : other == null && !Alive(this);

        internal static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static implicit operator bool(Object o) => Alive(o);
        public static bool operator ==(Object a, Object b)
        {
            if (!Alive(a)) return !Alive(b);
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t)
        {
            if (!Alive(obj)) return;
            if (t > 0f) { Player.After(t, () => Destroy(obj)); return; }
            Player.pendingDestroy.Add(obj);
        }
        internal static void DestroyNow(Object obj)
        {
            if (!Alive(obj)) return;
            if (obj is GameObject go) go.DestroyTree();
            else if (obj is Component c) c.DestroyComponent();
            else obj.destroyed = true;
        }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is Component c ? c.gameObject : target as GameObject;
            // As in Unity, only a root object is kept across loads; a child stays with its scene.
            if (go && go.transform.parent == null) go.SetScene(SceneManager.dontDestroyScene);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Instantiate((Object)original, parent);
        public static Object Instantiate(Object original, Transform parent)
        {
            GameObject source = original is Component c ? c.gameObject : (GameObject)original;
            GameObject copy = Cloner.Clone(source, parent);
            if (original is Component comp)
                return copy.components[source.components.IndexOf(comp)];
            return copy;
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType<T>(false);
        /// <summary>
        /// Only components are searched here, so asking for GameObject gives an empty array, while
        /// Unity returns the active GameObjects.
        /// </summary>
        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object =>
            GameObject.all.Where(g => Alive(g) && (includeInactive || g.activeInHierarchy))
                .SelectMany(g => g.components).Where(c => Alive(c)).OfType<T>().ToArray();
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        /// <summary>
        /// Only one required type fits in each attribute here; Unity also has constructors taking
        /// two or three types.
        /// </summary>
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        bool active = true;
        internal Scene sceneOf;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            sceneOf = SceneManager.GetActiveScene();
            all.Add(this);
            // Every new object gets a RectTransform here, and AddComponent swaps Transform for it
            // too, whereas Unity gives a plain Transform unless a RectTransform is asked for.
            AddComponent(typeof(RectTransform));
            foreach (Type t in components) AddComponent(t);
        }

        public Transform transform => (Transform)components[0];
        public string tag { get; set; } = "Untagged";
        public bool activeSelf => active;
        public bool activeInHierarchy => Alive(this) && active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public Scene scene => transform.root.gameObject.sceneOf;
        public bool CompareTag(string t) => tag == t;

        internal void SetActiveSilently(bool value) => active = value;
        internal void SetScene(Scene s) { foreach (Transform t in transform.SelfAndDescendants()) t.gameObject.sceneOf = s; }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool wasActive = activeInHierarchy;
            active = value;
            bool nowActive = activeInHierarchy;
            if (wasActive == nowActive) return;
            foreach (Transform t in transform.SelfAndDescendants().ToList())
            {
                GameObject g = t.gameObject;
                if (!g.activeSelf) continue;
                if (t != transform && !(t.parent.gameObject.activeInHierarchy || !nowActive)) continue;
                foreach (Component c in g.components.ToList())
                    if (c is Behaviour b) { if (nowActive) b.Activated(); else b.Deactivated(); }
            }
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform)) type = typeof(RectTransform);
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(req.m_Type0) == null && !type.IsAssignableFrom(req.m_Type0)) AddComponent(req.m_Type0);
            Component c = (Component)Activator.CreateInstance(type, true);
            c.Attach(this);
            components.Add(c);
            if (c is Behaviour b && activeInHierarchy) b.Activated();
            return c;
        }

        public Component GetComponent(Type type) => components.FirstOrDefault(c => Alive(c) && type.IsInstanceOfType(c));
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public T[] GetComponents<T>() => components.Where(c => Alive(c)).OfType<T>().ToArray();
        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) =>
            transform.SelfAndDescendants().Where(t => includeInactive || t.gameObject.activeInHierarchy)
                .SelectMany(t => t.gameObject.GetComponents<T>()).ToArray();
        public T[] GetComponentsInParent<T>() => GetComponentsInParent<T>(false);
        public T[] GetComponentsInParent<T>(bool includeInactive)
        {
            var found = new List<T>();
            for (Transform t = transform; t != null; t = t.parent)
                if (includeInactive || t.gameObject.activeInHierarchy) found.AddRange(t.gameObject.GetComponents<T>());
            return found.ToArray();
        }

        /// <summary>
        /// Only exact names are matched here; Unity also reads a name containing '/' as a path
        /// through the hierarchy.
        /// </summary>
        public static GameObject Find(string name) => all.FirstOrDefault(g => Alive(g) && g.activeInHierarchy && g.name == name);

        internal void DestroyTree()
        {
            if (!Alive(this)) return;
            if (activeInHierarchy)
                foreach (Behaviour b in GetComponentsInChildren<Behaviour>(true)) b.Deactivated();
            foreach (Transform t in transform.SelfAndDescendants().Reverse().ToList())
            {
                foreach (Component c in t.gameObject.components.ToList()) c.DestroyComponent();
                t.gameObject.destroyed = true;
                all.Remove(t.gameObject);
            }
            transform.parentInternal?.children.Remove(transform);
        }
    }

    public class Component : Object
    {
        GameObject owner;
        internal virtual void Attach(GameObject go) { owner = go; }
        public GameObject gameObject => owner;
        public Transform transform => owner.transform;
        public override string name { get => owner.name; set => owner.name = value; }
        public Component GetComponent(Type type) => owner.GetComponent(type);
        public T GetComponent<T>() => owner.GetComponent<T>();
        public T[] GetComponents<T>() => owner.GetComponents<T>();
        public T GetComponentInChildren<T>() => owner.GetComponentInChildren<T>();
        public T GetComponentInChildren<T>(bool includeInactive) => owner.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>() => owner.GetComponentsInChildren<T>();
        public T[] GetComponentsInParent<T>() => owner.GetComponentsInParent<T>();

        internal virtual void DestroyComponent()
        {
            if (!Alive(this)) return;
            if (this is Behaviour b) b.Deactivated();
            if (this is MonoBehaviour m && m.awoken) m.CallMessage("OnDestroy");
            destroyed = true;
            if (Alive(owner) && !(this is Transform)) owner.components.Remove(this);
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        internal bool awoken, running;
        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (!gameObject.activeInHierarchy) return;
                if (value) Activated(); else Deactivated();
            }
        }
        public bool isActiveAndEnabled => running;
        internal void SetEnabledSilently(bool value) => isEnabled = value;

        internal virtual void Activated()
        {
            if (!Alive(this)) return;
            if (!awoken) { awoken = true; OnAwake(); }
            if (!isEnabled || running || !gameObject.activeInHierarchy) return;
            running = true;
            OnEnabled();
        }
        internal virtual void Deactivated()
        {
            if (!running) return;
            running = false;
            OnDisabled();
        }
        internal virtual void OnAwake() { }
        internal virtual void OnEnabled() { }
        internal virtual void OnDisabled() { }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentInternal;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition { get; set; }
        public Vector3 position
        {
            // World position is just the sum of local positions up the chain; unlike Unity,
            // rotation and scale never enter it.
            get => parentInternal == null ? localPosition : parentInternal.position + localPosition;
            set => localPosition = parentInternal == null ? value : value - parentInternal.position;
        }
        public Vector3 eulerAngles { get; set; }

        public Transform parent { get => parentInternal; set => SetParent(value); }
        public Transform root => parentInternal == null ? this : parentInternal.root;
        public int childCount => children.Count;
        public void SetParent(Transform p) => SetParent(p, true);
        /// <summary>
        /// worldPositionStays is ignored, and localPosition is always kept, so the world position
        /// moves with the new parent; Unity keeps the world position when the flag is true, which
        /// is also the default for the parent setter.
        /// </summary>
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (parentInternal == p) return;
            bool wasActive = gameObject.activeInHierarchy;
            parentInternal?.children.Remove(this);
            parentInternal = p;
            if (p != null) { p.children.Add(this); gameObject.SetScene(p.gameObject.scene); }
            bool nowActive = gameObject.activeInHierarchy;
            if (wasActive != nowActive)
                foreach (Behaviour b in gameObject.GetComponentsInChildren<Behaviour>(true))
                    if (b.gameObject.activeInHierarchy == nowActive) { if (nowActive) b.Activated(); else b.Deactivated(); }
        }
        internal void SetParentSilently(Transform p)
        {
            parentInternal = p;
            if (p != null) { p.children.Add(this); gameObject.SetScene(p.gameObject.scene); }
        }
        public void SetSiblingIndex(int index)
        {
            if (parentInternal == null) return;
            parentInternal.children.Remove(this);
            parentInternal.children.Insert(Math.Clamp(index, 0, parentInternal.children.Count), this);
        }
        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public Transform Find(string n)
        {
            string[] parts = n.Split('/');
            Transform t = this;
            foreach (string part in parts)
            {
                t = t.children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        internal IEnumerable<Transform> SelfAndDescendants()
        {
            yield return this;
            foreach (Transform c in children.ToList())
                foreach (Transform d in c.SelfAndDescendants()) yield return d;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Rect rect => new Rect(-sizeDelta.x * pivot.x, -sizeDelta.y * pivot.y, sizeDelta.x, sizeDelta.y);
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo Message(Type type, string name)
        {
            if (messages.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name);
            return messages[(type, name)] = m;
        }

        /// <summary>Calls a Unity message by name; an exception is logged and ends only this call.</summary>
        internal object CallMessage(string name, object[] args = null)
        {
            MethodInfo m = Message(GetType(), name);
            if (m == null) return null;
            try
            {
                object[] call = m.GetParameters().Length == 0 ? null : args;
                object result = m.Invoke(this, call);
                if (result is IEnumerator e) return StartCoroutine(e);
                return result;
            }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException, this); }
            catch (Exception ex) { Debug.LogException(ex, this); }
            return null;
        }

        internal override void OnAwake() { Player.behaviours.Add(this); CallMessage("Awake"); }
        internal override void OnEnabled() => CallMessage("OnEnable");
        internal override void OnDisabled()
        {
            StopAllCoroutines();
            CallMessage("OnDisable");
        }
        internal override void DestroyComponent()
        {
            base.DestroyComponent();
            CancelInvoke();
            Player.behaviours.Remove(this);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            return Coroutines.Start(this, routine);
        }
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        /// <summary>
        /// A name with no matching method throws a null reference here, where Unity logs that the
        /// coroutine couldn't be started.
        /// </summary>
        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Message(GetType(), methodName);
            return StartCoroutine((IEnumerator)m.Invoke(this, value == null ? null : new[] { value }));
        }
        public void StopCoroutine(Coroutine routine) => Coroutines.Stop(this, routine);
        public void StopAllCoroutines() => Coroutines.StopAll(this);

        public void InvokeRepeating(string methodName, float time, float repeatRate) => Player.Schedule(this, methodName, time, repeatRate);
        public void CancelInvoke() => Player.Unschedule(this, null);
    }

    /// <summary>Copies a GameObject tree with its components, as Instantiate does.</summary>
    static class Cloner
    {
        public static GameObject Clone(GameObject source, Transform parent)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(source, parent, map);
            foreach (var pair in map)
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
            foreach (var pair in map)
                if (pair.Value is GameObject g && g.activeInHierarchy)
                    foreach (Component c in g.components.ToList()) if (c is Behaviour b) b.Activated();
            return copy;
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(map.Count == 0 ? source.name + "(Clone)" : source.name) { tag = source.tag };
            go.SetActiveSilently(source.activeSelf);
            map[source] = go;
            map[source.transform] = go.transform;
            var rt = (RectTransform)go.transform;
            var srt = (RectTransform)source.transform;
            // Only localPosition and sizeDelta are copied; eulerAngles and pivot keep their
            // defaults in the copy, whereas Unity copies the whole transform.
            rt.localPosition = srt.localPosition; rt.sizeDelta = srt.sizeDelta;
            rt.SetParentSilently(parent);
            foreach (Component c in source.components.Skip(1).Where(Object.Alive))
            {
                Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.Attach(go);
                go.components.Add(nc);
                map[c] = nc;
                if (c is Behaviour b) ((Behaviour)nc).SetEnabledSilently(b.enabled);
            }
            foreach (Transform child in source.transform.children.ToList())
                CopyTree(child.gameObject, go.transform, map);
            return go;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            // Every instance field, private and unserialized ones included, is copied here, while
            // Unity copies only serialized fields.
            for (Type t = from.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.Name.Contains("k__BackingField") && f.FieldType.IsSubclassOf(typeof(Delegate))) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            if (value is ICloneable && value is Array arr)
            {
                Array copy = (Array)arr.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            if (value is Events.UnityEventBase ev) return ev.CloneEvent();
            return value;
        }
    }
}
