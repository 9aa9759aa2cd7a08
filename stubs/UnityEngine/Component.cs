// Stand-in for Unity's Component, Behaviour and MonoBehaviour (UnityEngine): a component belongs to one GameObject
// and forwards the usual lookups to it; a Behaviour can be enabled (OnEnable/OnDisable); a MonoBehaviour is a script
// driven by the PlayerLoop (Awake, Start, Update, LateUpdate, FixedUpdate, OnDestroy), with coroutines and
// name-based Invoke.
using System;
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject => go;
        public Transform transform => go?.transform;

        public override string name
        {
            get => go != null ? go.name : base.name;
            set { if (go != null) go.name = value; else base.name = value; }
        }

        [Obsolete("the active property is deprecated on components. Please use gameObject.active instead.")]
        public bool active
        {
            get => go != null && go.activeInHierarchy;
            set => go?.SetActive(value);
        }

        public T GetComponent<T>() => go != null ? go.GetComponent<T>() : default;
        public Component GetComponent(Type type) => go?.GetComponent(type);
        public T GetComponentInChildren<T>() => go != null ? go.GetComponentInChildren<T>() : default;
        public T[] GetComponentsInChildren<T>() => go != null ? go.GetComponentsInChildren<T>(false) : new T[0];
        public T[] GetComponentsInChildren<T>(bool includeInactive) => go != null ? go.GetComponentsInChildren<T>(includeInactive) : new T[0];

        public void SendMessage(string methodName) => go?.SendMessage(methodName);
        public void SendMessage(string methodName, object value) => go?.SendMessage(methodName, value);
        public void SendMessage(string methodName, object value, SendMessageOptions options) => go?.SendMessage(methodName, value, options);

        public Animation animation => GetComponent<Animation>();
        public Renderer renderer => GetComponent<Renderer>();
        public Collider collider => GetComponent<Collider>();
        public Light light => GetComponent<Light>();
        public Rigidbody rigidbody => GetComponent<Rigidbody>();

        // Called on the MemberwiseClone of a component made by Instantiate.
        internal virtual void ResetForClone(GameObject owner)
        {
            go = owner;
            destroyed = false;
            destroying = false;
        }

        internal override void DestroyNow()
        {
            if (destroyed) return;
            if (this is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                return;
            }
            go?.components.Remove(this);
            destroyed = true;
        }
    }

    public class Behaviour : Component
    {
        bool enabledFlag = true;
        // True while OnEnable has been delivered and OnDisable not yet.
        internal bool live;
        internal bool awoken;

        public bool enabled
        {
            get => enabledFlag;
            set
            {
                if (enabledFlag == value) return;
                enabledFlag = value;
                RefreshLive();
            }
        }

        internal void RefreshLive()
        {
            bool should = enabledFlag && awoken && !destroyed && go != null && !go.isAsset && go.activeInHierarchy;
            if (should == live) return;
            live = should;
            if (this is MonoBehaviour mb) PlayerLoop.CallMessage(mb, should ? "OnEnable" : "OnDisable");
        }

        internal override void ResetForClone(GameObject owner)
        {
            base.ResetForClone(owner);
            live = false;
            awoken = false;
        }

        internal override void DestroyNow()
        {
            live = false;
            base.DestroyNow();
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine) => PlayerLoop.StartCoroutine(this, routine);
        public void StopAllCoroutines() => PlayerLoop.StopCoroutines(this);

        public void Invoke(string methodName, float time) => PlayerLoop.AddInvoke(this, methodName, time, -1f);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => PlayerLoop.AddInvoke(this, methodName, time, repeatRate);
        public void CancelInvoke(string methodName) => PlayerLoop.CancelInvoke(this, methodName);

        internal override void ResetForClone(GameObject owner)
        {
            base.ResetForClone(owner);
            started = false;
        }

        internal override void DestroyNow()
        {
            if (destroyed || destroying) return;
            destroying = true;
            if (live)
            {
                live = false;
                PlayerLoop.CallMessage(this, "OnDisable");
            }
            PlayerLoop.StopCoroutines(this);
            PlayerLoop.CancelInvoke(this, null);
            if (awoken && go != null && !go.isAsset) PlayerLoop.CallMessage(this, "OnDestroy");
            PlayerLoop.Unregister(this);
            base.DestroyNow();
        }
    }
}
