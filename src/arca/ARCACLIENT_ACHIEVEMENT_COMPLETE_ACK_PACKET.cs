/*
 * Response body with no declared members. It serializes to an empty message, apart from any
 * unknown fields captured in its extension object.
 */
using ProtoBuf;

namespace arca
{
    [global::System.Serializable, ProtoContract(Name = @"ARCACLIENT_ACHIEVEMENT_COMPLETE_ACK_PACKET")]
    public class ARCACLIENT_ACHIEVEMENT_COMPLETE_ACK_PACKET : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

        [ProtoContract(Name = @"eResultCode")]
        public enum eResultCode
        {
        }
    }
}
