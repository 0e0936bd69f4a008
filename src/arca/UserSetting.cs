/*
 * Protobuf message for a user's setting: a required ulong equip_weapon, a required
 * last_skill_set_index, a repeated list of SkillSet messages, and two optional fields. Each
 * optional field keeps a nullable backing value, where null means absent. Its Specified property
 * and the ShouldSerialize/Reset pair, which protobuf-net finds by name, read and change that
 * presence. An absent field is left off the wire, while its getter still gives the type's default.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace arca
{
    [global::System.Serializable, ProtoContract(Name = @"UserSetting")]
    public class UserSetting : IExtensible
    {
        private ulong _equip_weapon;
        [ProtoMember(1, IsRequired = true, Name = @"equip_weapon", DataFormat = DataFormat.TwosComplement)]
        public ulong equip_weapon
        {
            get { return _equip_weapon; }
            set { _equip_weapon = value; }
        }

        private uint _last_skill_set_index;
        [ProtoMember(2, IsRequired = true, Name = @"last_skill_set_index", DataFormat = DataFormat.TwosComplement)]
        public uint last_skill_set_index
        {
            get { return _last_skill_set_index; }
            set { _last_skill_set_index = value; }
        }

        /// <summary>
        /// Readonly and created with the object, so the list is never null and has no setter.
        /// Deserializing appends to it, and an empty list writes nothing.
        /// </summary>
        private readonly List<SkillSet> _skill_set_list = new List<SkillSet>();
        [ProtoMember(3, Name = @"skill_set_list", DataFormat = DataFormat.Default)]
        public List<SkillSet> skill_set_list
        {
            get { return _skill_set_list; }
        }

        /// <summary>
        /// Null means the field is absent; the getter then returns false, the same as an explicit
        /// false, so only is_auto_attackSpecified tells the two apart.
        /// </summary>
        private bool? _is_auto_attack;
        [ProtoMember(4, IsRequired = false, Name = @"is_auto_attack", DataFormat = DataFormat.Default)]
        public bool is_auto_attack
        {
            get { return _is_auto_attack ?? default(bool); }
            // Any assignment, even of false, makes the field present and so serialized.
            set { _is_auto_attack = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool is_auto_attackSpecified
        {
            get { return _is_auto_attack != null; }
            set
            {
                // Acts only when the requested presence differs from the current one. Setting true
                // on an absent field stores the getter's default (false) and makes it present.
                // Setting false nulls it. Setting true on a present true keeps true.
                if (value == (_is_auto_attack == null))
                    _is_auto_attack = value ? this.is_auto_attack : (bool?)null;
            }
        }
        /// <summary>
        /// protobuf-net calls ShouldSerializeX before writing field X and ResetX to clear it; both
        /// only forward to the Specified property.
        /// </summary>
        private bool ShouldSerializeis_auto_attack() { return is_auto_attackSpecified; }
        private void Resetis_auto_attack() { is_auto_attackSpecified = false; }

        /// <summary>
        /// Same presence scheme as _is_auto_attack: null is absent, and the getter then returns 0.
        /// </summary>
        private uint? _latest_boss_stage_id;
        [ProtoMember(5, IsRequired = false, Name = @"latest_boss_stage_id", DataFormat = DataFormat.TwosComplement)]
        public uint latest_boss_stage_id
        {
            get { return _latest_boss_stage_id ?? default(uint); }
            set { _latest_boss_stage_id = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool latest_boss_stage_idSpecified
        {
            get { return _latest_boss_stage_id != null; }
            set
            {
                // For example, when absent, setting latest_boss_stage_idSpecified to true stores
                // 0; when present with 7, setting it to false clears the value and 7 is lost.
                if (value == (_latest_boss_stage_id == null))
                    _latest_boss_stage_id = value ? this.latest_boss_stage_id : (uint?)null;
            }
        }
        private bool ShouldSerializelatest_boss_stage_id() { return latest_boss_stage_idSpecified; }
        private void Resetlatest_boss_stage_id() { latest_boss_stage_idSpecified = false; }

        /// <summary>
        /// Keeps undeclared wire fields, as in SkillSet.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
