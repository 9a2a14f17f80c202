// Stand-in for UnityEngine.GameObject (hierarchy node holding components; activation, tags, lookups, messages).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> m_Components = new List<Component>();
        [NonSerialized] internal Transform m_Transform;
        [NonSerialized] internal bool m_ActiveSelf = true;
        [NonSerialized] internal bool m_InScene;
        [NonSerialized] internal bool m_DontDestroyOnLoad;
        [NonSerialized] internal string m_Tag = "Untagged";
        [NonSerialized] internal int m_Layer;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            m_Name = name ?? string.Empty;
            m_InScene = !World.CreatingTemplates;
            m_Transform = new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            if (m_InScene) World.Register(this);
        }

        public Transform transform
        {
            get { return m_Transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public string tag
        {
            get { return m_Tag; }
            // Any string is accepted here, and null or empty becomes "Untagged"; Unity throws a
            // UnityException when the tag is not defined in its tag manager.
            set { m_Tag = string.IsNullOrEmpty(value) ? "Untagged" : value; }
        }

        public bool activeSelf
        {
            get { return m_ActiveSelf; }
        }

        /// <summary>Active itself and under active parents, in the running scene (never for prefab templates).</summary>
        public bool activeInHierarchy
        {
            get { return m_InScene && !m_Destroyed && IsActiveInTree(); }
        }

        // activeSelf of this object and all its parents (ignores whether it is in the scene).
        internal bool IsActiveInTree()
        {
            for (Transform t = m_Transform; !ReferenceEquals(t, null); t = t.m_Parent)
            {
                if (!t.m_GameObject.m_ActiveSelf) return false;
            }
            return true;
        }

        public void SetActive(bool value)
        {
            // A destroyed object silently ignores the call in this stub, whereas Unity throws a
            // MissingReferenceException when a destroyed GameObject is used.
            if (m_ActiveSelf == value || m_Destroyed) return;
            bool was = activeInHierarchy;
            m_ActiveSelf = value;
            bool now = activeInHierarchy;
            if (!was && now) World.Activate(this);
            else if (was && !now) World.Deactivate(this);
        }

        // ---- components ----

        public Component AddComponent(Type componentType)
        {
            return World.AddComponent(this, componentType);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)World.AddComponent(this, typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
            {
                if (type.IsInstanceOfType(c)) return c;
            }
            return null;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in m_Components)
            {
                if (c is T) list.Add((T)(object)c);
            }
            return list.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            List<Component> list = new List<Component>();
            CollectInChildren(this, typeof(T), false, list, true);
            return list.Count > 0 ? (T)(object)list[0] : default(T);
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            List<Component> list = new List<Component>();
            CollectInChildren(this, type, includeInactive, list, false);
            return list.ToArray();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<Component> list = new List<Component>();
            CollectInChildren(this, typeof(T), includeInactive, list, false);
            T[] result = new T[list.Count];
            for (int i = 0; i < result.Length; i++) result[i] = (T)(object)list[i];
            return result;
        }

        private Component GetComponentInParent(Type type)
        {
            for (Transform t = m_Transform; !ReferenceEquals(t, null); t = t.m_Parent)
            {
                GameObject go = t.m_GameObject;
                if (!go.IsActiveInTree()) continue;
                Component c = go.GetComponent(type);
                if (!ReferenceEquals(c, null)) return c;
            }
            return null;
        }

        public T GetComponentInParent<T>()
        {
            return (T)(object)GetComponentInParent(typeof(T));
        }

        // Depth first, this object first; inactive subtrees skipped unless includeInactive.
        private static bool CollectInChildren(GameObject go, Type type, bool includeInactive, List<Component> list, bool firstOnly)
        {
            if (!includeInactive && !go.IsActiveInTree()) return false;
            foreach (Component c in go.m_Components)
            {
                if (type.IsInstanceOfType(c))
                {
                    list.Add(c);
                    if (firstOnly) return true;
                }
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                if (CollectInChildren(child.m_GameObject, type, includeInactive, list, firstOnly) && firstOnly) return true;
            }
            return false;
        }

        // ---- messages ----

        /// <summary>Calls methodName on every script of this object (an error is logged if none has it).</summary>
        public void SendMessage(string methodName)
        {
            World.SendMessage(this, methodName, null, false);
        }

        public void SendMessage(string methodName, object value)
        {
            World.SendMessage(this, methodName, value, true);
        }

        /// <summary>Calls methodName on every script of this object and of its parents.</summary>
        public void SendMessageUpwards(string methodName, object value)
        {
            World.SendMessageUpwards(this, methodName, value, true);
        }

        // ---- static lookups (active scene objects only) ----

        /// <summary>An active object by name, or by path "Parent/Child" ("/Root/Child" anchors at a root).</summary>
        public static GameObject Find(string name)
        {
            if (name == null) return null;
            if (name.IndexOf('/') < 0)
            {
                foreach (GameObject go in World.Objects())
                {
                    if (go.m_Name == name && go.activeInHierarchy) return go;
                }
                return null;
            }
            bool rooted = name.StartsWith("/");
            string path = rooted ? name.Substring(1) : name;
            int slash = path.IndexOf('/');
            string first = path.Substring(0, slash);
            string rest = path.Substring(slash + 1);
            foreach (GameObject go in World.Objects())
            {
                if (go.m_Name != first || !go.activeInHierarchy) continue;
                if (rooted && !ReferenceEquals(go.m_Transform.m_Parent, null)) continue;
                Transform found = go.m_Transform.Find(rest);
                if (!ReferenceEquals(found, null) && found.gameObject.activeInHierarchy) return found.gameObject;
            }
            return null;
        }

        /// <summary>
        /// An unknown tag simply gives null here, and an empty array in FindGameObjectsWithTag,
        /// while Unity throws a UnityException for a tag that is not defined.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in World.Objects())
            {
                if (go.m_Tag == tag && go.activeInHierarchy) return go;
            }
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject go in World.Objects())
            {
                if (go.m_Tag == tag && go.activeInHierarchy) list.Add(go);
            }
            return list.ToArray();
        }
    }
}
