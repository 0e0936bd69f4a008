/*
 * Returns a single ulong tam value in required field 1, encoded as a varint. Small values take one
 * byte; values near the top of the ulong range take ten.
 */
using ProtoBuf;

namespace arca
{
    [global::System.Serializable, ProtoContract(Name = @"ARCACLIENT_TAM_INFO_ACK_PACKET")]
    public class ARCACLIENT_TAM_INFO_ACK_PACKET : IExtensible
    {
        private ulong _tam;
        [ProtoMember(1, IsRequired = true, Name = @"tam", DataFormat = DataFormat.TwosComplement)]
        public ulong tam
        {
            get { return _tam; }
            set { _tam = value; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
