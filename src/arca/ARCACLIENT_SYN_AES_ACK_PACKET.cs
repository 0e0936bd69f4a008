/*
 * Acknowledges the key exchange with a single required result code in field 1.
 */
using ProtoBuf;

namespace arca
{
    [global::System.Serializable, ProtoContract(Name = @"ARCACLIENT_SYN_AES_ACK_PACKET")]
    public class ARCACLIENT_SYN_AES_ACK_PACKET : IExtensible
    {
        private ARCACLIENT_SYN_AES_ACK_PACKET.eResultCode _result;
        [ProtoMember(1, IsRequired = true, Name = @"result", DataFormat = DataFormat.TwosComplement)]
        public ARCACLIENT_SYN_AES_ACK_PACKET.eResultCode result
        {
            get { return _result; }
            set { _result = value; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

        /// <summary>
        /// OK = 0 is the only named value and also what a new instance holds, so result reads OK
        /// unless a different number is set or read.
        /// </summary>
        [ProtoContract(Name = @"eResultCode")]
        public enum eResultCode
        {
            [ProtoEnum(Name = @"OK", Value = 0)]
            OK = 0
        }
    }
}
