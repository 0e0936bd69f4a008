/*
 * An inventory as a protobuf-net message made of two repeated ItemInfo lists: equipment as field 1
 * and supplies as field 2.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace arca
{
    [global::System.Serializable, ProtoContract(Name = @"InventoryInfo")]
    public class InventoryInfo : IExtensible
    {
        /// <summary>
        /// Both lists are readonly and start empty; callers and deserialization add to them instead
        /// of assigning new lists.
        /// </summary>
        private readonly List<ItemInfo> _equipment_list = new List<ItemInfo>();
        [ProtoMember(1, Name = @"equipment_list", DataFormat = DataFormat.Default)]
        public List<ItemInfo> equipment_list
        {
            get { return _equipment_list; }
        }

        private readonly List<ItemInfo> _supply_list = new List<ItemInfo>();
        [ProtoMember(2, Name = @"supply_list", DataFormat = DataFormat.Default)]
        public List<ItemInfo> supply_list
        {
            get { return _supply_list; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
