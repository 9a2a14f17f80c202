// Stand-in for UnityEngine.Object (base of engine objects: name, Destroy, Instantiate, Find, null semantics).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        private static int s_NextInstanceId = 1;

        [NonSerialized] internal int m_InstanceId;
        [NonSerialized] internal bool m_Destroyed;
        [NonSerialized] internal string m_Name = string.Empty;
        [NonSerialized] internal bool m_IsResourceAsset;

        public Object()
        {
            m_InstanceId = s_NextInstanceId++;
        }

        public string name
        {
            get { return GetNameInternal(); }
            set { SetNameInternal(value); }
        }

        internal virtual string GetNameInternal()
        {
            return m_Name;
        }

        internal virtual void SetNameInternal(string value)
        {
            m_Name = value ?? string.Empty;
        }

        // A new id for a memberwise copy of an asset.
        internal void AssignNewInstanceId()
        {
            m_InstanceId = s_NextInstanceId++;
            m_Destroyed = false;
        }

        public override string ToString()
        {
            if (m_Destroyed) return "null";
            return name + " (" + GetType().FullName + ")";
        }

        public override bool Equals(object other)
        {
            if (other != null && !(other is Object)) return false;
            return this == (Object)other;
        }

        public override int GetHashCode()
        {
            return m_InstanceId;
        }

        private static bool IsNullOrDestroyed(Object o)
        {
            return ReferenceEquals(o, null) || o.m_Destroyed;
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = IsNullOrDestroyed(x);
            bool yNull = IsNullOrDestroyed(y);
            if (xNull || yNull) return xNull && yNull;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public static implicit operator bool(Object exists)
        {
            return !IsNullOrDestroyed(exists);
        }

        // ---- destruction ----

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        /// <summary>Destroys obj at the end of the frame in which t (scaled) seconds have passed.</summary>
        public static void Destroy(Object obj, float t)
        {
            if (IsNullOrDestroyed(obj)) return;
            World.ScheduleDestroy(obj, t);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (ReferenceEquals(go, null))
            {
                Component c = target as Component;
                if (!ReferenceEquals(c, null)) go = c.gameObject;
            }
            if (IsNullOrDestroyed(go)) return;
            // The root of the hierarchy is marked, so calling this on a child keeps its whole
            // hierarchy across loads. Unity's DontDestroyOnLoad works only on root GameObjects or
            // components on them, and logs a warning for any other object.
            go.transform.root.gameObject.m_DontDestroyOnLoad = true;
        }

        // ---- instantiation ----

        public static Object Instantiate(Object original)
        {
            return ObjectCopier.Instantiate(original, null, false, Vector3.zero, Quaternion.identity, false);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return ObjectCopier.Instantiate(original, null, false, position, rotation, true);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }

        // Copy of an asset (Material, clip ...): a memberwise copy with a new identity.
        internal virtual Object CloneAsset()
        {
            // Every field is copied shallowly, including non-serialized fields and references to
            // lists or class instances. Unity's Instantiate of an asset such as a ScriptableObject
            // copies only its serialized data.
            Object copy = (Object)MemberwiseClone();
            copy.AssignNewInstanceId();
            return copy;
        }

        // ---- finding ----

        /// <summary>A component of type T on an active scene object, or null.</summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            // Only components are searched, so a GameObject or an asset is never returned. Unity's
            // FindObjectOfType also finds loaded GameObjects and other non-component objects of
            // type T.
            foreach (Component c in World.LiveComponents(typeof(T), false))
            {
                T t = c as T;
                if (t != null) return t;
            }
            return null;
        }

    }
}
