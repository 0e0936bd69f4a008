/*
 * Protobuf-net contract for a reply that returns a result code, a SkillInfo, the ItemInfo that was
 * used and an optional crystal count. Nested messages signal absence with null. Crystals uses a
 * nullable backing field and a crystalsSpecified flag, so a reply with 0 crystals differs from one
 * without the field. The result enum gives each code two names.
 */
using ProtoBuf;

namespace arca
{
    [global::System.Serializable, ProtoContract(Name = @"ARCACLIENT_LEARN_SKILL_ACK_PACKET")]
    public class ARCACLIENT_LEARN_SKILL_ACK_PACKET : IExtensible
    {
        private ARCACLIENT_LEARN_SKILL_ACK_PACKET.eResultCode _result;
        [ProtoMember(1, IsRequired = true, Name = @"result", DataFormat = DataFormat.TwosComplement)]
        public ARCACLIENT_LEARN_SKILL_ACK_PACKET.eResultCode result
        {
            get { return _result; }
            set { _result = value; }
        }

        private SkillInfo _skill_info;
        [global::System.ComponentModel.DefaultValue(null), ProtoMember(2, IsRequired = false, Name = @"skill_info", DataFormat = DataFormat.Default)]
        public SkillInfo skill_info
        {
            get { return _skill_info; }
            set { _skill_info = value; }
        }

        private ItemInfo _used_item;
        [global::System.ComponentModel.DefaultValue(null), ProtoMember(3, IsRequired = false, Name = @"used_item", DataFormat = DataFormat.Default)]
        public ItemInfo used_item
        {
            get { return _used_item; }
            set { _used_item = value; }
        }

        /// <summary>
        /// The getter returns 0 both when 0 was received and when field 4 was absent. Read
        /// crystalsSpecified to tell them apart.
        /// </summary>
        private ulong? _crystals;
        [ProtoMember(4, IsRequired = false, Name = @"crystals", DataFormat = DataFormat.TwosComplement)]
        public ulong crystals
        {
            get { return _crystals ?? default(ulong); }
            // Assigning any value, including 0, makes the field present and written.
            set { _crystals = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool crystalsSpecified
        {
            get { return _crystals != null; }
            set
            {
                // Changes state only when asked for the opposite of the current one. True on an
                // absent field stores 0, and false stores null. The same request twice leaves the
                // value as it is.
                if (value == (_crystals == null))
                    _crystals = value ? this.crystals : (ulong?)null;
            }
        }
        /// <summary>
        /// Protobuf-net finds these by name: field 4 is written only while a value is held, and
        /// Reset clears it through the flag.
        /// </summary>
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
            /// Names that differ only in prefix hold the same number. A switch therefore cannot
            /// list both SUCCESS and ARCA_RC_OK as cases, and converting the value to text may
            /// yield either name.
            /// </summary>
            [ProtoEnum(Name = @"SUCCESS", Value = 0)]
            SUCCESS = 0,
            [ProtoEnum(Name = @"ARCA_RC_OK", Value = 0)]
            ARCA_RC_OK = 0,
            [ProtoEnum(Name = @"FAIL", Value = 1)]
            FAIL = 1,
            [ProtoEnum(Name = @"ARCA_RC_FAIL", Value = 1)]
            ARCA_RC_FAIL = 1,
            [ProtoEnum(Name = @"INVALID_SKILLID", Value = 2)]
            INVALID_SKILLID = 2,
            [ProtoEnum(Name = @"ARCA_RC_INVALID_SKILL_ID", Value = 2)]
            ARCA_RC_INVALID_SKILL_ID = 2,
            [ProtoEnum(Name = @"NOT_ENOUGH_MONEY", Value = 3)]
            NOT_ENOUGH_MONEY = 3,
            [ProtoEnum(Name = @"ARCA_RC_NOT_ENOUGH_MONEY", Value = 3)]
            ARCA_RC_NOT_ENOUGH_MONEY = 3,
            [ProtoEnum(Name = @"NOT_ENOUGH_ACCOUNT_GRADE", Value = 4)]
            NOT_ENOUGH_ACCOUNT_GRADE = 4,
            [ProtoEnum(Name = @"ARCA_RC_NOT_ENOUGH_ACCOUNT_GRADE", Value = 4)]
            ARCA_RC_NOT_ENOUGH_ACCOUNT_GRADE = 4,
            [ProtoEnum(Name = @"ALREADY_LEARNED", Value = 5)]
            ALREADY_LEARNED = 5,
            [ProtoEnum(Name = @"ARCA_RC_ALRADY_LEARNED", Value = 5)]
            ARCA_RC_ALRADY_LEARNED = 5,
            [ProtoEnum(Name = @"NEED_PREV_SKILL", Value = 6)]
            NEED_PREV_SKILL = 6,
            [ProtoEnum(Name = @"ARCA_RC_NEED_PREV_SKILL", Value = 6)]
            ARCA_RC_NEED_PREV_SKILL = 6
        }
    }
}
