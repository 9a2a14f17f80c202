// Engine internals (no Unity counterpart of its own): Object.Instantiate's deep copy, and which fields
// count as serialized (copied by Instantiate, settable from prefab files).
//
// A script's field is copied as the engine serializes it: public or [SerializeField], not static,
// readonly or [NonSerialized], of a serializable type (primitive, string, enum, engine value type,
// UnityEngine.Object reference, [Serializable] class or struct, array or List<T> of these). Engine
// components (types of this assembly) copy all their fields but [NonSerialized] ones. References to
// objects inside the copied hierarchy are redirected to the copies; others stay.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

#pragma warning disable SYSLIB0050 // the [Serializable]/[NonSerialized] marks are read, not used to serialize

namespace UnityEngine
{
    internal static class ObjectCopier
    {
        private const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private const int MaxDepth = 10;
        private static readonly Assembly s_EngineAssembly = typeof(Object).Assembly;
        private static readonly object s_Skip = new object();
        private static readonly Dictionary<Type, List<FieldInfo>> s_Fields = new Dictionary<Type, List<FieldInfo>>();

        // ---- Instantiate ----

        internal static Object Instantiate(Object original, Transform parent, bool worldStays, Vector3 pos, Quaternion rot, bool hasPosRot)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcRoot = original as GameObject;
            Component srcComponent = original as Component;
            if (!ReferenceEquals(srcComponent, null)) srcRoot = srcComponent.m_GameObject;
            if (ReferenceEquals(srcRoot, null))
            {
                Object copy = original.CloneAsset();
                copy.m_Name = original.m_Name + "(Clone)";
                copy.m_IsResourceAsset = false;
                return copy;
            }

            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root = CopyTree(srcRoot, map, pairs);
            root.m_Name = srcRoot.m_Name + "(Clone)";
            foreach (KeyValuePair<Component, Component> p in pairs)
            {
                CopyComponentState(p.Key, p.Value, map);
            }

            Transform rt = root.m_Transform;
            Transform st = srcRoot.m_Transform;
            if (!ReferenceEquals(parent, null))
            {
                rt.m_Parent = parent;
                parent.m_Children.Add(rt);
            }
            if (hasPosRot)
            {
                rt.position = pos;
                rt.rotation = rot;
            }
            else if (ReferenceEquals(parent, null) || worldStays)
            {
                rt.position = st.position;
                rt.rotation = st.rotation;
            }
            if (root.activeInHierarchy) World.Activate(root);
            return ReferenceEquals(srcComponent, null) ? (Object)root : map[srcComponent];
        }

