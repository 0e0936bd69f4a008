/*
 * A character's hunting state as a protobuf-net message: a required character id plus four
 * optional values, namely hunting points, mana points, last evaluation time and perfect gems. Each
 * optional value sits in a nullable backing field. Its property reads 0 when unset, and its
 * Specified property reports whether it is present. The private ShouldSerialize and Reset methods
 * let protobuf-net write only present fields and clear them. A message can therefore carry only
 * some of the values, with "absent" kept distinct from zero.
 */
using ProtoBuf;

namespace arca
{
    [global::System.Serializable, ProtoContract(Name = @"HuntingInfo")]
    public class HuntingInfo : IExtensible
    {
        private ulong _arca_character_id;
        [ProtoMember(1, IsRequired = true, Name = @"arca_character_id", DataFormat = DataFormat.TwosComplement)]
        public ulong arca_character_id
        {
            get { return _arca_character_id; }
            set { _arca_character_id = value; }
        }

        /// <summary>
        /// Reads 0 when unset; check hunting_pointSpecified to tell absence from an explicit 0.
        /// </summary>
        private ulong? _hunting_point;
        [ProtoMember(2, IsRequired = false, Name = @"hunting_point", DataFormat = DataFormat.TwosComplement)]
        public ulong hunting_point
        {
            get { return _hunting_point ?? default(ulong); }
            set { _hunting_point = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool hunting_pointSpecified
        {
            get { return _hunting_point != null; }
            set
            {
                // The condition holds only when the requested state differs from the current one.
                // For example, Specified = true on an unset field stores 0, Specified = false on a
                // set field clears it, and repeating either call does nothing.
                if (value == (_hunting_point == null))
                    _hunting_point = value ? this.hunting_point : (ulong?)null;
            }
        }
        private bool ShouldSerializehunting_point() { return hunting_pointSpecified; }
        private void Resethunting_point() { hunting_pointSpecified = false; }

        /// <summary>
        /// mana_point is a uint, the same width as HuntingConfig.mana_point_per_second, while
        /// hunting_point is a ulong.
        /// </summary>
        private uint? _mana_point;
        [ProtoMember(3, IsRequired = false, Name = @"mana_point", DataFormat = DataFormat.TwosComplement)]
        public uint mana_point
        {
            get { return _mana_point ?? default(uint); }
            set { _mana_point = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool mana_pointSpecified
        {
            get { return _mana_point != null; }
            set
            {
                if (value == (_mana_point == null))
                    _mana_point = value ? this.mana_point : (uint?)null;
            }
        }
        private bool ShouldSerializemana_point() { return mana_pointSpecified; }
        private void Resetmana_point() { mana_pointSpecified = false; }

        /// <summary>
        /// A signed long, unlike the unsigned times in Event, so negative values can be held. With
        /// TwosComplement a negative value is encoded as a ten-byte varint.
        /// </summary>
        private long? _last_evaluation_time;
        [ProtoMember(4, IsRequired = false, Name = @"last_evaluation_time", DataFormat = DataFormat.TwosComplement)]
        public long last_evaluation_time
        {
            get { return _last_evaluation_time ?? default(long); }
            set { _last_evaluation_time = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool last_evaluation_timeSpecified
        {
            get { return _last_evaluation_time != null; }
            set
            {
                if (value == (_last_evaluation_time == null))
                    _last_evaluation_time = value ? this.last_evaluation_time : (long?)null;
            }
        }
        private bool ShouldSerializelast_evaluation_time() { return last_evaluation_timeSpecified; }
        private void Resetlast_evaluation_time() { last_evaluation_timeSpecified = false; }

        /// <summary>
        /// Follows the same nullable pattern as the other optional fields; an unset count reads 0.
        /// </summary>
        private uint? _perfect_gems;
        [ProtoMember(5, IsRequired = false, Name = @"perfect_gems", DataFormat = DataFormat.TwosComplement)]
        public uint perfect_gems
        {
            get { return _perfect_gems ?? default(uint); }
            set { _perfect_gems = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool perfect_gemsSpecified
        {
            get { return _perfect_gems != null; }
            set
            {
                if (value == (_perfect_gems == null))
                    _perfect_gems = value ? this.perfect_gems : (uint?)null;
            }
        }
        private bool ShouldSerializeperfect_gems() { return perfect_gemsSpecified; }
        private void Resetperfect_gems() { perfect_gemsSpecified = false; }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
