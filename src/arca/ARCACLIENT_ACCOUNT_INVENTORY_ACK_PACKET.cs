/*
 * A protobuf-net message pairing a transaction id with an InventoryInfo payload. Both fields are
 * marked required. Fields not declared here are kept through the extension object.
 */
namespace arca
{
    #region Messages
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"ARCACLIENT_ACCOUNT_INVENTORY_ACK_PACKET")]
    public class ARCACLIENT_ACCOUNT_INVENTORY_ACK_PACKET : global::ProtoBuf.IExtensible
    {
        private uint _transaction_id;
        /// <summary>
        /// Wire tag 1. TwosComplement writes the uint as a plain varint, so small ids take few
        /// bytes.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"transaction_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint transaction_id
        {
            get { return _transaction_id; }
            set { _transaction_id = value; }
        }
        private InventoryInfo _inventory;
        /// <summary>
        /// Wire tag 2. This is written as a nested, length-prefixed sub-message.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"inventory", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public InventoryInfo inventory
        {
            get { return _inventory; }
            set { _inventory = value; }
        }
        /// <summary>
        /// Created on demand, this holds undeclared fields so they can survive a read-then-write
        /// round trip.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    #endregion
}
