// Stand-in for the Unity engine: Instantiate. Copies a GameObject hierarchy with all its components;
// references into the copied hierarchy are pointed at the copies, others are kept.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// Copies the source's object tree and its components that are not destroyed, then copies each
    /// component's fields, pointing references into the tree at the copies.
    /// </summary>
    internal static class Cloner
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly object Keep = new object();

        internal static Object Clone(Object original)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original is GameObject ? (GameObject)original : ((Component)original).m_GameObject;
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<Component> sources = new List<Component>();
            GameObject root = CloneTree(source, null, map, sources);
            root.m_Name = source.m_Name + "(Clone)";
            foreach (Component c in sources) CopyFields(c, (Component)map[c], map);
            World.OnActivated(root);
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map, List<Component> sources)
        {
            GameObject go = new GameObject(src.m_Name);
            go.m_ActiveSelf = src.m_ActiveSelf;
            map[src] = go;
            Transform st = src.m_Transform, t = go.m_Transform;
            map[st] = t;
            t.m_LocalPosition = st.m_LocalPosition;
            t.m_LocalRotation = st.m_LocalRotation;
            t.m_LocalScale = st.m_LocalScale;
            t.SetParentRaw(parent);
            foreach (Component c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(copy);
                map[c] = copy;
                sources.Add(c);
            }
            foreach (Transform child in st.m_Children) CloneTree(child.m_GameObject, t, map, sources);
            return go;
        }

        // Every instance field below the engine's base classes is copied.
        static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
        {
            for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                CopyDeclaredFields(t, src, dst, map);
            if (src is Behaviour) ((Behaviour)dst).m_Enabled = ((Behaviour)src).m_Enabled;
        }

        static void CopyDeclaredFields(Type t, object src, object dst, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in t.GetFields(Flags))
            {
                // Every field, private and readonly ones included, is copied unless it is
                // [NonSerialized], whereas Unity copies only public or [SerializeField] fields and
                // leaves the others at their initial values.
                if (f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                object v = CloneValue(f.GetValue(src), map);
                if (v != Keep) f.SetValue(dst, v);
            }
        }

        // Engine objects are remapped; arrays, lists and [Serializable] classes deep-copied; any other
        // reference (delegates, plain classes, dictionaries, arrays of those) is left as the copy's
        // constructor made it.
        static object CloneValue(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            object done;
            // Shared instances stay shared in the copy, whereas Unity serializes [Serializable]
            // classes inline, so two fields holding one instance get two separate copies.
            if (map.TryGetValue(v, out done)) return done;
            if (v is Object || v is string) return v;
            Type t = v.GetType();
            if (t.IsValueType) return v;
            if (v is Array && Copyable(t.GetElementType()))
            {
                Array a = (Array)v;
                Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
                map[v] = copy;
                for (int i = 0; i < a.Length; i++)
                {
                    object e = CloneValue(a.GetValue(i), map);
                    copy.SetValue(e == Keep ? a.GetValue(i) : e, i);
                }
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && Copyable(t.GetGenericArguments()[0]))
            {
                IList copy = (IList)Activator.CreateInstance(t);
                map[v] = copy;
                foreach (object item in (IList)v)
                {
                    object e = CloneValue(item, map);
                    copy.Add(e == Keep ? item : e);
                }
                return copy;
            }
            if (SerializableClass(t))
            {
                object copy = t.GetConstructor(Flags & ~BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
                map[v] = copy;
                for (Type b = t; b != null && b != typeof(object); b = b.BaseType) CopyDeclaredFields(b, v, copy, map);
                return copy;
            }
            return Keep;
        }

        // What the engine would serialize: values, strings, engine objects, [Serializable] classes of the
        // project, and arrays or lists of these.
        static bool Copyable(Type t)
        {
            if (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || SerializableClass(t)) return true;
            // Arrays of arrays and lists of lists count as copyable here, though Unity does not
            // serialize nested collections and leaves them out of a copy.
            if (t.IsArray) return Copyable(t.GetElementType());
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && Copyable(t.GetGenericArguments()[0]);
        }

        static bool SerializableClass(Type t)
        {
            return t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly
                && !t.Assembly.GetName().Name.StartsWith("System") && !typeof(Delegate).IsAssignableFrom(t);
        }
    }
}
