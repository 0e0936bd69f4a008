/*
 * Wraps one optional ItemInfo, goods_item, in a protobuf-net message.
 */
using ProtoBuf;

namespace arca
{
    [global::System.Serializable, ProtoContract(Name = @"GoodsInfo")]
    public class GoodsInfo : IExtensible
    {
        /// <summary>
        /// Null by default; with IsRequired false and DefaultValue(null), a null item is not
        /// written, and a message without field 1 leaves it null.
        /// </summary>
        private ItemInfo _goods_item;
        [global::System.ComponentModel.DefaultValue(null), ProtoMember(1, IsRequired = false, Name = @"goods_item", DataFormat = DataFormat.Default)]
        public ItemInfo goods_item
        {
            get { return _goods_item; }
            set { _goods_item = value; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
