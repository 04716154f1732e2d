// Stand-in for the Unity engine: the base of every engine object, with the engine's "destroyed equals null",
// Destroy, DontDestroyOnLoad and Instantiate (a copy of an object tree, references inside it pointing at the copies).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int s_nNextId;
        internal int m_nInstanceId = ++s_nNextId;
        internal bool m_bDestroyed;
        string m_strName = "";

        public string name { get { return GetName(); } set { SetName(value); } }
        public HideFlags hideFlags { get; set; }

        internal virtual string GetName() { return m_strName; }
        internal virtual void SetName(string value) { m_strName = value ?? ""; }


        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_bDestroyed; }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public override bool Equals(object o)
        {
            if (o != null && !(o is Object)) return false;
            return this == (Object)o;
        }

        public override int GetHashCode() { return m_nInstanceId; }

        public static void Destroy(Object obj) { Scene.Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { Scene.Destroy(obj, t); }
        public static void DestroyObject(Object obj) { Scene.Destroy(obj, 0f); }
        public static void DestroyObject(Object obj, float t) { Scene.Destroy(obj, t); }
        public static void DestroyImmediate(Object obj) { Scene.DestroyNow(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.m_bKeepOnLoad = true;
        }

        public static Object Instantiate(Object original)
        {
            return Copier.Instantiate(original, null, null);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Copier.Instantiate(original, position, rotation);
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> list = new List<Object>();
            foreach (GameObject go in Scene.AllObjects())
            {
                // Asking for Object, or any other base of GameObject, lists only game objects and
                // skips their components, unlike Unity, which also returns components and other
                // loaded objects for such a type.
                if (type.IsAssignableFrom(typeof(GameObject))) { list.Add(go); continue; }
                foreach (Component c in go.m_Components)
                    if (type.IsInstanceOfType(c)) list.Add(c);
            }
            // An array of the type asked for, as the engine answers, so that callers may cast it.
            Array a = Array.CreateInstance(typeof(Object).IsAssignableFrom(type) ? type : typeof(Object), list.Count);
            for (int i = 0; i < list.Count; i++) a.SetValue(list[i], i);
            return (Object[])a;
        }

        public static Object[] FindSceneObjectsOfType(Type type) { return FindObjectsOfType(type); }

        // A blank engine object of a type that is not a component (a texture, a clip, a material, ...).
        internal void NewIdentity()
        {
            m_nInstanceId = ++s_nNextId;
            m_bDestroyed = false;
        }

        internal static Object MakeBlank(Type type, string name)
        {
            Object o = (Object)Activator.CreateInstance(type, true);
            o.name = name;
            return o;
        }
    }
}
