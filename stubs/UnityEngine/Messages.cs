// Stand-in for the Unity engine: messages found by name (public or private, base classes included,
// the most derived declaration first), cached per type.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<(Type, string, Type), MethodInfo> s_Cache = new Dictionary<(Type, string, Type), MethodInfo>();

        // argType null: no argument; otherwise a method taking one such argument, or none.
        internal static MethodInfo Find(Type type, string name, Type argType)
        {
            MethodInfo found;
            if (s_Cache.TryGetValue((type, name, argType), out found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo none = null;
                foreach (MethodInfo m in t.GetMethods(Flags))
                {
                    if (m.Name != name || m.IsAbstract || m.IsGenericMethodDefinition) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 0) none = none ?? m;
                    else if (argType != null && ps.Length == 1 && Accepts(ps[0].ParameterType, argType)) { found = m; break; }
                }
                found = found ?? none;
            }
            s_Cache[(type, name, argType)] = found;
            return found;
        }

        static bool Accepts(Type parameter, Type argType)
        {
            return argType == typeof(void) ? !parameter.IsValueType : parameter.IsAssignableFrom(argType);
        }

        // Calls the message if the component has it; exceptions are reported and swallowed, as in the engine.
        internal static bool Call(Component target, string name, object arg)
        {
            MethodInfo m = Find(target.GetType(), name, arg == null ? null : arg.GetType());
            if (m == null) return false;
            Invoke(target, m, arg);
            return true;
        }

        // SendMessage: a null value still matches a one-argument receiver.
        internal static bool Send(Component target, string name, object value)
        {
            MethodInfo m = Find(target.GetType(), name, value == null ? typeof(void) : value.GetType());
            if (m == null) return false;
            Invoke(target, m, value);
            return true;
        }

        static void Invoke(Component target, MethodInfo m, object arg)
        {
            try
            {
                m.Invoke(target, m.GetParameters().Length == 0 ? null : new object[] { arg });
            }
            catch (TargetInvocationException e)
            {
                EngineHost.Report(e.InnerException);
            }
        }
    }
}
