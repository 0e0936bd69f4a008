/*
 * A protobuf-net message with no fields of its own, carrying a nested eBossType enum that declares
 * no values.
 */
using ProtoBuf;

namespace arca
{
    [global::System.Serializable, ProtoContract(Name = @"BossInfo")]
    public class BossInfo : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

        [ProtoContract(Name = @"eBossType")]
        public enum eBossType
        {
        }
    }
}
