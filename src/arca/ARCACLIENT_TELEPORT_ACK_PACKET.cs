/*
 * Teleport reply with no members, so it serializes to an empty message.
 */
using ProtoBuf;

namespace arca
{
    [global::System.Serializable, ProtoContract(Name = @"ARCACLIENT_TELEPORT_ACK_PACKET")]
    public class ARCACLIENT_TELEPORT_ACK_PACKET : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

        /// <summary>
        /// Declares no named values; a field of this type would default to 0, which has no name
        /// here.
        /// </summary>
        [ProtoContract(Name = @"eTeleportResult")]
        public enum eTeleportResult
        {
        }
    }
}
