// Stand-in for the Unity engine: the loaded scene, the scripts' messages in the engine's order (Awake, OnEnable,
// Start, Update, LateUpdate, OnDisable, OnDestroy), destruction at the end of the frame, and level loading.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Scene
    {
        internal static readonly List<GameObject> s_Roots = new List<GameObject>();
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<KeyValuePair<Object, float>> s_PendingDestroy = new List<KeyValuePair<Object, float>>();
        static int s_nOrder;
        internal static string s_PendingLevel;
        static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();

        internal static void AddRoot(GameObject go)
        {
            if (!go.m_bAsset && !s_Roots.Contains(go)) s_Roots.Add(go);
        }

        internal static void RemoveRoot(GameObject go) { s_Roots.Remove(go); }

        // Every object of the scene, roots first then depth first.
        internal static List<GameObject> AllObjects()
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject r in s_Roots.ToArray()) Collect(r, list);
            return list;
        }

        static void Collect(GameObject go, List<GameObject> list)
        {
            if (go.m_bDestroyed) return;
            list.Add(go);
            foreach (Transform t in go.m_Transform.m_Children) Collect(t.m_GameObject, list);
        }

        internal static Type FindType(string name)
        {
            Type t;
            if (s_Types.TryGetValue(name, out t)) return t;
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try { types = a.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = e.Types; }
                foreach (Type x in types)
                    if (x != null && x.Name == name && typeof(Component).IsAssignableFrom(x)) { t = x; break; }
                if (t != null) break;
            }
            s_Types[name] = t;
            return t;
        }

        // Components and their messages

        internal static Component AddComponent(GameObject go, Type type, bool fillBlanks)
        {
            if (type.IsAbstract || !typeof(Component).IsAssignableFrom(type))
            {
                Debug.LogError("AddComponent: " + type.Name + " is not a component that can be added");
                return null;
            }
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (rc.m_Type0 != null && !go.m_Components.Exists(x => rc.m_Type0.IsInstanceOfType(x)))
                    AddComponent(go, rc.m_Type0, fillBlanks);
            // The scene script the loader put on a scene's root gives way to the one the game's code adds itself.
            if (go.m_SceneScript != null && go.m_SceneScript.GetType() == type)
            {
                DestroyNow(go.m_SceneScript);
                go.m_SceneScript = null;
            }
            Component c;
            Component.s_PendingOwner = go;
            try { c = (Component)Activator.CreateInstance(type, true); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
            finally { Component.s_PendingOwner = null; }
            c.m_GameObject = go;
            go.m_Components.Add(c);
            if (fillBlanks || go.m_bPlaceholder) Blanks.FillFields(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                Register(mb);
                if (go.activeInHierarchy) Wake(mb);
            }
            return c;
        }

        internal static void Register(MonoBehaviour mb)
        {
            mb.m_nOrder = ++s_nOrder;
            s_Behaviours.Add(mb);
        }

        internal static void Wake(MonoBehaviour mb)
        {
            if (!mb.m_bAwoken)
            {
                mb.m_bAwoken = true;
                Messages.CallOwn(mb, "Awake");
            }
            if (mb.m_bEnabled && !mb.m_bOnEnabled && !mb.m_bDestroyed && mb.m_GameObject.activeInHierarchy)
            {
                mb.m_bOnEnabled = true;
                Messages.CallOwn(mb, "OnEnable");
            }
        }

        static void Disable(MonoBehaviour mb)
        {
            if (!mb.m_bOnEnabled) return;
            mb.m_bOnEnabled = false;
            Messages.CallOwn(mb, "OnDisable");
        }

        internal static void ActivationChanged(GameObject go, bool now)
        {
            if (go.m_bDestroyed) return;
            foreach (Component c in go.m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.m_bDestroyed) continue;
                if (now) Wake(mb);
                else
                {
                    Disable(mb);
                    Coroutines.StopAll(mb);
                }
            }
            foreach (Transform t in go.m_Transform.m_Children.ToArray())
                if (t.m_GameObject.m_bActiveSelf) ActivationChanged(t.m_GameObject, now);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb == null || mb.m_bDestroyed || !mb.m_GameObject.activeInHierarchy) return;
            if (mb.m_bEnabled) Wake(mb);
            else Disable(mb);
        }

        // Destruction

        internal static void Destroy(Object obj, float delay)
        {
            if (ReferenceEquals(obj, null) || obj.m_bDestroyed) return;
            s_PendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.m_bDestroyed) return;
            GameObject go = obj as GameObject;
            if (go != null) { DestroyTree(go, true); return; }
            Component c = obj as Component;
            if (c != null)
            {
                if (c is Transform) { Debug.LogError("Destroying the transform component is not allowed."); return; }
                DestroyComponent(c);
                c.m_GameObject.m_Components.Remove(c);
                return;
            }
            obj.m_bDestroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                Disable(mb);
                Coroutines.StopAll(mb);
                if (mb.m_bAwoken) Messages.CallOwn(mb, "OnDestroy");
                s_Behaviours.Remove(mb);
            }
            c.m_bDestroyed = true;
        }

        static void DestroyTree(GameObject go, bool detach)
        {
            if (go.m_bDestroyed) return;
            foreach (Component c in go.m_Components.ToArray())
                if (c is MonoBehaviour) Disable((MonoBehaviour)c);
            foreach (Transform t in go.m_Transform.m_Children.ToArray()) DestroyTree(t.m_GameObject, false);
            foreach (Component c in go.m_Components.ToArray()) DestroyComponent(c);
            go.m_bDestroyed = true;
            if (detach)
            {
                if (go.m_Transform.m_Parent != null) go.m_Transform.m_Parent.m_Children.Remove(go.m_Transform);
                else RemoveRoot(go);
            }
        }

        static void FlushDestroys()
        {
            if (s_PendingDestroy.Count == 0) return;
            List<KeyValuePair<Object, float>> due = new List<KeyValuePair<Object, float>>();
            for (int i = 0; i < s_PendingDestroy.Count; i++)
            {
                if (s_PendingDestroy[i].Value <= Time.time)
                {
                    due.Add(s_PendingDestroy[i]);
                    s_PendingDestroy.RemoveAt(i--);
                }
            }
            foreach (KeyValuePair<Object, float> d in due) DestroyNow(d.Key);
        }

        // Frames

        static List<MonoBehaviour> Live()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (MonoBehaviour mb in s_Behaviours)
                if (!mb.m_bDestroyed && mb.m_bOnEnabled) list.Add(mb);
            return list;
        }

        internal static void RunFrame()
        {
            // Unlike Unity, this stub sends no FixedUpdate, OnGUI or physics messages: a frame is
            // only Start, Update, coroutines, animation events, LateUpdate, the destroys that are
            // due, and a pending level load.
            foreach (MonoBehaviour mb in Live())
            {
                if (mb.m_bStarted || !mb.m_bOnEnabled || mb.m_bDestroyed) continue;
                mb.m_bStarted = true;
                Messages.CallOwn(mb, "Start");
            }
            foreach (MonoBehaviour mb in Live())
                if (mb.m_bStarted && mb.m_bOnEnabled && !mb.m_bDestroyed) Messages.CallOwn(mb, "Update");
            Coroutines.Step(false);
            Animation.FireEvents();
            foreach (MonoBehaviour mb in Live())
                if (mb.m_bStarted && mb.m_bOnEnabled && !mb.m_bDestroyed) Messages.CallOwn(mb, "LateUpdate");
            FlushDestroys();
            Coroutines.Step(true);
            FlushDestroys();
            if (s_PendingLevel != null) LoadLevelNow();
        }

        // Loading scene X ends the objects not kept and makes one root object carrying the script X or XScene.
        internal static void LoadLevelNow()
        {
            // In Unity a level's objects come from the saved scene; in this stub nothing is read
            // from any scene file, so a level whose script is not found comes up with only the
            // empty placeholder root and a warning.
            string level = s_PendingLevel;
            s_PendingLevel = null;
            foreach (GameObject go in s_Roots.ToArray())
                if (!go.m_bKeepOnLoad) DestroyTree(go, true);
            Application.s_LoadedLevelName = level;
            GameObject root = new GameObject(level);
            root.m_bPlaceholder = true;
            root.m_bSceneRoot = true;
            Type t = FindType(level) ?? FindType(level + "Scene");
            if (t == null || t.IsAbstract) Debug.LogWarning("Scene " + level + ": no script named " + level + " or " + level + "Scene");
            else root.m_SceneScript = AddComponent(root, t, true);
        }
    }
}
