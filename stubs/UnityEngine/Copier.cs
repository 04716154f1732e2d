// Stand-in for the Unity engine: Instantiate. It copies an object tree with its components and their serialized
// field values, as the engine's serializer does; references to objects inside the tree point at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Copier
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Assembly s_Engine = typeof(Object).Assembly;

        internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
        {
            if (original == null)
            {
                Debug.LogError("The Object you want to instantiate is null.");
                return null;
            }
            GameObject root = original as GameObject ?? (original as Component)?.gameObject;
            if (root == null)
            {
                Object copy = (Object)New(original.GetType());
                // Copies every instance field shallowly, serialized or not, so the clone shares
                // the original's references; Unity copies only serialized data.
                CopyAllFields(original, copy, original.GetType(), typeof(object), null);
                copy.NewIdentity();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceComparer.Instance);
            List<GameObject> made = new List<GameObject>();
            GameObject top = CopyTree(root, null, map, made);
            top.name = root.name + "(Clone)";
            top.m_Transform.localPosition = position ?? root.m_Transform.position;
            top.m_Transform.localRotation = rotation ?? root.m_Transform.rotation;
            foreach (KeyValuePair<Object, Object> p in new List<KeyValuePair<Object, Object>>(map))
            {
                Component from = p.Key as Component;
                if (from == null || from is Transform) continue;
                CopyFields(from, (Component)p.Value, map);
            }
            foreach (GameObject go in made)
                foreach (Component c in go.m_Components.ToArray())
                    if (c is MonoBehaviour) Scene.Register((MonoBehaviour)c);
            foreach (GameObject go in made)
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.m_Components.ToArray())
                    if (c is MonoBehaviour && !c.m_bDestroyed) Scene.Wake((MonoBehaviour)c);
            }
            Object result;
            return map.TryGetValue(original, out result) ? result : top;
        }

        static GameObject CopyTree(GameObject from, Transform parent, Dictionary<Object, Object> map, List<GameObject> made)
        {
            GameObject go = new GameObject(from.name, false);
            go.m_bActiveSelf = from.m_bActiveSelf;
            go.m_bPlaceholder = from.m_bPlaceholder;
            go.m_bLaidOut = from.m_bLaidOut;
            go.layer = from.layer;
            go.tag = from.tag;
            map[from] = go;
            map[from.m_Transform] = go.m_Transform;
            made.Add(go);
            if (parent != null)
            {
                Scene.RemoveRoot(go);
                go.m_Transform.m_Parent = parent;
                parent.m_Children.Add(go.m_Transform);
            }
            go.m_Transform.localPosition = from.m_Transform.localPosition;
            go.m_Transform.localRotation = from.m_Transform.localRotation;
            go.m_Transform.localScale = from.m_Transform.localScale;
            foreach (Component c in from.m_Components)
            {
                if (c is Transform || c.m_bDestroyed) continue;
                Component n;
                Component.s_PendingOwner = go;
                try { n = (Component)Activator.CreateInstance(c.GetType(), true); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException); continue; }
                finally { Component.s_PendingOwner = null; }
                n.m_GameObject = go;
                go.m_Components.Add(n);
                map[c] = n;
            }
            foreach (Transform t in from.m_Transform.m_Children)
                if (!t.m_GameObject.m_bDestroyed) CopyTree(t.m_GameObject, go.m_Transform, map, made);
            return go;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            Behaviour b = from as Behaviour;
            if (b != null) ((Behaviour)to).m_bEnabled = b.m_bEnabled;
            for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                bool engine = t.Assembly == s_Engine;
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (f.IsStatic || f.IsLiteral) continue;
                    if (engine) { f.SetValue(to, CopyEngineValue(f.GetValue(from), map)); continue; }
                    if (!IsSerialized(f)) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), f.FieldType, map, 0));
                }
            }
        }

        static void CopyAllFields(object from, object to, Type type, Type stop, Dictionary<Object, Object> map)
        {
            for (Type t = type; t != null && t != stop; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Fields))
                    if (!f.IsStatic && !f.IsLiteral) f.SetValue(to, f.GetValue(from));
        }

        // An engine component's own state: its arrays are copied, its animation states made anew for the copy.
        static object CopyEngineValue(object v, Dictionary<Object, Object> map)
        {
            Array a = v as Array;
            if (a != null)
            {
                Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(Remap(a.GetValue(i), map), i);
                return n;
            }
            List<AnimationState> states = v as List<AnimationState>;
            if (states != null)
            {
                List<AnimationState> n = new List<AnimationState>();
                foreach (AnimationState s in states) n.Add(s.CopyFor((Animation)map[s.m_Owner]));
                return n;
            }
            return Remap(v, map);
        }

        static object Remap(object v, Dictionary<Object, Object> map)
        {
            Object o = v as Object;
            Object n;
            if (!ReferenceEquals(o, null) && map.TryGetValue(o, out n)) return n;
            return v;
        }

        internal static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsLiteral || f.IsInitOnly || f.IsNotSerialized) return false;
            if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) return false;
            return IsSerializableType(f.FieldType);
        }

        internal static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsElementType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsElementType(t.GetGenericArguments()[0]);
            if (t.Assembly == s_Engine && t.IsValueType) return true;
            if (t.IsAbstract || t.IsInterface || t.IsGenericType || t.IsPointer || typeof(Delegate).IsAssignableFrom(t)) return false;
            if (!t.IsSerializable) return false;
            string ns = t.Namespace ?? "";
            return ns != "System" && !ns.StartsWith("System.");
        }

        static bool IsElementType(Type t)
        {
            return !t.IsArray && !(t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) && IsSerializableType(t);
        }

        static object CopyValue(object v, Type type, Dictionary<Object, Object> map, int depth)
        {
            // A null field stays null in the copy, even when its type is an array or a
            // serializable class; Unity's serializer gives such a field a new empty array or a new
            // default instance.
            if (v == null) return null;
            if (v is Object) return Remap(v, map);
            // The copy keeps the value's own runtime type, so a derived class survives in a field
            // declared as its base; Unity's serializer copies a custom class value as the field's
            // declared type and drops the derived part.
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType && t.Assembly == s_Engine) return v;
            if (t.IsArray)
            {
                Array a = (Array)v;
                Array n = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), t.GetElementType(), map, depth + 1), i);
                return n;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList l = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v) l.Add(CopyValue(e, t.GetGenericArguments()[0], map, depth + 1));
                return l;
            }
            if (depth > 7 || !IsSerializableType(t)) return null;
            object o = t.IsValueType ? v : New(t);
            for (Type b = t; b != null && b != typeof(object); b = b.BaseType)
                foreach (FieldInfo f in b.GetFields(Fields))
                    if (IsSerialized(f)) f.SetValue(o, CopyValue(f.GetValue(v), f.FieldType, map, depth + 1));
            return o;
        }

        internal static object New(Type t)
        {
            try { return Activator.CreateInstance(t, true); }
            catch (MissingMethodException) { return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t); }
        }

        sealed class ReferenceComparer : IEqualityComparer<Object>
        {
            internal static readonly ReferenceComparer Instance = new ReferenceComparer();
            public bool Equals(Object a, Object b) { return ReferenceEquals(a, b); }
            public int GetHashCode(Object o) { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(o); }
        }
    }
}
