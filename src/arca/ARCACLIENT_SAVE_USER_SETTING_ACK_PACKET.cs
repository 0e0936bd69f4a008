/*
 * An acknowledgement with no fields; it carries nothing on the wire apart from unknown fields kept
 * in the extension store.
 */
using ProtoBuf;

namespace arca
{
    [global::System.Serializable, ProtoContract(Name = @"ARCACLIENT_SAVE_USER_SETTING_ACK_PACKET")]
    public class ARCACLIENT_SAVE_USER_SETTING_ACK_PACKET : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
