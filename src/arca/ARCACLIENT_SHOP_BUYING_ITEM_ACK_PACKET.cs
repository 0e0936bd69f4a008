/*
 * An acknowledgement of a shop purchase that declares no fields; its wire form is empty except for
 * any kept unknown fields.
 */
using ProtoBuf;

namespace arca
{
    [global::System.Serializable, ProtoContract(Name = @"ARCACLIENT_SHOP_BUYING_ITEM_ACK_PACKET")]
    public class ARCACLIENT_SHOP_BUYING_ITEM_ACK_PACKET : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
