// Stands in for the Unity engine: the scene, the MonoBehaviour life cycle, destroying, and
// SendMessage (all by reflection, private methods included).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Reproduces the engine's scene bookkeeping in memory: Scene keeps the root list and walks
    /// trees, Lifecycle looks up callbacks by reflection once per type and runs Awake, OnEnable,
    /// OnDisable and OnDestroy as objects are added, toggled or destroyed, with Destroy requests
    /// queued until their time is due, and Messages resolves SendMessage targets by name on each
    /// MonoBehaviour.
    /// </summary>
    internal static class Scene
    {
        // Root objects of the scene, active or not, in creation order.
        internal static readonly List<GameObject> Roots = new List<GameObject>();

        // Every active scene object, depth first.
        internal static List<GameObject> ActiveObjects()
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject root in Roots.ToArray()) Collect(root, list, true);
            return list;
        }
        internal static void Collect(GameObject go, List<GameObject> list, bool activeOnly)
        {
            if (activeOnly && !go.m_ActiveSelf) return;
            list.Add(go);
            foreach (Transform child in go.m_Transform.m_Children.ToArray()) Collect(child.m_GameObject, list, activeOnly);
        }

        // "Child" is the object named Child; "Parent/Child" one whose ancestors hold a Parent.
        internal static bool MatchesPath(Transform t, string path)
        {
            if (t.name == path) return true;
            string[] parts = path.Split('/');
            if (parts.Length < 2 || t.name != parts[parts.Length - 1]) return false;
            int i = parts.Length - 2;
            // Path segments need not be direct parents here: each segment only has to match some
            // later ancestor, so "A/C" finds C under A/B/C (C matches, B is skipped, A matches),
            // while Unity's Find walks the path one parent at a time.
            for (Transform p = t.m_Parent; p != null && i >= 0; p = p.m_Parent)
                if (p.name == parts[i]) i--;
            return i < 0;
        }
    }

    internal static class Lifecycle
    {
        internal sealed class Methods
        {
            public MethodInfo Awake, Start, Update, FixedUpdate, LateUpdate, OnGUI, OnEnable, OnDisable, OnDestroy, OnApplicationQuit;
        }
        static readonly Dictionary<Type, Methods> s_Methods = new Dictionary<Type, Methods>();
        // Scene behaviours that had their Awake, in that order (destroyed ones are swept each frame).
        internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        static readonly List<KeyValuePair<Object, float>> s_PendingDestroy = new List<KeyValuePair<Object, float>>();

        internal static Methods Of(MonoBehaviour mb)
        {
            if (mb.m_Methods != null) return mb.m_Methods;
            Type t = mb.GetType();
            Methods m;
            if (!s_Methods.TryGetValue(t, out m))
            {
                m = new Methods
                {
                    Awake = Find(t, "Awake"), Start = Find(t, "Start"), Update = Find(t, "Update"),
                    FixedUpdate = Find(t, "FixedUpdate"), LateUpdate = Find(t, "LateUpdate"), OnGUI = Find(t, "OnGUI"),
                    OnEnable = Find(t, "OnEnable"), OnDisable = Find(t, "OnDisable"), OnDestroy = Find(t, "OnDestroy"),
                    OnApplicationQuit = Find(t, "OnApplicationQuit"),
                };
                s_Methods[t] = m;
            }
            return mb.m_Methods = m;
        }
        static MethodInfo Find(Type t, string name)
        {
            for (; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
                    null, Type.EmptyTypes, null);
                if (m != null) return m;
            }
            return null;
        }

        // Calls a callback; what it throws is printed and the frame goes on, as in Unity.
        internal static object Call(MonoBehaviour mb, MethodInfo m, object[] args = null)
        {
            if (m == null) return null;
            try { return m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args, null); }
            catch (Exception e) { Debug.LogException(e); return null; }
        }

        // Brings a behaviour's state in line with its object: Awake once the object is active in
        // the scene, OnEnable/OnDisable as it turns on and off, coroutines stop when inactive.
        internal static void Refresh(MonoBehaviour mb)
        {
            if (mb.m_Destroyed || mb.m_Dying || mb.m_GameObject == null) return;
            bool live = mb.m_GameObject.IsLive;
            if (live && !mb.m_Awoken)
            {
                mb.m_Awoken = true;
                Behaviours.Add(mb);
                Call(mb, Of(mb).Awake);
                if (mb.m_Destroyed || mb.m_Dying) return;
                live = mb.m_GameObject.IsLive;
            }
            bool on = live && mb.m_Enabled;
            if (on != mb.m_OnState)
            {
                mb.m_OnState = on;
                Call(mb, on ? Of(mb).OnEnable : Of(mb).OnDisable);
            }
            if (!live) Scheduler.Stop(mb, c => true);
        }

        internal static void RefreshTree(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
                if (c is MonoBehaviour mb) Refresh(mb);
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
                RefreshTree(child.m_GameObject);
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            // Asking for a Transform returns the object's existing one, whereas Unity refuses a
            // second Transform with a warning and returns null.
            if (type == typeof(Transform)) return go.m_Transform;
            AddRequired(go, type);
            Component c = Attach(go, type);
            if (c is MonoBehaviour mb) Refresh(mb);
            return c;
        }
        internal static void AddRequired(GameObject go, Type type)
        {
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type t in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (t != null && !t.IsAbstract && go.GetComponent(t) == null) AddComponent(go, t);
        }
        // Adds the component with no life-cycle call (assets and clones under construction).
        internal static Component Attach(GameObject go, Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = go;
            go.m_Components.Add(c);
            return c;
        }

        static bool IsAsset(Object o)
        {
            GameObject go = o as GameObject ?? (o as Component)?.m_GameObject;
            return go != null ? go.m_Transform.root.m_GameObject.m_IsAsset : o.m_IsAsset;
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (Object.IsNull(obj)) return;
            s_PendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }
        // Performs the Destroys that are due (end of frame).
        internal static void DestroyPending()
        {
            for (int guard = 0; guard < 10; guard++)
            {
                List<Object> due = new List<Object>();
                s_PendingDestroy.RemoveAll(p => { if (p.Value > Time.time) return false; due.Add(p.Key); return true; });
                if (due.Count == 0) return;
                foreach (Object o in due) DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object o)
        {
            if (Object.IsNull(o) || o.m_Dying) return;
            if (IsAsset(o)) { Debug.LogError("Destroying assets is not permitted to avoid data loss."); return; }
            if (o is GameObject go) DestroyTree(go);
            else if (o is Transform) Debug.LogError("Can't destroy Transform component of '" + o.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
            else if (o is Component c) DestroyComponent(c);
            else o.m_Destroyed = true;
        }

        static void DestroyTree(GameObject go)
        {
            List<GameObject> all = new List<GameObject>();
            Scene.Collect(go, all, false);
            List<MonoBehaviour> mbs = new List<MonoBehaviour>();
            foreach (GameObject g in all)
            {
                g.m_Dying = true;
                foreach (Component c in g.m_Components)
                {
                    c.m_Dying = true;
                    if (c is MonoBehaviour mb) mbs.Add(mb);
                }
            }
            foreach (MonoBehaviour mb in mbs)
                if (mb.m_OnState) { mb.m_OnState = false; Call(mb, Of(mb).OnDisable); }
            foreach (MonoBehaviour mb in mbs)
                if (mb.m_Awoken) Call(mb, Of(mb).OnDestroy);
            Transform t = go.m_Transform;
            if (t.m_Parent != null) t.m_Parent.m_Children.Remove(t);
            else Scene.Roots.Remove(go);
            t.m_Parent = null;
            foreach (GameObject g in all)
            {
                g.m_Destroyed = true;
                foreach (Component c in g.m_Components) c.m_Destroyed = true;
            }
            foreach (MonoBehaviour mb in mbs) Forget(mb);
        }

        static void DestroyComponent(Component c)
        {
            c.m_Dying = true;
            if (c is MonoBehaviour mb)
            {
                if (mb.m_OnState) { mb.m_OnState = false; Call(mb, Of(mb).OnDisable); }
                if (mb.m_Awoken) Call(mb, Of(mb).OnDestroy);
                Forget(mb);
            }
            c.m_GameObject.m_Components.Remove(c);
            c.m_Destroyed = true;
        }

        static void Forget(MonoBehaviour mb)
        {
            Scheduler.Stop(mb, c => true);
            Scheduler.CancelInvoke(mb, null);
        }

        internal static void ClearPending() { s_PendingDestroy.Clear(); }
    }

    internal static class Messages
    {
        static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo[]> s_Cache = new Dictionary<KeyValuePair<Type, string>, MethodInfo[]>();

        // The methods of that name with 0 or 1 parameter, from the most derived class that has one.
        static MethodInfo[] Candidates(Type t, string name)
        {
            KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(t, name);
            MethodInfo[] found;
            if (s_Cache.TryGetValue(key, out found)) return found;
            found = new MethodInfo[0];
            for (Type k = t; k != null && k != typeof(MonoBehaviour); k = k.BaseType)
            {
                List<MethodInfo> list = new List<MethodInfo>();
                foreach (MethodInfo m in k.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) list.Add(m);
                if (list.Count > 0) { found = list.ToArray(); break; }
            }
            return s_Cache[key] = found;
        }

        // Calls the method with the argument when it takes one, without when it takes none.
        internal static bool TryCall(MonoBehaviour mb, string name, object arg, out object result)
        {
            result = null;
            MethodInfo[] ms = Candidates(mb.GetType(), name);
            if (ms.Length == 0) return false;
            MethodInfo pick = null;
            if (arg != null)
                foreach (MethodInfo m in ms)
                    if (m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType.IsInstanceOfType(arg)) { pick = m; break; }
            if (pick == null)
                foreach (MethodInfo m in ms)
                    if (m.GetParameters().Length == 0) { pick = m; break; }
            if (pick == null) pick = ms[0];
            object[] args = null;
            if (pick.GetParameters().Length == 1)
            {
                Type pt = pick.GetParameters()[0].ParameterType;
                args = new object[] { arg ?? (pt.IsValueType ? Activator.CreateInstance(pt) : null) };
            }
            result = Lifecycle.Call(mb, pick, args);
            return true;
        }

        internal static object Call(MonoBehaviour mb, string name, object arg, bool logMissing)
        {
            object result;
            if (!TryCall(mb, name, arg, out result) && logMissing)
                Debug.LogError("Method '" + name + "' not found on " + mb.GetType().Name);
            return result;
        }

        static bool SendTo(GameObject go, string name, object value)
        {
            bool any = false;
            foreach (Component c in go.m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.m_Destroyed) continue;
                object result;
                if (TryCall(mb, name, value, out result))
                {
                    any = true;
                    if (result is IEnumerator routine) mb.StartCoroutine(routine);
                }
            }
            return any;
        }

        // As in Unity, messages are not sent to inactive objects.
        internal static void Send(GameObject go, string name, object value, SendMessageOptions options)
        {
            bool any = go.activeInHierarchy && SendTo(go, name, value);
            if (!any && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        internal static void Broadcast(GameObject go, string name, object value, SendMessageOptions options)
        {
            bool any = false;
            if (go.activeInHierarchy)
            {
                List<GameObject> all = new List<GameObject>();
                Scene.Collect(go, all, true);
                foreach (GameObject g in all) any |= SendTo(g, name, value);
            }
            if (!any && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("BroadcastMessage " + name + " has no receiver!");
        }

        internal static void Upwards(GameObject go, string name, object value, SendMessageOptions options)
        {
            bool any = false;
            if (go.activeInHierarchy)
                for (Transform t = go.m_Transform; t != null; t = t.m_Parent) any |= SendTo(t.m_GameObject, name, value);
            if (!any && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + name + " has no receiver!");
        }
    }
}
