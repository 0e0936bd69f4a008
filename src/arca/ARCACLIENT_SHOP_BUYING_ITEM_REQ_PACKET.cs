/*
 * Buys goods from the shop: a transaction number, a goods index and a 64-bit buying amount under
 * tags 1 to 3, all required and written as plain varints.
 */
using ProtoBuf;

namespace arca
{
    [global::System.Serializable, ProtoContract(Name = @"ARCACLIENT_SHOP_BUYING_ITEM_REQ_PACKET")]
    public class ARCACLIENT_SHOP_BUYING_ITEM_REQ_PACKET : IExtensible
    {
        private uint _transaction_id;
        [ProtoMember(1, IsRequired = true, Name = @"transaction_id", DataFormat = DataFormat.TwosComplement)]
        public uint transaction_id
        {
            get { return _transaction_id; }
            set { _transaction_id = value; }
        }

        private uint _goods_index;
        [ProtoMember(2, IsRequired = true, Name = @"goods_index", DataFormat = DataFormat.TwosComplement)]
        public uint goods_index
        {
            get { return _goods_index; }
            set { _goods_index = value; }
        }

        /// <summary>
        /// No range check happens here. An amount of 0 is still written, and the full ulong range
        /// is accepted, taking up to ten bytes.
        /// </summary>
        private ulong _buying_amount;
        [ProtoMember(3, IsRequired = true, Name = @"buying_amount", DataFormat = DataFormat.TwosComplement)]
        public ulong buying_amount
        {
            get { return _buying_amount; }
            set { _buying_amount = value; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
