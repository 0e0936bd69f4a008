using ProtoBuf;

namespace arca
{
    /// <summary>
    /// Notification body carrying one required result code from the nested eResult enum. The enum
    /// is encoded as a varint of its numeric value, and unknown fields are preserved in the
    /// extension object.
    /// </summary>
    [global::System.Serializable, ProtoContract(Name = @"ARCACLIENT_AUTH_ERROR_NOTI_PACKET")]
    public class ARCACLIENT_AUTH_ERROR_NOTI_PACKET : IExtensible
    {
        /// <summary>
        /// Required field 1 is always written. An instance whose result was never assigned holds 0.
        /// </summary>
        private ARCACLIENT_AUTH_ERROR_NOTI_PACKET.eResult _result;
        [ProtoMember(1, IsRequired = true, Name = @"result", DataFormat = DataFormat.TwosComplement)]
        public ARCACLIENT_AUTH_ERROR_NOTI_PACKET.eResult result
        {
            get { return _result; }
            set { _result = value; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

        /// <summary>
        /// The ProtoEnum values are the numbers sent on the wire. RP_ERROR_DUPLICATED_LOGON is 0,
        /// so a result that was never set reads as that code.
        /// </summary>
        [ProtoContract(Name = @"eResult")]
        public enum eResult
        {
            [ProtoEnum(Name = @"RP_ERROR_DUPLICATED_LOGON", Value = 0)]
            RP_ERROR_DUPLICATED_LOGON = 0,
            [ProtoEnum(Name = @"RP_ERROR_PLAYER_KICKED", Value = 1)]
            RP_ERROR_PLAYER_KICKED = 1
        }
    }
}
