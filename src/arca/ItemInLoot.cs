/*
 * Describes a loot item as a protobuf-net message. It holds a 64-bit item id, a 32-bit item name
 * id and a 64-bit amount, all required and written even when zero.
 */
using ProtoBuf;

namespace arca
{
    [global::System.Serializable, ProtoContract(Name = @"ItemInLoot")]
    public class ItemInLoot : IExtensible
    {
        private ulong _item_id;
        [ProtoMember(1, IsRequired = true, Name = @"item_id", DataFormat = DataFormat.TwosComplement)]
        public ulong item_id
        {
            get { return _item_id; }
            set { _item_id = value; }
        }

        /// <summary>
        /// item_name_id is a uint while item_id is a ulong; this class does not derive either one
        /// from the other.
        /// </summary>
        private uint _item_name_id;
        [ProtoMember(2, IsRequired = true, Name = @"item_name_id", DataFormat = DataFormat.TwosComplement)]
        public uint item_name_id
        {
            get { return _item_name_id; }
            set { _item_name_id = value; }
        }

        /// <summary>
        /// item_amount is unsigned, so an amount below zero cannot be represented.
        /// </summary>
        private ulong _item_amount;
        [ProtoMember(3, IsRequired = true, Name = @"item_amount", DataFormat = DataFormat.TwosComplement)]
        public ulong item_amount
        {
            get { return _item_amount; }
            set { _item_amount = value; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
