// Stand-in for the Unity engine: GameObject, an object of the tree with its components and its active state.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_bActiveSelf = true;
        internal bool m_bAsset;          // a prefab or a loaded asset: not in the scene, gets no messages
        internal bool m_bPlaceholder;    // stands for what a missing prefab or scene held: answers with blanks
        internal bool m_bSceneRoot;      // a loaded scene's root: its scene script (X or XScene) is the game's to add
        internal Component m_SceneScript; // the scene script the loader put on the root, until the game adds its own
        internal bool m_bLaidOut;        // named by a line of its prefab's layout file
        internal bool m_bKeepOnLoad;

        /// <summary>
        /// Any layer number and any tag string are accepted here; Unity logs an error for a layer
        /// outside 0 to 31 and throws for a tag not defined in the project.
        /// </summary>
        public int layer { get; set; }
        public string tag { get; set; } = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false) { }

        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (Type t in components) AddComponent(t);
        }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            m_bAsset = asset;
            Component.s_PendingOwner = this;
            try { m_Transform = new Transform(); }
            finally { Component.s_PendingOwner = null; }
            m_Components.Add(m_Transform);
            Scene.AddRoot(this);
        }

        public Transform transform { get { return m_Transform; } }
        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return m_bActiveSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                if (m_bDestroyed || !m_bActiveSelf) return false;
                Transform p = m_Transform.m_Parent;
                return p == null ? !m_bAsset : p.m_GameObject.activeInHierarchy;
            }
        }

        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

        public void SetActive(bool value)
        {
            if (m_bActiveSelf == value) return;
            bool was = activeInHierarchy;
            m_bActiveSelf = value;
            bool now = activeInHierarchy;
            if (was != now) Scene.ActivationChanged(this, now);
        }

        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }

        // Components

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType)
        {
            return Scene.AddComponent(this, componentType, false);
        }

        public Component AddComponent(string className)
        {
            Type t = Scene.FindType(className);
            if (t == null) { Debug.LogError("AddComponent: no script named " + className); return null; }
            return AddComponent(t);
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
                if (type.IsInstanceOfType(c)) return c;
            // Where Unity gives null for a missing component, a placeholder here hands back a
            // blank one from Blanks, except for a type whose name ends in Scene on a scene root.
            if (m_bPlaceholder && !m_bDestroyed && !(m_bSceneRoot && type.Name.EndsWith("Scene"))) return Blanks.BlankComponent(this, type);
            return null;
        }

        public Component GetComponent(string type)
        {
            foreach (Component c in m_Components)
                if (c.GetType().Name == type) return c;
            if (m_bPlaceholder && !m_bDestroyed)
            {
                // On a placeholder, a missing component named by a string also comes back as a
                // blank whenever Scene.FindType knows the name; Unity returns null.
                Type t = Scene.FindType(type);
                if (t != null) return Blanks.BlankComponent(this, t);
            }
            return null;
        }

        public T[] GetComponents<T>() { return Array.ConvertAll(GetComponents(typeof(T)), c => (T)(object)c); }

        public Component[] GetComponents(Type type)
        {
            List<Component> list = new List<Component>();
            foreach (Component c in m_Components)
                if (type.IsInstanceOfType(c)) list.Add(c);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }

        public Component GetComponentInChildren(Type type)
        {
            Component c = FindInChildren(type);
            // When no component is found, the first placeholder found by FindPlaceholder, which
            // skips children of objects that are not active themselves, answers with a blank
            // instead of the null Unity returns.
            GameObject p = c == null && !m_bDestroyed ? FindPlaceholder() : null;
            if (p != null) return Blanks.BlankComponent(p, type);
            return c;
        }

        // This object or its first active descendant that stands for a missing prefab (and so may hold anything).
        GameObject FindPlaceholder()
        {
            if (m_bPlaceholder) return this;
            if (!m_bActiveSelf) return null;
            foreach (Transform t in m_Transform.m_Children)
            {
                GameObject p = t.m_GameObject.FindPlaceholder();
                if (p != null) return p;
            }
            return null;
        }

        Component FindInChildren(Type type)
        {
            if (!m_bActiveSelf) return null;
            foreach (Component c in m_Components)
                if (type.IsInstanceOfType(c)) return c;
            foreach (Transform t in m_Transform.m_Children)
            {
                Component c = t.m_GameObject.FindInChildren(type);
                if (c != null) return c;
            }
            return null;
        }

        // This object's component or its nearest active ancestor's; a placeholder answers with a blank of its own.
        public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }

        public Component GetComponentInParent(Type type)
        {
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
            {
                GameObject go = t.m_GameObject;
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.m_Components)
                    if (type.IsInstanceOfType(c)) return c;
            }
            if (m_bPlaceholder && !m_bDestroyed) return Blanks.BlankComponent(this, type);
            return null;
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return Array.ConvertAll(GetComponentsInChildren(typeof(T), includeInactive), c => (T)(object)c);
        }

        public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            List<Component> list = new List<Component>();
            CollectInChildren(type, includeInactive, list);
            return list.ToArray();
        }

        void CollectInChildren(Type type, bool includeInactive, List<Component> list)
        {
            if (!includeInactive && !m_bActiveSelf) return;
            foreach (Component c in m_Components)
                if (type.IsInstanceOfType(c)) list.Add(c);
            foreach (Transform t in m_Transform.m_Children)
                t.m_GameObject.CollectInChildren(type, includeInactive, list);
        }

        // Messages

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool got = Messages.Send(this, methodName, value);
            if (!got && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }

        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            bool got = Broadcast(methodName, parameter);
            if (!got && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }

        bool Broadcast(string methodName, object parameter)
        {
            if (!activeInHierarchy) return false;
            bool got = Messages.Send(this, methodName, parameter);
            foreach (Transform t in m_Transform.m_Children.ToArray())
                got |= t.m_GameObject.Broadcast(methodName, parameter);
            return got;
        }

        public void SendMessageUpwards(string methodName) { SendMessageUpwards(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessageUpwards(string methodName, object value) { SendMessageUpwards(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessageUpwards(string methodName, SendMessageOptions options) { SendMessageUpwards(methodName, null, options); }

        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
        {
            bool got = false;
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
                got |= Messages.Send(t.m_GameObject, methodName, value);
            if (!got && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessageUpwards " + methodName + " has no receiver!");
        }

        // Finds an active object by name, or by a path of names ("/Root/Child" from a root).
        public static GameObject Find(string name)
        {
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject go in Scene.AllObjects())
            {
                if (go.name != parts[0] || !go.activeInHierarchy) continue;
                if (name.StartsWith("/") && go.m_Transform.m_Parent != null) continue;
                if (parts.Length == 1) return go;
                Transform t = go.m_Transform.FindPath(parts, 1, false);
                if (t != null && t.m_GameObject.activeInHierarchy) return t.m_GameObject;
            }
            return null;
        }
    }
}
