// Stands in for the Unity engine: UnityEngine.Object, the base of everything the engine owns
// (fake null once destroyed, Instantiate, Destroy).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int s_NextId;
        [NonSerialized] int m_InstanceId = ++s_NextId;
        [NonSerialized] string m_Name = "";
        [NonSerialized] internal bool m_Destroyed;
        // Loaded by Resources (or part of a loaded view): never in the scene.
        [NonSerialized] internal bool m_IsAsset;
        [NonSerialized] internal bool m_Dying;

        public virtual string name { get { return m_Name; } set { m_Name = value; } }
        public int GetInstanceID() { return m_InstanceId; }
        public override int GetHashCode() { return m_InstanceId; }
        public override bool Equals(object other)
        {
            Object o = other as Object;
            if (o == null && other != null && !(other is Object)) return false;
            return Same(this, o);
        }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        internal static bool IsNull(Object o) { return (object)o == null || o.m_Destroyed; }
        static bool Same(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator ==(Object a, Object b) { return Same(a, b); }
        public static bool operator !=(Object a, Object b) { return !Same(a, b); }
        public static implicit operator bool(Object exists) { return !IsNull(exists); }

        internal Object ShallowCopy()
        {
            Object o = (Object)MemberwiseClone();
            o.m_InstanceId = ++s_NextId;
            o.m_IsAsset = false;
            return o;
        }

        public static Object Instantiate(Object original) { return Cloner.Instantiate(original, null, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Instantiate(original, position, rotation); }

        // Destroyed at the end of the frame (or t seconds later).
        public static void Destroy(Object obj, float t) { Lifecycle.ScheduleDestroy(obj, t); }
        public static void Destroy(Object obj) { Lifecycle.ScheduleDestroy(obj, 0f); }
        public static void DestroyObject(Object obj, float t) { Lifecycle.ScheduleDestroy(obj, t); }
        public static void DestroyObject(Object obj) { Lifecycle.ScheduleDestroy(obj, 0f); }
        public static void DestroyImmediate(Object obj) { Lifecycle.DestroyNow(obj); }
        /// <summary>
        /// The flag is ignored and assets are destroyed as well; Unity refuses to destroy an asset
        /// unless allowDestroyingAssets is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { Lifecycle.DestroyNow(obj); }
        // There is one scene and it is never unloaded.
        public static void DontDestroyOnLoad(Object target) { }

        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in Scene.ActiveObjects())
                foreach (Component c in go.m_Components)
                    if (type.IsInstanceOfType(c)) found.Add(c);
            if (type.IsAssignableFrom(typeof(GameObject)))
                found.AddRange(Scene.ActiveObjects());
            return found.ToArray();
        }
        public static Object FindObjectOfType(Type type)
        {
            Object[] all = FindObjectsOfType(type);
            return all.Length > 0 ? all[0] : null;
        }
    }
}
