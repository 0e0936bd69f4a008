/*
 * Asks to sell an amount of one item. The transaction id, item id and ulong amount go in fields 1
 * to 3; all three are required and written as plain varints, so zero values still appear on the
 * wire.
 */
using ProtoBuf;

namespace arca
{
    [global::System.Serializable, ProtoContract(Name = @"ARCACLIENT_SHOP_SELLING_ITEM_REQ_PACKET")]
    public class ARCACLIENT_SHOP_SELLING_ITEM_REQ_PACKET : IExtensible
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

        /// <summary>
        /// Nothing here checks the range: any ulong, including 0, is accepted and sent as given.
        /// </summary>
        private ulong _amount;
        [ProtoMember(3, IsRequired = true, Name = @"amount", DataFormat = DataFormat.TwosComplement)]
        public ulong amount
        {
            get { return _amount; }
            set { _amount = value; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
