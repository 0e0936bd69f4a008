/*
 * Protobuf-net contract for a request that names an item by ulong id and carries a required
 * is_lock flag, along with a transaction id.
 */
using ProtoBuf;

namespace arca
{
    [global::System.Serializable, ProtoContract(Name = @"ARCACLIENT_ITEM_LOCK_REQ_PACKET")]
    public class ARCACLIENT_ITEM_LOCK_REQ_PACKET : IExtensible
    {
        private uint _transaction_id;
        [ProtoMember(1, IsRequired = true, Name = @"transaction_id", DataFormat = DataFormat.TwosComplement)]
        public uint transaction_id
        {
            get { return _transaction_id; }
            set { _transaction_id = value; }
        }

        private ulong _item_id;
        [ProtoMember(2, IsRequired = true, Name = @"item_id", DataFormat = DataFormat.TwosComplement)]
        public ulong item_id
        {
            get { return _item_id; }
            set { _item_id = value; }
        }

        private bool _is_lock;
        /// <summary>
        /// Required, so false is written explicitly as a varint 0 rather than left out. A reader
        /// can therefore rely on field 3 being present in messages this class writes.
        /// </summary>
        [ProtoMember(3, IsRequired = true, Name = @"is_lock", DataFormat = DataFormat.Default)]
        public bool is_lock
        {
            get { return _is_lock; }
            set { _is_lock = value; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
