/*
 * Holds a goods list reply as repeated GoodsInfo messages in field 1. The list is created with the
 * object and never replaced, so it needs no null check, and an empty list sends no field.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace arca
{
    [global::System.Serializable, ProtoContract(Name = @"ARCACLIENT_SHOP_GOODS_LIST_ACK_PACKET")]
    public class ARCACLIENT_SHOP_GOODS_LIST_ACK_PACKET : IExtensible
    {
        private readonly List<GoodsInfo> _goods_list = new List<GoodsInfo>();
        [ProtoMember(1, Name = @"goods_list", DataFormat = DataFormat.Default)]
        public List<GoodsInfo> goods_list
        {
            get { return _goods_list; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
