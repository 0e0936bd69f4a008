using ProtoBuf;
using ProtoBuf.Meta;
using System;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// The model half of PASerializer: the registered types are read and written by a protobuf-net
/// runtime model that holds them in key order, so its keys are the numbers of knownTypes.
/// Nested messages come back here through the reader's and writer's model with those keys.
/// </summary>
public sealed partial class PASerializer : TypeModel
{
    private static readonly Dictionary<Type, int> knownTypes;

    public PASerializer()
    {
    }

    protected override int GetKeyImpl(Type key)
    {
        int index;
        return knownTypes.TryGetValue(key, out index) ? index : -1;
    }

    protected override void Serialize(int key, object value, ProtoWriter dest)
    {
        Runtime.Write(key, value, dest);
    }

    protected override object Deserialize(int key, object value, ProtoReader source)
    {
        return Runtime.Read(key, value, source);
    }

    /// <summary>
    /// Built on first use, after knownTypes is filled. The runtime model's per-key members are
    /// protected, so they are bound once as delegates.
    /// </summary>
    private static class Runtime
    {
        private static readonly RuntimeTypeModel model = Build();

        internal static readonly Action<int, object, ProtoWriter> Write = (Action<int, object, ProtoWriter>)Bind(
            "Serialize", typeof(Action<int, object, ProtoWriter>), typeof(int), typeof(object), typeof(ProtoWriter));

        internal static readonly Func<int, object, ProtoReader, object> Read = (Func<int, object, ProtoReader, object>)Bind(
            "Deserialize", typeof(Func<int, object, ProtoReader, object>), typeof(int), typeof(object), typeof(ProtoReader));

        private static RuntimeTypeModel Build()
        {
            Type[] types = new Type[knownTypes.Count];
            foreach (KeyValuePair<Type, int> entry in knownTypes)
                types[entry.Value] = entry.Key;
            RuntimeTypeModel runtime = RuntimeTypeModel.Create();
            foreach (Type type in types)
                runtime.Add(type, true);
            return runtime;
        }

        private static Delegate Bind(string name, Type delegateType, params Type[] parameters)
        {
            MethodInfo method = typeof(RuntimeTypeModel).GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic, null, parameters, null);
            return Delegate.CreateDelegate(delegateType, model, method);
        }
    }
}
