/*
 * Reports the result of an enchant: a result code, the enchanted item, the items used up, a list
 * of item updates, and two optional 64-bit counts, cost and crystals. The target item is an
 * optional submessage that stays null when absent, and the lists are never null. The two counts
 * use a nullable field with a Specified flag, so zero and absent stay distinct.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace arca
{
    [global::System.Serializable, ProtoContract(Name = @"ARCACLIENT_SHOP_ENCHANT_ITEM_ACK_PACKET")]
    public class ARCACLIENT_SHOP_ENCHANT_ITEM_ACK_PACKET : IExtensible
    {
        /// <summary>
        /// Required, so a success code (0) is written too.
        /// </summary>
        private ARCACLIENT_SHOP_ENCHANT_ITEM_ACK_PACKET.eResultCode _result;
        [ProtoMember(1, IsRequired = true, Name = @"result", DataFormat = DataFormat.TwosComplement)]
        public ARCACLIENT_SHOP_ENCHANT_ITEM_ACK_PACKET.eResultCode result
        {
            get { return _result; }
            set { _result = value; }
        }

        /// <summary>
        /// A null value writes nothing under tag 2, and a reply without tag 2 leaves this null.
        /// </summary>
        private ItemInfo _target_item_info;
        [global::System.ComponentModel.DefaultValue(null), ProtoMember(2, IsRequired = false, Name = @"target_item_info", DataFormat = DataFormat.Default)]
        public ItemInfo target_item_info
        {
            get { return _target_item_info; }
            set { _target_item_info = value; }
        }

        /// <summary>
        /// Repeated ItemInfo under tag 3, kept in wire order; deserializing into a reused instance
        /// appends to what is already there.
        /// </summary>
        private readonly List<ItemInfo> _use_item_info_list = new List<ItemInfo>();
        [ProtoMember(3, Name = @"use_item_info_list", DataFormat = DataFormat.Default)]
        public List<ItemInfo> use_item_info_list
        {
            get { return _use_item_info_list; }
        }

        /// <summary>
        /// Filled independently of use_item_info_list, so the two lists' counts and orders need not
        /// match.
        /// </summary>
        private readonly List<ItemUpdateInfo> _update_info_list = new List<ItemUpdateInfo>();
        [ProtoMember(4, Name = @"update_info_list", DataFormat = DataFormat.Default)]
        public List<ItemUpdateInfo> update_info_list
        {
            get { return _update_info_list; }
        }

        /// <summary>
        /// Reads 0 when absent. Example: a fresh instance has costSpecified false and writes no tag
        /// 5; cost = 0 makes it true and writes a zero.
        /// </summary>
        private ulong? _cost;
        [ProtoMember(5, IsRequired = false, Name = @"cost", DataFormat = DataFormat.TwosComplement)]
        public ulong cost
        {
            get { return _cost ?? default(ulong); }
            set { _cost = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool costSpecified
        {
            get { return _cost != null; }
            set
            {
                // Only a change of state acts: true on a null field stores 0, and false on a set
                // field drops the value.
                if (value == (_cost == null))
                    _cost = value ? this.cost : (ulong?)null;
            }
        }
        private bool ShouldSerializecost() { return costSpecified; }
        private void Resetcost() { costSpecified = false; }

        /// <summary>
        /// Same nullable pattern as cost, under tag 6.
        /// </summary>
        private ulong? _crystals;
        [ProtoMember(6, IsRequired = false, Name = @"crystals", DataFormat = DataFormat.TwosComplement)]
        public ulong crystals
        {
            get { return _crystals ?? default(ulong); }
            set { _crystals = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool crystalsSpecified
        {
            get { return _crystals != null; }
            set
            {
                if (value == (_crystals == null))
                    _crystals = value ? this.crystals : (ulong?)null;
            }
        }
        private bool ShouldSerializecrystals() { return crystalsSpecified; }
        private void Resetcrystals() { crystalsSpecified = false; }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

        /// <summary>
        /// Callers read some codes under two names; such names share one value.
        /// </summary>
        [ProtoContract(Name = @"eResultCode")]
        public enum eResultCode
        {
            /// <summary>
            /// Each alias pair serializes to the same number, so result == SUCCESS and result ==
            /// RESULT_OK agree. Enum.ToString may return either name, so compare values, not names.
            /// </summary>
            [ProtoEnum(Name = @"SUCCESS", Value = 0)]
            SUCCESS = 0,
            [ProtoEnum(Name = @"RESULT_OK", Value = 0)]
            RESULT_OK = 0,
            [ProtoEnum(Name = @"FAIL", Value = 1)]
            FAIL = 1,
            [ProtoEnum(Name = @"RESULT_FAIL", Value = 1)]
            RESULT_FAIL = 1,
            [ProtoEnum(Name = @"NOT_ENOUGH_MONEY", Value = 2)]
            NOT_ENOUGH_MONEY = 2,
            [ProtoEnum(Name = @"RESULT_FAIL_NOT_ENOUGH_MONEY", Value = 2)]
            RESULT_FAIL_NOT_ENOUGH_MONEY = 2,
            [ProtoEnum(Name = @"NOT_FOUND_ENC_ITEM", Value = 3)]
            NOT_FOUND_ENC_ITEM = 3,
            [ProtoEnum(Name = @"RESULT_FAIL_ENC_TARGET_NOT_FOUND", Value = 3)]
            RESULT_FAIL_ENC_TARGET_NOT_FOUND = 3,
            [ProtoEnum(Name = @"NO_MATERIAL", Value = 4)]
            NO_MATERIAL = 4,
            [ProtoEnum(Name = @"RESULT_FAIL_NO_MATERIAL", Value = 4)]
            RESULT_FAIL_NO_MATERIAL = 4
        }
    }
}
