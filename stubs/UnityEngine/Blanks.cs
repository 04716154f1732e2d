// Stand-in for the Unity engine: placeholders for what is missing here (prefabs, asset bundles, art). A placeholder
// object answers GetComponent<T>() with a blank T and Find(name) with a blank child; a component made for it gets
// its serialized fields as the engine's loader leaves them (strings empty, lists and arrays made) and each null
// field of an engine object type a blank object (a few for an array).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Blanks
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        const int ArrayBlanks = 8;
        const int MaxDepth = 4;
        static int s_nDepth;

        // A blank placeholder object: what a prefab or an asset bundle that is not here stands for.
        internal static GameObject Prefab(string name)
        {
            GameObject go = new GameObject(name, true);
            go.m_bPlaceholder = true;
            return go;
        }

        internal static GameObject BlankChild(GameObject parent, string name)
        {
            GameObject go = new GameObject(name, parent.m_bAsset);
            go.m_bPlaceholder = true;
            Scene.RemoveRoot(go);
            go.m_Transform.m_Parent = parent.m_Transform;
            parent.m_Transform.m_Children.Add(go.m_Transform);
            return go;
        }

        static Type Concrete(Type type)
        {
            if (type == typeof(Renderer)) return typeof(MeshRenderer);
            if (type == typeof(Collider)) return typeof(BoxCollider);
            if (type == typeof(Texture)) return typeof(Texture2D);
            if (type == typeof(Transform)) return type;
            if (type == typeof(Component) || type == typeof(Behaviour) || type == typeof(MonoBehaviour)) return null;
            if (type.IsAbstract || type.IsInterface || type.ContainsGenericParameters) return null;
            return type;
        }

        internal static Component BlankComponent(GameObject go, Type type)
        {
            Type t = Concrete(type);
            if (t == null || !typeof(Component).IsAssignableFrom(t)) return null;
            if (t == typeof(Transform)) return go.m_Transform;
            Component c = Scene.AddComponent(go, t, true);
            // A prefab's mesh filter holds its mesh asset: a blank one, of a few blank vertices.
            MeshFilter mf = c as MeshFilter;
            if (mf != null) mf.mesh = new Mesh { name = go.name, vertices = new Vector3[ArrayBlanks] };
            // A prefab's animation holds its clip: a blank one, of no length.
            Animation an = c as Animation;
            if (an != null) an.clip = new AnimationClip { name = go.name };
            return c;
        }

        internal static Object BlankAsset(Type type, string name)
        {
            Type t = Concrete(type);
            if (t == null) return null;
            if (t == typeof(Texture2D)) return new Texture2D(2, 2) { name = name };
            Object o = Object.MakeBlank(t, name);
            Material m = o as Material;
            if (m != null) m.mainTexture = new Texture2D(2, 2) { name = name };
            return o;
        }

        internal static readonly HashSet<Type> s_SharedTypes = new HashSet<Type>();
        static readonly Dictionary<Type, Component> s_Shared = new Dictionary<Type, Component>();

        // A blank engine object of the field's type: a child object for a GameObject or a component; for a kind
        // of component that stands in prefabs as an asset, one shared blank kept outside the scene.
        static Object Blank(GameObject owner, Type type, string name)
        {
            if (type == typeof(GameObject)) return BlankChild(owner, name);
            if (typeof(Component).IsAssignableFrom(type))
            {
                if (Concrete(type) == null) return null;
                if (!s_SharedTypes.Contains(type)) return BlankComponent(BlankChild(owner, name), type);
                Component shared;
                if (!s_Shared.TryGetValue(type, out shared) || shared == null)
                    s_Shared[type] = shared = BlankComponent(Prefab(type.Name), type);
                return shared;
            }
            if (type == typeof(Object)) return null;
            return BlankAsset(type, name);
        }

        // An object named after the field below the component's (a child first, else the first one deeper that
        // the prefab's layout file placed) is what the field points at in the prefab.
        static Object Named(Component c, Type type, string name)
        {
            Transform t = Below(c.transform, name);
            if (t == null) return null;
            if (type == typeof(GameObject)) return t.m_GameObject;
            if (!typeof(Component).IsAssignableFrom(type)) return null;
            foreach (Component o in t.m_GameObject.m_Components)
                if (type.IsInstanceOfType(o)) return o;
            return BlankComponent(t.m_GameObject, type);
        }

        static Transform Below(Transform parent, string name, bool laidOutOnly = false)
        {
            foreach (Transform t in parent.m_Children)
                if (t.m_GameObject.name == name && (!laidOutOnly || t.m_GameObject.m_bLaidOut)) return t;
            foreach (Transform t in parent.m_Children)
            {
                if (!t.m_GameObject.m_bLaidOut) continue;
                Transform found = Below(t, name, true);
                if (found != null) return found;
            }
            return null;
        }

        static Component Above(Component c, Type type)
        {
            for (Transform t = c.transform; t != null; t = t.m_Parent)
                foreach (Component o in t.m_GameObject.m_Components)
                    if (o != c && type.IsInstanceOfType(o)) return o;
            return null;
        }

        // NGUI's links to another object, which fall back to the object itself (or no group) when left empty in a
        // prefab: a blank there would take the messages, so they stay null.
        static readonly HashSet<string> s_Links = new HashSet<string> { "eventReceiver", "target", "tweenTarget", "radioButtonRoot", "draggablePanel" };

        static bool IsLink(FieldInfo f)
        {
            return s_Links.Contains(f.Name) && (f.FieldType == typeof(GameObject) || f.FieldType == typeof(Transform) || f.Name == "draggablePanel");
        }

        internal static void FillFields(Component c)
        {
            if (s_nDepth >= MaxDepth) return;
            s_nDepth++;
            try
            {
                for (Type t = c.GetType(); t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(Fields))
                        if (Copier.IsSerialized(f)) Fill(c, c, f);
            }
            finally { s_nDepth--; }
        }

        // The field f of holder: the component c itself or a serializable object that c's object holds.
        static void Fill(Component c, object holder, FieldInfo f)
        {
            Type ft = f.FieldType;
            object v = f.GetValue(holder);
            string name = f.Name;
            if (typeof(Object).IsAssignableFrom(ft))
            {
                if ((Object)v != null || IsLink(f)) return;
                // A field of a kind the object or one above it carries points at that one, as in a prefab; one
                // that could hold its own owner is a link to another object, not a part of this one.
                Object named = Named(c, ft, name);
                Component owner = typeof(Component).IsAssignableFrom(ft) && ft != typeof(Transform) ? Above(c, ft) : null;
                if (named != null) f.SetValue(holder, named);
                else if (owner != null) f.SetValue(holder, owner);
                else if (!ft.IsInstanceOfType(holder)) f.SetValue(holder, Blank(c.gameObject, ft, name));
                return;
            }
            if (ft.IsArray)
            {
                Type et = ft.GetElementType();
                Array a = (Array)v;
                if (typeof(Object).IsAssignableFrom(et))
                {
                    // The elements the layout made (children FIELD0, FIELD1, ...) are the array, else a few blanks.
                    int made = 0;
                    while (Named(c, et, name + made) != null) made++;
                    if (a == null) a = Array.CreateInstance(et, made > 0 ? made : ArrayBlanks);
                    for (int i = 0; i < a.Length; i++)
                        if ((Object)a.GetValue(i) == null) a.SetValue(Named(c, et, name + i) ?? Blank(c.gameObject, et, name + i), i);
                }
                else if (a == null && et.IsClass && et.IsDefined(typeof(SerializableAttribute), false) && s_nDepth < MaxDepth)
                {
                    // A few serializable parts, each on a child FIELD0, FIELD1, ...
                    a = Array.CreateInstance(et, ArrayBlanks);
                    for (int i = 0; i < a.Length; i++) a.SetValue(Part(c, et, name + i), i);
                }
                else if (a == null) a = Array.CreateInstance(et, 0);
                f.SetValue(holder, a);
                return;
            }
            if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type et = ft.GetGenericArguments()[0];
                if (v != null) return;
                IList l = (IList)Activator.CreateInstance(ft);
                if (typeof(Object).IsAssignableFrom(et))
                    for (int i = 0; i < ArrayBlanks; i++) l.Add(Blank(c.gameObject, et, name + i));
                f.SetValue(holder, l);
                return;
            }
            if (v != null) return;
            if (ft == typeof(string)) f.SetValue(holder, "");
            else if (ft.IsClass && s_nDepth < MaxDepth) f.SetValue(holder, Part(c, ft, name));
        }

        // A serializable object of c's: its engine objects are parts of a child named after the field.
        static object Part(Component c, Type ft, string name)
        {
            object o = Copier.New(ft);
            GameObject named = Named(c, typeof(GameObject), name) as GameObject;
            Component inner = (named ?? BlankChild(c.gameObject, name)).m_Transform;
            s_nDepth++;
            try
            {
                for (Type t = ft; t != null && t != typeof(object); t = t.BaseType)
                    foreach (FieldInfo g in t.GetFields(Fields))
                        if (Copier.IsSerialized(g)) Fill(inner, o, g);
            }
            finally { s_nDepth--; }
            return o;
        }
    }
}
