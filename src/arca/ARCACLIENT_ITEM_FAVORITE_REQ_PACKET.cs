/*
 * Protobuf-net contract with no declared fields: it writes nothing of its own, and received fields
 * are kept in the extension object.
 */
using ProtoBuf;

namespace arca
{
    [global::System.Serializable, ProtoContract(Name = @"ARCACLIENT_ITEM_FAVORITE_REQ_PACKET")]
    public class ARCACLIENT_ITEM_FAVORITE_REQ_PACKET : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
