// Engine internals (no Unity counterpart of its own): finds component types by name in the loaded
// assemblies (the game's Assembly-CSharp and Assembly-CSharp-firstpass included).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class TypeResolver
    {
        private static readonly Dictionary<string, Type> s_Cache = new Dictionary<string, Type>();
        private static bool s_Loaded;

        /// <summary>A Component type by full name ("UnityEngine.UI.Text") or simple name ("Text"); the game's
        /// assemblies win over plugins, which win over the engine. Null if none.</summary>
        internal static Type FindComponentType(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            Type found;
            if (s_Cache.TryGetValue(name, out found) && found != null) return found;
            EnsureGameAssemblies();
            foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type exact = asm.IsDynamic ? null : asm.GetType(name, false);
                if (exact != null && typeof(Component).IsAssignableFrom(exact))
                {
                    s_Cache[name] = exact;
                    return exact;
                }
            }
            Type best = null;
            int bestRank = int.MaxValue;
            foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                int rank = Rank(asm);
                if (rank >= bestRank) continue;
                foreach (Type t in TypesOf(asm))
                {
                    if (!typeof(Component).IsAssignableFrom(t)) continue;
                    if (t.Name == name || (t.FullName != null && t.FullName.Replace('+', '.') == name))
                    {
                        best = t;
                        bestRank = rank;
                        break;
                    }
                }
            }
            s_Cache[name] = best;
            return best;
        }

        private static int Rank(Assembly asm)
        {
            string n = asm.GetName().Name;
            if (n == "Assembly-CSharp") return 0;
            if (n == "Assembly-CSharp-firstpass") return 1;
            if (asm == typeof(Object).Assembly) return 2;
            return 3;
        }

        private static IEnumerable<Type> TypesOf(Assembly asm)
        {
            if (asm.IsDynamic) return new Type[0];
            try
            {
                return asm.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                List<Type> list = new List<Type>();
                foreach (Type t in e.Types)
                {
                    if (t != null) list.Add(t);
                }
                return list;
            }
        }

        private static void EnsureGameAssemblies()
        {
            if (s_Loaded) return;
            s_Loaded = true;
            foreach (string n in new[] { "Assembly-CSharp", "Assembly-CSharp-firstpass" })
            {
                try
                {
                    Assembly.Load(n);
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
