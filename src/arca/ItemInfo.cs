/*
 * Carries one inventory item as a protobuf-net message. It holds four required values that are
 * always written, then twelve optional ones, each backed by a nullable field so that "never set"
 * stays distinct from zero. Every optional member has the same trio of parts. A getter falls back
 * to the type's default, a Specified flag reports whether a value is held, and private
 * ShouldSerialize/Reset methods are found by name to skip or clear it. Fields read from the wire
 * that the class has no member for are kept in an extension object, so they are written back out
 * unchanged.
 */
using ProtoBuf;

namespace arca
{
    /// <summary>
    /// ProtoContract binds the class to the message name ItemInfo, while Serializable also allows
    /// .NET formatters to handle the same fields.
    /// </summary>
    [global::System.Serializable, ProtoContract(Name = @"ItemInfo")]
    public class ItemInfo : IExtensible
    {
        private ulong _item_id;
        /// <summary>
        /// The number in ProtoMember, not the property order, identifies each value on the wire, so
        /// changing a number breaks reading of data written before. IsRequired makes the value be
        /// written even when it is 0.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"item_id", DataFormat = DataFormat.TwosComplement)]
        public ulong item_id
        {
            get { return _item_id; }
            set { _item_id = value; }
        }

        private uint _name_id;
        [ProtoMember(2, IsRequired = true, Name = @"name_id", DataFormat = DataFormat.TwosComplement)]
        public uint name_id
        {
            get { return _name_id; }
            set { _name_id = value; }
        }

        private ulong _amount;
        /// <summary>
        /// TwosComplement writes unsigned values as plain varints, so an amount of 1 takes one byte
        /// and larger amounts take more.
        /// </summary>
        [ProtoMember(3, IsRequired = true, Name = @"amount", DataFormat = DataFormat.TwosComplement)]
        public ulong amount
        {
            get { return _amount; }
            set { _amount = value; }
        }

        private uint _item_level;
        [ProtoMember(4, IsRequired = true, Name = @"item_level", DataFormat = DataFormat.TwosComplement)]
        public uint item_level
        {
            get { return _item_level; }
            set { _item_level = value; }
        }

        /// <summary>
        /// Null here means the value was never assigned or the incoming message lacked field 5. The
        /// getter hides that by returning value 0, which is ITEM and all of its aliases at once.
        /// </summary>
        private ItemInfo.eInventoryType? _inventory_type;
        [ProtoMember(5, IsRequired = false, Name = @"inventory_type", DataFormat = DataFormat.TwosComplement)]
        public ItemInfo.eInventoryType inventory_type
        {
            get { return _inventory_type ?? default(ItemInfo.eInventoryType); }
            set { _inventory_type = value; }
        }

        /// <summary>
        /// XmlIgnore and Browsable(false) keep this flag out of XML output and property grids. It
        /// is a view over the nullable field, not separate state.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool inventory_typeSpecified
        {
            get { return _inventory_type != null; }
            set
            {
                // The setter only acts when the request differs from the current state. Setting
                // true on an empty field stores the default, so the member will now be written.
                // Setting false on a held value clears it, and repeating the current state does
                // nothing. Example: on a new object, inventory_typeSpecified = true stores ITEM
                // (0); the getter returned 0 before and still does, but field 5 is now serialized.
                if (value == (_inventory_type == null))
                    _inventory_type = value ? this.inventory_type : (ItemInfo.eInventoryType?)null;
            }
        }
        /// <summary>
        /// protobuf-net calls this before writing. Returning false omits field 5 entirely, so a
        /// reader sees it as absent rather than as 0.
        /// </summary>
        private bool ShouldSerializeinventory_type() { return inventory_typeSpecified; }
        /// <summary>
        /// Going through the flag returns the member to its unset state, after which the getter
        /// yields the default again.
        /// </summary>
        private void Resetinventory_type() { inventory_typeSpecified = false; }

