// Stand-in for Unity's GameObject (UnityEngine): a named object in the scene holding a Transform and a list of
// components. AddComponent creates the component by reflection (Awake at once, OnEnable when active), searches by
// type (subclasses and interfaces match, GetComponentsInChildren skips inactive objects unless asked), SetActive with
// hierarchy semantics, Find over live active objects and SendMessage by method name.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's GameObject for a headless run. Each object owns its Transform and a
    /// component list, and registers with PlayerLoop unless it is built as an asset. Component
    /// additions and active-state changes go through PlayerLoop, which runs Awake, OnEnable and
    /// OnDisable and stops coroutines. Objects loaded as placeholder art hand out blank engine or
    /// NGUI components on request.
    /// </summary>
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfFlag = true;
        // An asset (a loaded prefab or placeholder) lives outside the scene: no lifecycle, not found by Find.
        internal bool isAsset;
        // Blank art (a placeholder asset, or a copy made from one) holds, blank, whatever component the code looks for.
        internal bool isPlaceholder;

        // The engine's and NGUI's own components (an Animation, an atlas, ...), not the game's scripts.
        static bool IsArtComponent(Type type) =>
            typeof(Component).IsAssignableFrom(type) && !type.IsAbstract &&
            (type.Assembly == typeof(Component).Assembly || type.Assembly.GetName().Name == "NGUI");
        readonly Transform tr;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }

        internal GameObject(string name, bool asAsset)
        {
            this.name = name;
            isAsset = asAsset;
            isPlaceholder = asAsset;
            tr = new Transform();
            tr.go = this;
            components.Add(tr);
            if (!asAsset) PlayerLoop.Register(this);
        }

        public Transform transform => tr;
        public GameObject gameObject => this;
        public int layer { get; set; }

        public bool activeSelf => activeSelfFlag;
        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = tr; t != null; t = t.parent)
                    if (!t.go.activeSelfFlag || t.go.destroyed) return false;
                return true;
            }
        }

        [Obsolete("GameObject.active is obsolete. Use GameObject.SetActive(), GameObject.activeSelf or GameObject.activeInHierarchy.")]
        public bool active
        {
            get => activeInHierarchy;
            set => SetActive(value);
        }

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value || destroyed) return;
            bool before = activeInHierarchy;
            activeSelfFlag = value;
            if (activeInHierarchy != before) ActivationChanged();
        }

        // Delivers OnEnable/OnDisable through the subtree after its active-in-hierarchy state changed, and stops the
        // coroutines of behaviours whose object went inactive.
        internal void ActivationChanged()
        {
            if (isAsset) return;
            bool nowActive = activeInHierarchy;
            foreach (Component c in components.ToArray())
            {
                if (c is Behaviour b) b.RefreshLive();
                if (!nowActive && c is MonoBehaviour mb) PlayerLoop.StopCoroutines(mb);
            }
            foreach (Transform child in tr.children.ToArray())
                if (child.go.activeSelfFlag) child.go.ActivationChanged();
        }

        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            bool rooted = name.StartsWith("/");
            string path = name.TrimStart('/');
            int slash = path.IndexOf('/');
            string first = slash < 0 ? path : path.Substring(0, slash);
            foreach (GameObject go in PlayerLoop.liveObjects.ToArray())
            {
                if (go.destroyed || go.name != first || (rooted && go.tr.parent != null) || !go.activeInHierarchy) continue;
                if (slash < 0) return go;
                Transform found = go.tr.Find(path.Substring(slash + 1));
                if (found != null && found.go.activeInHierarchy) return found.go;
            }
            return null;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
            {
                Debug.LogError("AddComponent: '" + componentType + "' is not a concrete Component type");
                return null;
            }
            if (componentType == typeof(Transform)) return tr;
            foreach (RequireComponent rc in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type need in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (need != null && GetComponent(need) == null) AddComponent(need);
            var c = (Component)Activator.CreateInstance(componentType, true);
            c.go = this;
            components.Add(c);
            if (!isAsset) PlayerLoop.ComponentAdded(c);
            return c;
        }

        // Gives a cloned subtree its lifecycle (Awake, OnEnable) once it is fully built.
        internal void StartLifecycle()
        {
            foreach (Component c in components.ToArray())
                if (!c.destroyed) PlayerLoop.ComponentAdded(c);
            foreach (Transform child in tr.children.ToArray())
                child.go.StartLifecycle();
        }

        public T GetComponent<T>() => GetComponent(typeof(T)) is T t ? t : default;

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            // Unlike Unity, whose GetComponent gives null when the object lacks that type, a
            // placeholder here adds and returns a new engine or NGUI component of the type. Later
            // lookups then find that same component.
            if (isPlaceholder && IsArtComponent(type)) return AddComponent(type);
            return null;
        }

        public T GetComponentInChildren<T>() => GetComponentInChildren(typeof(T)) is T t ? t : default;

        public Component GetComponentInChildren(Type type)
        {
            if (!activeInHierarchy) return null;
            Component c = GetComponent(type);
            if (c != null) return c;
            foreach (Transform child in tr.children)
            {
                c = child.go.GetComponentInChildren(type);
                if (c != null) return c;
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var found = new List<T>();
            Collect(this, typeof(T), includeInactive, found);
            return found.ToArray();
        }

        static void Collect<T>(GameObject go, Type type, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (Component c in go.components)
                if (!c.destroyed && c is T t) found.Add(t);
            foreach (Transform child in go.tr.children)
                Collect(child.go, type, includeInactive, found);
        }

        // Calls the named method (any visibility, with no parameter or one taking `value`) on every MonoBehaviour of
        // this object. Messages are not sent to inactive objects.
        public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
        public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            if (activeInHierarchy)
                foreach (Component c in components.ToArray())
                    if (c is MonoBehaviour mb && !mb.destroyed && PlayerLoop.CallByName(mb, methodName, value))
                        received = true;
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public Animation animation => GetComponent<Animation>();
        public Renderer renderer => GetComponent<Renderer>();
        public Light light => GetComponent<Light>();
        public Rigidbody rigidbody => GetComponent<Rigidbody>();
        public Collider collider => GetComponent<Collider>();

        internal override void DestroyNow()
        {
            if (destroyed || destroying) return;
            destroying = true;
            foreach (Transform child in tr.children.ToArray())
                child.go.DestroyNow();
            foreach (Component c in components.ToArray())
                if (!(c is Transform)) c.DestroyNow();
            if (tr.parent != null) tr.parent.children.Remove(tr);
            tr.parentTransform = null;
            tr.destroyed = true;
            destroyed = true;
            PlayerLoop.Unregister(this);
        }
    }
}
