/*
 * Sends a key and an initialization vector as raw byte fields 2 and 3, alongside a uint
 * transaction id in field 1. The class only carries the bytes and checks neither their length nor
 * their content.
 */
using ProtoBuf;

namespace arca
{
    [global::System.Serializable, ProtoContract(Name = @"ARCACLIENT_SYN_AES_REQ_PACKET")]
    public class ARCACLIENT_SYN_AES_REQ_PACKET : IExtensible
    {
        private uint _transaction_id;
        [ProtoMember(1, IsRequired = true, Name = @"transaction_id", DataFormat = DataFormat.TwosComplement)]
        public uint transaction_id
        {
            get { return _transaction_id; }
            set { _transaction_id = value; }
        }

        /// <summary>
        /// Arrays are held by reference: the getter returns the stored array itself, so changing
        /// its bytes after assignment changes what is serialized.
        /// </summary>
        private byte[] _aes_key;
        [ProtoMember(2, IsRequired = true, Name = @"aes_key", DataFormat = DataFormat.Default)]
        public byte[] aes_key
        {
            get { return _aes_key; }
            set { _aes_key = value; }
        }

        private byte[] _iv;
        [ProtoMember(3, IsRequired = true, Name = @"iv", DataFormat = DataFormat.Default)]
        public byte[] iv
        {
            get { return _iv; }
            set { _iv = value; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
