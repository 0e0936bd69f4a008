// Stand-in for the Unity engine: Object, the base of every engine object (fake null, Instantiate, Destroy, Find).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Gives destroyed objects Unity's fake-null equality and bool test, and hands Instantiate to
    /// Cloner and the destroy calls to World. The Find methods scan only components on active
    /// objects, so unlike Unity they never return a GameObject.
    /// </summary>
    public class Object
    {
        internal string m_Name = "";
        internal bool m_Destroyed;

        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName() { return m_Name; }
        internal virtual void SetName(string value) { m_Name = value; }

        static bool IsNull(Object o) { return (object)o == null || o.m_Destroyed; }

        // Destroyed objects compare equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static Object Instantiate(Object original) { return Cloner.Clone(original); }

        public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original); }

        public static void Destroy(Object obj) { World.DestroyLater(obj); }

        public static void DestroyImmediate(Object obj) { World.DestroyNow(obj); }

        public static void DestroyObject(Object obj) { World.DestroyLater(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if ((object)go == null && target is Component) go = ((Component)target).m_GameObject;
            if ((object)go != null) go.m_DontDestroy = true;
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (Component c in World.LiveComponents())
                if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> list = new List<T>();
            foreach (Component c in World.LiveComponents())
                if (c is T) list.Add((T)(Object)c);
            return list.ToArray();
        }
    }
}
