// Stands in for Unity 5's GameObject: active state, tag and layer, the component list (AddComponent honouring
// [RequireComponent]; a RectTransform replaces the Transform for UI components), Find, and SendMessage.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public class UnityException : Exception
    {
        public UnityException() { }
        public UnityException(string message) : base(message) { }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool selfActive = true, inScene, dontDestroy;
        string tagName = "Untagged";

        /// <summary>
        /// layer is a plain field that takes any int, whereas Unity's setter rejects values outside
        /// 0 to 31.
        /// </summary>
        public int layer;

        internal GameObject(string name, bool shell)
        {
            this.name = name;
            Attach(new Transform());
            Engine.Track(this);
        }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, true) { Engine.AddToScene(this); }

        public GameObject(string name, params Type[] components) : this(name, true)
        {
            Engine.AddToScene(this);
            foreach (Type t in components) AddComponent(t);
        }

        internal void Attach(Component c)
        {
            c.go = this;
            components.Add(c);
        }

        internal void ReplaceTransform()
        {
            Transform old = transform;
            var r = new RectTransform();
            r.go = this;
            r.CopyLocal(old);
            r.parentT = old.parentT;
            if (old.parentT != null) old.parentT.children[old.parentT.children.IndexOf(old)] = r;
            foreach (Transform c in old.children) { c.parentT = r; r.children.Add(c); }
            old.children.Clear();
            old.parentT = null;
            old.destroyed = true;
            components[0] = r;
            Engine.Wake(r);
        }

        public Transform transform { get { return (Transform)components[0]; } }

        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return selfActive; } }

        public bool activeInHierarchy
        {
            get
            {
                if (!selfActive || !inScene || destroyed) return false;
                Transform p = transform.parentT;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }

        [Obsolete("use activeSelf/SetActive")]
        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

        public void SetActive(bool value)
        {
            if (selfActive == value) return;
            bool was = activeInHierarchy;
            selfActive = value;
            Engine.ActiveChanged(this, was);
        }

        /// <summary>
        /// Any string is accepted and null becomes "Untagged", whereas Unity throws a
        /// UnityException for a tag not defined in the Tag Manager.
        /// </summary>
        public string tag { get { return tagName; } set { tagName = value ?? "Untagged"; } }

        /// <summary>
        /// A plain string comparison; Unity logs an error when the tag is not defined.
        /// </summary>
        public bool CompareTag(string tag) { return tagName == tag; }

        #region Components
        public Component AddComponent(Type type)
        {
            if (destroyed) throw new MissingReferenceException("The object of type 'GameObject' has been destroyed but you are still trying to access it.");
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform) && !(transform is RectTransform)) ReplaceTransform();
                return transform;
            }
            if (type.IsDefined(typeof(DisallowMultipleComponent), true) && GetComponent(type) != null)
            {
                Debug.LogWarning("Can't add component '" + type.Name + "' to " + name + " because such a component is already added to the game object!");
                return null;
            }
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (req != null && GetComponent(req) == null && !req.IsAbstract) AddComponent(req);
            // Any component from the UnityEngine.UI or UnityEngine.EventSystems namespaces turns
            // the Transform into a RectTransform, unlike Unity, where for example an EventSystem
            // keeps a plain Transform.
            if (!(transform is RectTransform) && (type.Namespace == "UnityEngine.UI" || type.Namespace == "UnityEngine.EventSystems")) ReplaceTransform();
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            FillSerialized(c, 0);
            Engine.Wake(c);
            return c;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        static bool Matches(Component c, Type type) { return !c.destroyed && type.IsInstanceOfType(c); }

        public Component GetComponent(Type type) { return components.FirstOrDefault(c => Matches(c, type)); }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(string type) { return components.FirstOrDefault(c => !c.destroyed && c.GetType().Name == type); }

        public Component[] GetComponents(Type type) { return components.Where(c => Matches(c, type)).ToArray(); }
        public T[] GetComponents<T>() { return GetComponents(typeof(T)).Cast<T>().ToArray(); }

        void Collect(Type type, bool includeInactive, List<Component> into, bool first)
        {
            if (!includeInactive && !activeInHierarchy && inScene) return;
            into.AddRange(components.Where(c => Matches(c, type)));
            if (first && into.Count > 0) return;
            foreach (Transform child in transform.children.ToArray())
            {
                if (!includeInactive && !child.gameObject.selfActive) continue;
                child.gameObject.Collect(type, includeInactive, into, first);
                if (first && into.Count > 0) return;
            }
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            var list = new List<Component>();
            Collect(type, includeInactive, list, false);
            return list.ToArray();
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray(); }

        public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            var list = new List<Component>();
            Collect(type, includeInactive, list, true);
            return list.FirstOrDefault();
        }

        public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T), false); }

        public Component[] GetComponentsInParent(Type type, bool includeInactive = false)
        {
            var list = new List<Component>();
            for (Transform t = transform; t != null; t = t.parentT)
                if (includeInactive || t.gameObject.activeInHierarchy || !inScene) list.AddRange(t.gameObject.GetComponents(type));
            return list.ToArray();
        }

        public Component GetComponentInParent(Type type) { return GetComponentsInParent(type).FirstOrDefault(); }
        public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }
        #endregion

        #region Messages
        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            Deliver(new[] { this }, methodName, value, options);
        }

        static void Deliver(IEnumerable<GameObject> targets, string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (GameObject go in targets.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToArray())
                    if (!c.destroyed && Engine.Send(c, methodName, value == null ? null : new[] { value })) received = true;
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        #endregion

        #region Find
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            bool rooted = name.StartsWith("/");
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject go in Engine.Objects())
            {
                if (!go.activeInHierarchy) continue;
                Transform t = go.transform;
                int i = parts.Length - 1;
                while (i >= 0 && t != null && t.name == parts[i]) { t = t.parentT; i--; }
                if (i < 0 && (!rooted || t == null)) return go;
            }
            return null;
        }
        #endregion
    }

    public class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message) : base(message) { }
    }
}
