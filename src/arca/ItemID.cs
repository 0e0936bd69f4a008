/*
 * A protobuf-net message wrapping one required 64-bit item id, which is written even when it is
 * zero.
 */
using ProtoBuf;

namespace arca
{
    [global::System.Serializable, ProtoContract(Name = @"ItemID")]
    public class ItemID : IExtensible
    {
        /// <summary>
        /// Same type and field number as item_id in ItemInLoot.
        /// </summary>
        private ulong _item_id;
        [ProtoMember(1, IsRequired = true, Name = @"item_id", DataFormat = DataFormat.TwosComplement)]
        public ulong item_id
        {
            get { return _item_id; }
            set { _item_id = value; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
