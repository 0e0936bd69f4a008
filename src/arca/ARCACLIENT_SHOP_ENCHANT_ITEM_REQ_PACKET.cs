/*
 * Carries a request to enchant one item: a uint transaction id, the ulong id of the target item,
 * and a list of MaterialItem entries, each written as a nested message under field 3. protobuf-net
 * reads and writes members by their field numbers, so changing those numbers changes the wire
 * format.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace arca
{
    [global::System.Serializable, ProtoContract(Name = @"ARCACLIENT_SHOP_ENCHANT_ITEM_REQ_PACKET")]
    public class ARCACLIENT_SHOP_ENCHANT_ITEM_REQ_PACKET : IExtensible
    {
        private uint _transaction_id;
        [ProtoMember(1, IsRequired = true, Name = @"transaction_id", DataFormat = DataFormat.TwosComplement)]
        public uint transaction_id
        {
            get { return _transaction_id; }
            set { _transaction_id = value; }
        }

        private ulong _target_item_id;
        [ProtoMember(2, IsRequired = true, Name = @"target_item_id", DataFormat = DataFormat.TwosComplement)]
        public ulong target_item_id
        {
            get { return _target_item_id; }
            set { _target_item_id = value; }
        }

        /// <summary>
        /// The list is read-only and created up front, so it is never null. Deserializing adds
        /// entries to this same list, and an empty list writes no field 3.
        /// </summary>
        private readonly List<MaterialItem> _material_items = new List<MaterialItem>();
        [ProtoMember(3, Name = @"material_items", DataFormat = DataFormat.Default)]
        public List<MaterialItem> material_items
        {
            get { return _material_items; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