        // New scene objects for src and its children, with new (not yet filled) components.
        private static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject go = new GameObject(src.m_Name);
            go.m_ActiveSelf = src.m_ActiveSelf;
            go.m_Tag = src.m_Tag;
            go.m_Layer = src.m_Layer;
            map[src] = go;
            Transform st = src.m_Transform;
            foreach (Component c in src.m_Components)
            {
                Component copy;
                if (c is Transform)
                {
                    copy = c.GetType() == typeof(Transform) ? go.m_Transform : World.AddComponent(go, c.GetType());
                }
                else
                {
                    copy = World.CreateComponent(c.GetType());
                    World.Attach(go, copy);
                }
                map[c] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(c, copy));
            }
            Transform t = go.m_Transform;
            t.m_LocalPosition = st.m_LocalPosition;
            t.m_LocalRotation = st.m_LocalRotation;
            t.m_LocalScale = st.m_LocalScale;
            foreach (Transform child in st.m_Children)
            {
                GameObject cc = CopyTree(child.m_GameObject, map, pairs);
                cc.m_Transform.m_Parent = t;
                t.m_Children.Add(cc.m_Transform);
            }
            return go;
        }

        private static void CopyComponentState(Component src, Component dst, Dictionary<Object, Object> map)
        {
            Behaviour sb = src as Behaviour;
            if (!ReferenceEquals(sb, null)) ((Behaviour)dst).m_Enabled = sb.m_Enabled;
            CopyFields(src, dst, src.GetType(), map, 0);
        }

        private static void CopyFields(object src, object dst, Type type, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in SerializedFields(type))
            {
                object v = CopyValue(f.GetValue(src), f.FieldType, IsEngineField(f), map, depth);
                if (!ReferenceEquals(v, s_Skip)) f.SetValue(dst, v);
            }
        }

        private static object CopyValue(object v, Type declared, bool engine, Dictionary<Object, Object> map, int depth)
        {
            if (v == null) return engine ? null : DefaultFor(declared, depth);
            Object o = v as Object;
            if (!ReferenceEquals(o, null))
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || v is decimal || t.IsValueType) return v;
            if (depth >= MaxDepth) return s_Skip;
            if (t.IsArray)
            {
                Array a = (Array)v;
                Type et = t.GetElementType();
                Array copy = Array.CreateInstance(et, a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    object e = CopyValue(a.GetValue(i), et, engine, map, depth + 1);
                    if (!ReferenceEquals(e, s_Skip)) copy.SetValue(e, i);
                }
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type et = t.GetGenericArguments()[0];
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v)
                {
                    object ce = CopyValue(e, et, engine, map, depth + 1);
                    copy.Add(ReferenceEquals(ce, s_Skip) ? null : ce);
                }
                return copy;
            }
            if (typeof(Delegate).IsAssignableFrom(t)) return s_Skip;
            if (IsCustomSerializable(t) || (engine && t.Assembly == s_EngineAssembly))
            {
                object copy = NewInstance(t);
                CopyFields(v, copy, t, map, depth + 1);
                return copy;
            }
            return s_Skip;
        }

        // ---- which fields ----

        internal static bool IsEngineField(FieldInfo f)
        {
            return f.DeclaringType.Assembly == s_EngineAssembly;
        }

        /// <summary>The fields of type (and its bases) that are copied and may be set from prefab files.</summary>
        internal static List<FieldInfo> SerializedFields(Type type)
        {
            List<FieldInfo> list;
            if (s_Fields.TryGetValue(type, out list)) return list;
            list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Declared))
                {
                    if (f.IsNotSerialized) continue;
                    if (IsEngineField(f))
                    {
                        list.Add(f);
                        continue;
                    }
                    if (f.IsInitOnly || f.IsLiteral) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                    if (!IsSerializableType(f.FieldType)) continue;
                    list.Add(f);
                }
            }
            s_Fields[type] = list;
            return list;
        }

        private static bool IsSerializableType(Type t)
        {
            if (IsSerializableElement(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializableElement(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableElement(t.GetGenericArguments()[0]);
            return false;
        }

        private static bool IsSerializableElement(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsValueType && t.Assembly == s_EngineAssembly) return true;
            return IsCustomSerializable(t);
        }

        // A [Serializable] class or struct of the game, a plugin or the engine (not a system collection).
        internal static bool IsCustomSerializable(Type t)
        {
            if (t.IsAbstract || t.IsInterface || t.IsGenericType || t.IsArray || t.IsPrimitive) return false;
            if ((t.Attributes & TypeAttributes.Serializable) == 0) return false;
            if (typeof(Object).IsAssignableFrom(t) || typeof(Delegate).IsAssignableFrom(t)) return false;
            string asm = t.Assembly.GetName().Name;
            return !(asm.StartsWith("System") || asm == "mscorlib" || asm == "netstandard");
        }

        internal static object NewInstance(Type t)
        {
            try
            {
                return Activator.CreateInstance(t, true);
            }
            catch (MissingMethodException)
            {
                return RuntimeHelpers.GetUninitializedObject(t);
            }
        }

        // What the engine gives a serialized field that holds nothing: "" for strings, empty arrays and
        // lists, a new object for a [Serializable] class; null for object references.
        private static object DefaultFor(Type declared, int depth)
        {
            if (declared == typeof(string)) return string.Empty;
            if (declared.IsArray) return Array.CreateInstance(declared.GetElementType(), 0);
            if (declared.IsGenericType && declared.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(declared);
            if (depth < MaxDepth && !declared.IsValueType && IsCustomSerializable(declared))
            {
                object o = NewInstance(declared);
                Normalize(o, declared, depth + 1);
                return o;
            }
            return null;
        }

        /// <summary>Fills the empty serialized fields of a script or nested object as the engine's loading does.</summary>
        internal static void Normalize(object target, Type type, int depth)
        {
            if (depth >= MaxDepth) return;
            foreach (FieldInfo f in SerializedFields(type))
            {
                if (IsEngineField(f)) continue;
                object v = f.GetValue(target);
                if (v == null)
                {
                    object d = DefaultFor(f.FieldType, depth);
                    if (d != null) f.SetValue(target, d);
                }
                else if (!f.FieldType.IsValueType && IsCustomSerializable(v.GetType()))
                {
                    Normalize(v, v.GetType(), depth + 1);
                }
            }
        }
    }
}
