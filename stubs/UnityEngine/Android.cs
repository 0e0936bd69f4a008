// Stand-in for the Unity engine: the Java bridge. Every call goes to EngineHost.AndroidHandler
// (class name, member name, arguments); without a handler, calls do nothing and return defaults.
namespace UnityEngine
{
    public class AndroidJavaObject
    {
        internal readonly string m_ClassName;

        internal AndroidJavaObject(string className, bool noInit) { m_ClassName = className; }

        // The handler sees a construction as the member "<init>".
        public AndroidJavaObject(string className, params object[] args)
        {
            m_ClassName = className;
            Send("<init>", args);
        }

        object Send(string member, object[] args)
        {
            return EngineHost.AndroidHandler == null ? null : EngineHost.AndroidHandler(m_ClassName, member, args);
        }

        // A field read is the field name with no arguments; a write passes the value as the one argument.
        public T GetStatic<T>(string fieldName)
        {
            object value = Send(fieldName, new object[0]);
            return value is T ? (T)value : default(T);
        }

        public void SetStatic<T>(string fieldName, T val) { Send(fieldName, new object[] { val }); }

        public void Call(string methodName, params object[] args) { Send(methodName, args); }
        public T Call<T>(string methodName, params object[] args) { object value = Send(methodName, args); return value is T ? (T)value : default(T); }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, true) { }
    }
}
