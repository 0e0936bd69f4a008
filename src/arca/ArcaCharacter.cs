/*
 * Describes one character. Its ulong id, world id, name, class, gender and level go in required
 * fields 1 to 6. Two optional uints, activation_remain_time and additional_activation_count, go in
 * fields 7 and 8. That pair follows the nullable pattern: null means absent, the getter returns 0,
 * and the Specified property and ShouldSerialize method decide whether the field is written.
 */
using ProtoBuf;

namespace arca
{
    [global::System.Serializable, ProtoContract(Name = @"ArcaCharacter")]
    public class ArcaCharacter : IExtensible
    {
        private ulong _arca_character_id;
        [ProtoMember(1, IsRequired = true, Name = @"arca_character_id", DataFormat = DataFormat.TwosComplement)]
        public ulong arca_character_id
        {
            get { return _arca_character_id; }
            set { _arca_character_id = value; }
        }

        private uint _world_id;
        [ProtoMember(2, IsRequired = true, Name = @"world_id", DataFormat = DataFormat.TwosComplement)]
        public uint world_id
        {
            get { return _world_id; }
            set { _world_id = value; }
        }

        private string _name;
        [ProtoMember(3, IsRequired = true, Name = @"name", DataFormat = DataFormat.Default)]
        public string name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// game_class and gender are required enums, so their default 0 values, BLADE_DANCER and
        /// FEMALE, are written whenever nothing else is assigned.
        /// </summary>
        private ArcaCharacter.Class _game_class;
        [ProtoMember(4, IsRequired = true, Name = @"game_class", DataFormat = DataFormat.TwosComplement)]
        public ArcaCharacter.Class game_class
        {
            get { return _game_class; }
            set { _game_class = value; }
        }

        private ArcaCharacter.Gender _gender;
        [ProtoMember(5, IsRequired = true, Name = @"gender", DataFormat = DataFormat.TwosComplement)]
        public ArcaCharacter.Gender gender
        {
            get { return _gender; }
            set { _gender = value; }
        }

        private uint _level;
        [ProtoMember(6, IsRequired = true, Name = @"level", DataFormat = DataFormat.TwosComplement)]
        public uint level
        {
            get { return _level; }
            set { _level = value; }
        }

        /// <summary>
        /// A value of 0 read through the getter may mean either "sent as 0" or "not sent"; only
        /// activation_remain_timeSpecified tells them apart.
        /// </summary>
        private uint? _activation_remain_time;
        [ProtoMember(7, IsRequired = false, Name = @"activation_remain_time", DataFormat = DataFormat.TwosComplement)]
        public uint activation_remain_time
        {
            get { return _activation_remain_time ?? default(uint); }
            set { _activation_remain_time = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool activation_remain_timeSpecified
        {
            get { return _activation_remain_time != null; }
            set
            {
                // Setting the flag true on an absent field stores 0. Setting it false discards the
                // held value, so a later true restores 0, not the old number.
                if (value == (_activation_remain_time == null))
                    _activation_remain_time = value ? this.activation_remain_time : (uint?)null;
            }
        }
        private bool ShouldSerializeactivation_remain_time() { return activation_remain_timeSpecified; }
        private void Resetactivation_remain_time() { activation_remain_timeSpecified = false; }

        /// <summary>
        /// Assigning any value through the setter, including 0, marks field 8 present. For example,
        /// additional_activation_count = 0 makes additional_activation_countSpecified true and
        /// writes 0.
        /// </summary>
        private uint? _additional_activation_count;
        [ProtoMember(8, IsRequired = false, Name = @"additional_activation_count", DataFormat = DataFormat.TwosComplement)]
        public uint additional_activation_count
        {
            get { return _additional_activation_count ?? default(uint); }
            set { _additional_activation_count = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool additional_activation_countSpecified
        {
            get { return _additional_activation_count != null; }
            set
            {
                if (value == (_additional_activation_count == null))
                    _additional_activation_count = value ? this.additional_activation_count : (uint?)null;
            }
        }
        private bool ShouldSerializeadditional_activation_count() { return additional_activation_countSpecified; }
        private void Resetadditional_activation_count() { additional_activation_countSpecified = false; }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

        /// <summary>
        /// BLADE_DANCER = 0 is the only named class and maps to wire value 0.
        /// </summary>
        [ProtoContract(Name = @"Class")]
        public enum Class
        {
            [ProtoEnum(Name = @"BLADE_DANCER", Value = 0)]
            BLADE_DANCER = 0
        }

        /// <summary>
        /// FEMALE = 0 is the only named gender and maps to wire value 0.
        /// </summary>
        [ProtoContract(Name = @"Gender")]
        public enum Gender
        {
            [ProtoEnum(Name = @"FEMALE", Value = 0)]
            FEMALE = 0
        }
    }
}
