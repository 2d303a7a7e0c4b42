// Stand-in for the engine (UnityEngine): scene objects and their components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        internal bool keepOnLoad;
        /// <summary>Part of the running scene (not a template loaded from Resources).</summary>
        internal bool inScene;
        Transform tr;

        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, true) { }

        public GameObject(string name, params Type[] components) : this(name, true)
        {
            foreach (Type t in components) AddComponent(t);
        }

        internal GameObject(string name, bool register)
        {
            this.name = name;
            tr = new Transform();
            tr.Attach(this);
            if (register) Engine.Register(this, false);
        }

        public Transform transform { get { return tr; } }
        public Renderer renderer { get { return tr.renderer; } }
        public Collider collider { get { return tr.collider; } }
        public Animation animation { get { return tr.animation; } }
        public ParticleSystem particleSystem { get { return tr.particleSystem; } }
        public Camera camera { get { return tr.camera; } }
        public AudioSource audio { get { return tr.audio; } }
        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return activeSelfValue; } }

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed) return false;
                for (Transform t = tr; t != null; t = t.parent)
                    if (!t.gameObject.activeSelfValue) return false;
                return Engine.IsRegistered(tr.root.gameObject);
            }
        }

        [Obsolete] public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

        public void SetActive(bool value)
        {
            if (activeSelfValue == value) return;
            bool was = activeInHierarchy;
            activeSelfValue = value;
            bool now = activeInHierarchy;
            if (!was && now) Activate();
            else if (was && !now) Deactivate();
        }

        [Obsolete] public void SetActiveRecursively(bool state)
        {
            foreach (Transform t in tr.GetComponentsInChildren<Transform>(true)) t.gameObject.activeSelfValue = state;
            if (state) Activate(); else Deactivate();
        }

        /// <summary>Runs Awake and OnEnable for what just became active in the hierarchy.</summary>
        internal void Activate()
        {
            if (!activeInHierarchy) return;
            foreach (Component c in components.ToArray())
                if (c is Behaviour b && !b.destroyed) b.OnBecameActive();
            foreach (Transform child in tr.children.ToArray())
                if (child.gameObject.activeSelfValue) child.gameObject.Activate();
        }

        internal void Deactivate()
        {
            foreach (Transform child in tr.children.ToArray())
                if (child.gameObject.activeSelfValue) child.gameObject.Deactivate();
            foreach (Component c in components.ToArray())
                if (c is Behaviour b && !b.destroyed) b.OnBecameInactive();
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        /// <summary>Adds the components the type requires (RequireComponent) first, when missing.</summary>
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type t in r.types)
                    if (GetComponent(t) == null) AddComponent(t);
            Component c = (Component)Activator.CreateInstance(type, true);
            if (c is MonoBehaviour) Serialized.FillDefaults(c, 0);
            c.Attach(this);
            if (c is Behaviour b && activeInHierarchy) b.OnBecameActive();
            return c;
        }

        public T GetComponent<T>() { return tr.GetComponent<T>(); }
        public Component GetComponent(Type type) { return tr.GetComponent(type); }
        public Component GetComponent(string type) { return tr.GetComponent(type); }
        public T[] GetComponents<T>() { return tr.GetComponents<T>(); }
        public Component[] GetComponents(Type type) { return tr.GetComponents(type); }
        public T GetComponentInChildren<T>() { return tr.GetComponentInChildren<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return tr.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>() { return tr.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return tr.GetComponentsInChildren<T>(includeInactive); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { return tr.GetComponentsInChildren(type, includeInactive); }
        public T GetComponentInParent<T>() { return tr.GetComponentInParent<T>(); }

        public bool CompareTag(string t) { return tag == t; }

        /// <summary>Puts the clip's animation state on this object and its children at the time (no pose to draw).</summary>
        public void SampleAnimation(AnimationClip clip, float time)
        {
            if (clip == null) return;
            foreach (Animation a in GetComponentsInChildren<Animation>(true))
            {
                AnimationState s = a[clip.name];
                if (s != null && s.clip == clip) s.time = time;
            }
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

        /// <summary>Calls the method of that name on every behaviour of this object.</summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            // Unlike Unity, which does not send messages to inactive objects, this stub calls
            // matching methods on this object's live MonoBehaviours even when the object is
            // inactive in the hierarchy.
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed && Messages.Invoke(mb, methodName, value)) received = true;
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }

        /// <summary>
        /// The options argument is ignored, so nothing is logged when no behaviour receives the
        /// message, unlike Unity, which logs an error under RequireReceiver.
        /// </summary>
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            SendMessage(methodName, parameter, SendMessageOptions.DontRequireReceiver);
            foreach (Transform child in tr.children.ToArray())
                if (child.gameObject.activeInHierarchy) child.gameObject.BroadcastMessage(methodName, parameter, SendMessageOptions.DontRequireReceiver);
        }

        /// <summary>
        /// The options argument is ignored, so a message with no receiver goes unreported even
        /// under RequireReceiver, unlike Unity, which logs an error then.
        /// </summary>
        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            for (Transform t = tr; t != null; t = t.parent) t.gameObject.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
        }

        /// <summary>Finds an active object by name, or by a path of names separated by '/'.</summary>
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            bool rooted = name.StartsWith("/");
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject go in Engine.Objects())
            {
                if (!go.activeInHierarchy || go.name != parts[parts.Length - 1]) continue;
                Transform t = go.transform;
                bool match = true;
                for (int i = parts.Length - 2; i >= 0 && match; i--)
                {
                    t = t.parent;
                    match = t != null && t.name == parts[i];
                }
                if (match && (!rooted || t.parent == null)) return go;
            }
            return null;
        }

        public static GameObject FindWithTag(string tag)
        {
            foreach (GameObject go in Engine.Objects())
                if (go.activeInHierarchy && go.tag == tag) return go;
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> found = new List<GameObject>();
            foreach (GameObject go in Engine.Objects())
                if (go.activeInHierarchy && go.tag == tag) found.Add(go);
            return found.ToArray();
        }
    }
}
