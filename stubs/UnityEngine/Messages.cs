// Part of the Unity stand-in (no Unity type): finds and calls the message methods a script declares, private or public.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> s_Cache = new Dictionary<Type, Dictionary<string, MethodInfo>>();
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static MethodInfo Find(Type type, string name)
        {
            lock (s_Cache)
            {
                Dictionary<string, MethodInfo> byName;
                if (!s_Cache.TryGetValue(type, out byName)) s_Cache[type] = byName = new Dictionary<string, MethodInfo>();
                MethodInfo found;
                if (byName.TryGetValue(name, out found)) return found;
                for (var t = type; t != null && found == null; t = t.BaseType)
                    foreach (var m in t.GetMethods(Flags))
                        if (m.Name == name && m.GetParameters().Length <= 1 && !m.ContainsGenericParameters
                            && (found == null || m.GetParameters().Length < found.GetParameters().Length))
                            found = m;
                byName[name] = found;
                return found;
            }
        }

        internal static bool Has(object target, string name) { return Find(target.GetType(), name) != null; }

        // Calls the message on target if it declares it; exceptions are logged as the engine does.
        internal static object Call(object target, string name, object arg = null)
        {
            var m = Find(target.GetType(), name);
            return m == null ? null : Invoke(target, m, arg);
        }

        internal static bool Send(object target, string name, object arg)
        {
            var m = Find(target.GetType(), name);
            if (m == null) return false;
            Invoke(target, m, arg);
            return true;
        }

        internal static object Invoke(object target, MethodInfo m, object arg)
        {
            var ps = m.GetParameters();
            object[] args = ps.Length == 0 ? null : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e, target as Object); }
            return null;
        }
    }
}
