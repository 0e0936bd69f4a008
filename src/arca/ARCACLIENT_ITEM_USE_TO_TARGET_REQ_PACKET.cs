/*
 * A protobuf-net request that names an item to use and the item it targets, tagged with a
 * transaction id. All three fields are required. The wire tags are 1, 3 and 4, with 2 skipped, and
 * renumbering them breaks compatibility with existing encoded data.
 */
namespace arca
{
    #region Messages
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"ARCACLIENT_ITEM_USE_TO_TARGET_REQ_PACKET")]
    public class ARCACLIENT_ITEM_USE_TO_TARGET_REQ_PACKET : global::ProtoBuf.IExtensible
    {
        private uint _transaction_id;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"transaction_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint transaction_id
        {
            get { return _transaction_id; }
            set { _transaction_id = value; }
        }
        private ulong _item_id;
        /// <summary>
        /// The wire number comes from this attribute, not from declaration order, so this is tag 3.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"item_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public ulong item_id
        {
            get { return _item_id; }
            set { _item_id = value; }
        }
        private ulong _target_item_id;
        /// <summary>
        /// A ulong above the signed range still encodes as a varint, using up to ten bytes.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"target_item_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public ulong target_item_id
        {
            get { return _target_item_id; }
            set { _target_item_id = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        /// <summary>
        /// This is an explicit interface member, so it is reached only through IExtensible. It
        /// returns the undeclared-field holder and creates it only when createIfMissing is true.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    #endregion
}
