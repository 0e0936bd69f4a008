/*
 * Asks for notices, sending nothing but a required transaction number under tag 1 as a plain
 * varint.
 */
using ProtoBuf;

namespace arca
{
    [global::System.Serializable, ProtoContract(Name = @"ARCACLIENT_NOTICE_REQ_PACKET")]
    public class ARCACLIENT_NOTICE_REQ_PACKET : IExtensible
    {
        /// <summary>
        /// Values up to 127 take one byte after the tag, 128 takes two, and the largest uint takes
        /// five.
        /// </summary>
        private uint _transaction_id;
        [ProtoMember(1, IsRequired = true, Name = @"transaction_id", DataFormat = DataFormat.TwosComplement)]
        public uint transaction_id
        {
            get { return _transaction_id; }
            set { _transaction_id = value; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
