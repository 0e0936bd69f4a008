/*
 * Protobuf-net contract with no declared fields, so every received field goes to the extension
 * object. It also declares a nested eUseResult enum with no named values.
 */
using ProtoBuf;

namespace arca
{
    [global::System.Serializable, ProtoContract(Name = @"ARCACLIENT_ITEM_USE_TO_TARGET_ACK_PACKET")]
    public class ARCACLIENT_ITEM_USE_TO_TARGET_ACK_PACKET : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

        [ProtoContract(Name = @"eUseResult")]
        public enum eUseResult
        {
        }
    }
}
