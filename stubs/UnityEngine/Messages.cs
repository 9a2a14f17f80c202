// Engine internals (no Unity counterpart of its own): finding and calling script methods by name,
// the engine messages of a script type (Awake, Update ...) and SendMessage.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal sealed class ScriptInfo
    {
        public MethodInfo Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy;
        public MethodInfo OnTriggerEnter, OnTriggerExit, OnLevelWasLoaded;
        public bool HasAny;

        private static readonly Dictionary<Type, ScriptInfo> s_Cache = new Dictionary<Type, ScriptInfo>();

        public static ScriptInfo Get(Type type)
        {
            ScriptInfo info;
            if (s_Cache.TryGetValue(type, out info)) return info;
            info = new ScriptInfo();
            info.Awake = Messages.FindMessage(type, "Awake", 0);
            info.OnEnable = Messages.FindMessage(type, "OnEnable", 0);
            info.Start = Messages.FindMessage(type, "Start", 0);
            info.Update = Messages.FindMessage(type, "Update", 0);
            info.LateUpdate = Messages.FindMessage(type, "LateUpdate", 0);
            info.OnDisable = Messages.FindMessage(type, "OnDisable", 0);
            info.OnDestroy = Messages.FindMessage(type, "OnDestroy", 0);
            info.OnTriggerEnter = Messages.FindMessage(type, "OnTriggerEnter", 1) ?? Messages.FindMessage(type, "OnTriggerEnter", 0);
            info.OnTriggerExit = Messages.FindMessage(type, "OnTriggerExit", 1) ?? Messages.FindMessage(type, "OnTriggerExit", 0);
            info.OnLevelWasLoaded = Messages.FindMessage(type, "OnLevelWasLoaded", 1) ?? Messages.FindMessage(type, "OnLevelWasLoaded", 0);
            info.HasAny = info.Awake != null || info.OnEnable != null || info.Start != null || info.Update != null
                || info.LateUpdate != null || info.OnDisable != null || info.OnDestroy != null
                || info.OnTriggerEnter != null || info.OnTriggerExit != null || info.OnLevelWasLoaded != null;
            s_Cache[type] = info;
            return info;
        }
    }

    internal static class Messages
    {
        private const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private static readonly Dictionary<Type, Dictionary<string, List<MethodInfo>>> s_Methods =
            new Dictionary<Type, Dictionary<string, List<MethodInfo>>>();

        // Instance methods by name, most derived first, private ones of base classes included
        // (an override hides the base method it overrides).
        internal static List<MethodInfo> MethodsNamed(Type type, string name)
        {
            Dictionary<string, List<MethodInfo>> byName;
            if (!s_Methods.TryGetValue(type, out byName))
            {
                byName = new Dictionary<string, List<MethodInfo>>();
                HashSet<(Module, int)> slots = new HashSet<(Module, int)>();
                for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(Declared))
                    {
                        if (m.IsGenericMethodDefinition) continue;
                        if (m.IsVirtual)
                        {
                            MethodInfo b = m.GetBaseDefinition();
                            if (!slots.Add((b.Module, b.MetadataToken))) continue;
                        }
                        List<MethodInfo> list;
                        if (!byName.TryGetValue(m.Name, out list))
                        {
                            list = new List<MethodInfo>();
                            byName[m.Name] = list;
                        }
                        list.Add(m);
                    }
                }
                s_Methods[type] = byName;
            }
            List<MethodInfo> found;
            return byName.TryGetValue(name, out found) ? found : null;
        }

        internal static MethodInfo FindMessage(Type type, string name, int paramCount)
        {
            List<MethodInfo> list = MethodsNamed(type, name);
            if (list == null) return null;
            foreach (MethodInfo m in list)
            {
                if (m.GetParameters().Length == paramCount) return m;
            }
            return null;
        }

        /// <summary>Calls a method, logging (not throwing) what it throws, as the engine does. Returns its result.</summary>
        internal static object Call(object target, MethodInfo method, object[] args)
        {
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                World.ReportException(e.InnerException ?? e);
            }
            catch (Exception e)
            {
                World.ReportException(e);
            }
            return null;
        }

        // Calls a lifecycle message; Start returning IEnumerator becomes a coroutine.
        internal static void CallMessage(Component target, MethodInfo method)
        {
            if (method == null) return;
            object result = Call(target, method, null);
            IEnumerator routine = result as IEnumerator;
            MonoBehaviour mb = target as MonoBehaviour;
            if (routine != null && !ReferenceEquals(mb, null)) mb.StartCoroutine(routine);
        }

        // Picks the overload for a call with (hasValue ? value : no argument).
        internal static MethodInfo Pick(Type type, string name, object value, bool hasValue, out object[] args)
        {
            args = null;
            List<MethodInfo> list = MethodsNamed(type, name);
            if (list == null) return null;
            if (hasValue)
            {
                foreach (MethodInfo m in list)
                {
                    ParameterInfo[] ps = m.GetParameters();
                    object converted;
                    if (ps.Length == 1 && TryConvert(value, ps[0].ParameterType, out converted))
                    {
                        args = new object[] { converted };
                        return m;
                    }
                }
            }
            foreach (MethodInfo m in list)
            {
                if (m.GetParameters().Length == 0) return m;
            }
            return null;
        }

        internal static bool TryConvert(object value, Type type, out object converted)
        {
            converted = value;
            if (value == null) return !type.IsValueType || Nullable.GetUnderlyingType(type) != null;
            if (type.IsInstanceOfType(value)) return true;
            try
            {
                if (type.IsEnum && (value is string || value.GetType().IsPrimitive))
                {
                    converted = value is string ? Enum.Parse(type, (string)value) : Enum.ToObject(type, value);
                    return true;
                }
                if (value is IConvertible && (type.IsPrimitive || type == typeof(string) || type == typeof(decimal)))
                {
                    converted = Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
                    return true;
                }
            }
            catch (Exception)
            {
            }
            return false;
        }

        /// <summary>Calls the method named methodName on every script of go. Returns how many received it.</summary>
        internal static int Send(GameObject go, string methodName, object value, bool hasValue)
        {
            int receivers = 0;
            // Every script of go is called whether or not go is active, because Send makes no
            // activity check of its own. Unity's SendMessage sends nothing to an inactive
            // GameObject.
            foreach (Component c in go.m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (ReferenceEquals(mb, null) || mb.m_Destroyed) continue;
                object[] args;
                MethodInfo m = Pick(mb.GetType(), methodName, value, hasValue, out args);
                if (m == null)
                {
                    if (MethodsNamed(mb.GetType(), methodName) != null)
                    {
                        Debug.LogError("Failed to call function " + methodName + " of class " + mb.GetType().Name
                            + ": the argument does not fit its parameters.");
                        receivers++;
                    }
                    continue;
                }
                receivers++;
                Call(mb, m, args);
            }
            return receivers;
        }

        // The IEnumerator returned by the method methodName (0 or 1 parameter) of a script, or null.
        internal static IEnumerator CallForEnumerator(MonoBehaviour target, string methodName, object value)
        {
            object[] args;
            MethodInfo m = Pick(target.GetType(), methodName, value, value != null, out args);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType)) return null;
            if (args == null && m.GetParameters().Length == 1) args = new object[] { null };
            return Call(target, m, args) as IEnumerator;
        }

        // Invoke / InvokeRepeating: a parameterless method by name.
        internal static bool CallByName(MonoBehaviour target, string methodName)
        {
            MethodInfo m = FindMessage(target.GetType(), methodName, 0);
            if (m == null) return false;
            Call(target, m, null);
            return true;
        }
    }
}