        /// <summary>
        /// This field is signed, and TwosComplement applies no zigzag step. A negative durability
        /// such as -1 is therefore written as a ten-byte varint, while small positive values stay
        /// short.
        /// </summary>
        private int? _durability;
        [ProtoMember(6, IsRequired = false, Name = @"durability", DataFormat = DataFormat.TwosComplement)]
        public int durability
        {
            // An item whose message lacked field 6 reads durability as 0, the same as a real 0,
            // unless durabilitySpecified is checked.
            get { return _durability ?? default(int); }
            // Any assignment, including 0, marks the member as present, because the setter always
            // stores a non-null value. Only the Specified flag or Reset clears it.
            set { _durability = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool durabilitySpecified
        {
            get { return _durability != null; }
            set
            {
                if (value == (_durability == null))
                    _durability = value ? this.durability : (int?)null;
            }
        }
        private bool ShouldSerializedurability() { return durabilitySpecified; }
        private void Resetdurability() { durabilitySpecified = false; }

        private uint? _max_durability;
        [ProtoMember(7, IsRequired = false, Name = @"max_durability", DataFormat = DataFormat.TwosComplement)]
        public uint max_durability
        {
            // max_durability and durability each have their own flag, so either may be present
            // without the other; nothing here keeps durability at or below max_durability.
            get { return _max_durability ?? default(uint); }
            set { _max_durability = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool max_durabilitySpecified
        {
            get { return _max_durability != null; }
            set
            {
                if (value == (_max_durability == null))
                    _max_durability = value ? this.max_durability : (uint?)null;
            }
        }
        private bool ShouldSerializemax_durability() { return max_durabilitySpecified; }
        private void Resetmax_durability() { max_durabilitySpecified = false; }

        private uint? _enchantment_level;
        [ProtoMember(8, IsRequired = false, Name = @"enchantment_level", DataFormat = DataFormat.TwosComplement)]
        public uint enchantment_level
        {
            // Absent and explicitly 0 both read as 0 here; only enchantment_levelSpecified tells
            // them apart.
            get { return _enchantment_level ?? default(uint); }
            set { _enchantment_level = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool enchantment_levelSpecified
        {
            get { return _enchantment_level != null; }
            set
            {
                if (value == (_enchantment_level == null))
                    _enchantment_level = value ? this.enchantment_level : (uint?)null;
            }
        }
        private bool ShouldSerializeenchantment_level() { return enchantment_levelSpecified; }
        private void Resetenchantment_level() { enchantment_levelSpecified = false; }

        private ulong? _enchant_cost;
        [ProtoMember(9, IsRequired = false, Name = @"enchant_cost", DataFormat = DataFormat.TwosComplement)]
        public ulong enchant_cost
        {
            // The cost is stored as given, with no range check against any other member.
            get { return _enchant_cost ?? default(ulong); }
            set { _enchant_cost = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool enchant_costSpecified
        {
            get { return _enchant_cost != null; }
            set
            {
                if (value == (_enchant_cost == null))
                    _enchant_cost = value ? this.enchant_cost : (ulong?)null;
            }
        }
        private bool ShouldSerializeenchant_cost() { return enchant_costSpecified; }
        private void Resetenchant_cost() { enchant_costSpecified = false; }

        private bool? _is_enchantable;
        /// <summary>
        /// DataFormat.Default writes the bool as a varint of 0 or 1.
        /// </summary>
        [ProtoMember(10, IsRequired = false, Name = @"is_enchantable", DataFormat = DataFormat.Default)]
        public bool is_enchantable
        {
            // An absent flag reads as false, so a missing value behaves like an explicit "no"
            // unless is_enchantableSpecified is consulted.
            get { return _is_enchantable ?? default(bool); }
            set { _is_enchantable = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool is_enchantableSpecified
        {
            get { return _is_enchantable != null; }
            set
            {
                if (value == (_is_enchantable == null))
                    _is_enchantable = value ? this.is_enchantable : (bool?)null;
            }
        }
        private bool ShouldSerializeis_enchantable() { return is_enchantableSpecified; }
        private void Resetis_enchantable() { is_enchantableSpecified = false; }

        private bool? _is_lock;
        [ProtoMember(11, IsRequired = false, Name = @"is_lock", DataFormat = DataFormat.Default)]
        public bool is_lock
        {
            // A false that was assigned is still written, since presence, not the value, decides
            // whether the member is serialized.
            get { return _is_lock ?? default(bool); }
            set { _is_lock = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool is_lockSpecified
        {
            get { return _is_lock != null; }
            set
            {
                if (value == (_is_lock == null))
                    _is_lock = value ? this.is_lock : (bool?)null;
            }
        }
        private bool ShouldSerializeis_lock() { return is_lockSpecified; }
        private void Resetis_lock() { is_lockSpecified = false; }

        private ulong? _item_exp;
        [ProtoMember(12, IsRequired = false, Name = @"item_exp", DataFormat = DataFormat.TwosComplement)]
        public ulong item_exp
        {
            // item_exp and enchant_item_exp below are separate optional fields, each with its own
            // flag, so one can be sent without the other.
            get { return _item_exp ?? default(ulong); }
            set { _item_exp = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool item_expSpecified
        {
            get { return _item_exp != null; }
            set
            {
                if (value == (_item_exp == null))
                    _item_exp = value ? this.item_exp : (ulong?)null;
            }
        }
        private bool ShouldSerializeitem_exp() { return item_expSpecified; }
        private void Resetitem_exp() { item_expSpecified = false; }

        private ulong? _enchant_item_exp;
        [ProtoMember(13, IsRequired = false, Name = @"enchant_item_exp", DataFormat = DataFormat.TwosComplement)]
        public ulong enchant_item_exp
        {
            get { return _enchant_item_exp ?? default(ulong); }
            set { _enchant_item_exp = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool enchant_item_expSpecified
        {
            get { return _enchant_item_exp != null; }
            set
            {
                if (value == (_enchant_item_exp == null))
                    _enchant_item_exp = value ? this.enchant_item_exp : (ulong?)null;
            }
        }
        private bool ShouldSerializeenchant_item_exp() { return enchant_item_expSpecified; }
        private void Resetenchant_item_exp() { enchant_item_expSpecified = false; }

        /// <summary>
        /// When absent, this reads as 0, which is Skill, ARGUMENT_SKILL and OPTION_SKILL_BOOK at
        /// once. option_codeSpecified is the only way to tell "no option" from that code.
        /// </summary>
        private ItemInfo.eItemOptionCode? _option_code;
        [ProtoMember(14, IsRequired = false, Name = @"option_code", DataFormat = DataFormat.TwosComplement)]
        public ItemInfo.eItemOptionCode option_code
        {
            get { return _option_code ?? default(ItemInfo.eItemOptionCode); }
            set { _option_code = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool option_codeSpecified
        {
            get { return _option_code != null; }
            set
            {
                if (value == (_option_code == null))
                    _option_code = value ? this.option_code : (ItemInfo.eItemOptionCode?)null;
            }
        }
        private bool ShouldSerializeoption_code() { return option_codeSpecified; }
        private void Resetoption_code() { option_codeSpecified = false; }

        private uint? _option_value;
        [ProtoMember(15, IsRequired = false, Name = @"option_value", DataFormat = DataFormat.TwosComplement)]
        public uint option_value
        {
            // This value has its own flag, independent of option_code's; the class does not
            // require the two to be present together.
            get { return _option_value ?? default(uint); }
            set { _option_value = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool option_valueSpecified
        {
            get { return _option_value != null; }
            set
            {
                if (value == (_option_value == null))
                    _option_value = value ? this.option_value : (uint?)null;
            }
        }
        private bool ShouldSerializeoption_value() { return option_valueSpecified; }
        private void Resetoption_value() { option_valueSpecified = false; }

        private ulong? _selling_price;
        [ProtoMember(16, IsRequired = false, Name = @"selling_price", DataFormat = DataFormat.TwosComplement)]
        public ulong selling_price
        {
            // selling_price and buying_price are independent unsigned 64-bit values; neither
            // setter checks one against the other.
            get { return _selling_price ?? default(ulong); }
            set { _selling_price = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool selling_priceSpecified
        {
            get { return _selling_price != null; }
            set
            {
                if (value == (_selling_price == null))
                    _selling_price = value ? this.selling_price : (ulong?)null;
            }
        }
        private bool ShouldSerializeselling_price() { return selling_priceSpecified; }
        private void Resetselling_price() { selling_priceSpecified = false; }

        private ulong? _buying_price;
        [ProtoMember(17, IsRequired = false, Name = @"buying_price", DataFormat = DataFormat.TwosComplement)]
        public ulong buying_price
        {
            get { return _buying_price ?? default(ulong); }
            set { _buying_price = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool buying_priceSpecified
        {
            get { return _buying_price != null; }
            set
            {
                if (value == (_buying_price == null))
                    _buying_price = value ? this.buying_price : (ulong?)null;
            }
        }
        private bool ShouldSerializebuying_price() { return buying_priceSpecified; }
        private void Resetbuying_price() { buying_priceSpecified = false; }

        /// <summary>
        /// This holds fields from the wire that have no member here. The library creates it on
        /// demand when createIfMissing is true and writes its contents back, so unknown data
        /// survives a read-write round trip.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

        /// <summary>
        /// This enum declares no named values, so any value of this type can only come from a
        /// numeric cast.
        /// </summary>
        [ProtoContract(Name = @"BodyParts")]
        public enum BodyParts
        {
        }

        /// <summary>
        /// Callers read some codes under two names; such names share one value.
        /// </summary>
        [ProtoContract(Name = @"eInventoryType")]
        public enum eInventoryType
        {
            /// <summary>
            /// The wire carries only the number, so a value assigned as WEAPON reads back as 0.
            /// Which alias name ToString then shows is not fixed by these declarations.
            /// </summary>
            [ProtoEnum(Name = @"ITEM", Value = 0)]
            ITEM = 0,
            [ProtoEnum(Name = @"Item", Value = 0)]
            Item = 0,
            [ProtoEnum(Name = @"EquipItem", Value = 0)]
            EquipItem = 0,
            [ProtoEnum(Name = @"WEAPON", Value = 0)]
            WEAPON = 0,
            /// <summary>
            /// MATERIAL, MaterialItem and SCROLL are all 1 and compare equal in code.
            /// </summary>
            [ProtoEnum(Name = @"MATERIAL", Value = 1)]
            MATERIAL = 1,
            [ProtoEnum(Name = @"MaterialItem", Value = 1)]
            MaterialItem = 1,
            [ProtoEnum(Name = @"SCROLL", Value = 1)]
            SCROLL = 1,
            /// <summary>
            /// ITEM_INVENTORY_PET is the only name for 2.
            /// </summary>
            [ProtoEnum(Name = @"ITEM_INVENTORY_PET", Value = 2)]
            ITEM_INVENTORY_PET = 2
        }

        /// <summary>
        /// Callers read some codes under two names; such names share one value.
        /// </summary>
        [ProtoContract(Name = @"eItemOptionCode")]
        public enum eItemOptionCode
        {
            /// <summary>
            /// All three names are 0, so this enum has exactly one distinct value, and it is also
            /// the default of option_code.
            /// </summary>
            [ProtoEnum(Name = @"Skill", Value = 0)]
            Skill = 0,
            [ProtoEnum(Name = @"ARGUMENT_SKILL", Value = 0)]
            ARGUMENT_SKILL = 0,
            [ProtoEnum(Name = @"OPTION_SKILL_BOOK", Value = 0)]
            OPTION_SKILL_BOOK = 0
        }

        /// <summary>
        /// Like BodyParts, this enum has no named values.
        /// </summary>
        [ProtoContract(Name = @"eItemUseEffect")]
        public enum eItemUseEffect
        {
        }
    }
}
