/*
 * Describes one achievement and the progress made toward it, all in required fields 1 to 8. These
 * are an id, a type and a display type, an asset id, the current and maximum criteria level, and
 * the current and required quantities. The nested enums give the wire values for fields 2 and 3.
 * No member ties the pairs together, so a quantity above requirement_quantity, or a criteria_level
 * above max_criteria_level, is stored and sent unchanged.
 */
using ProtoBuf;

namespace arca
{
    [global::System.Serializable, ProtoContract(Name = @"Achievement")]
    public class Achievement : IExtensible
    {
        private uint _achievement_id;
        [ProtoMember(1, IsRequired = true, Name = @"achievement_id", DataFormat = DataFormat.TwosComplement)]
        public uint achievement_id
        {
            get { return _achievement_id; }
            set { _achievement_id = value; }
        }

        private Achievement.eAchievementType _achievement_type;
        [ProtoMember(2, IsRequired = true, Name = @"achievement_type", DataFormat = DataFormat.TwosComplement)]
        public Achievement.eAchievementType achievement_type
        {
            get { return _achievement_type; }
            set { _achievement_type = value; }
        }

        private Achievement.eAchievementDisplayType _display_type;
        [ProtoMember(3, IsRequired = true, Name = @"display_type", DataFormat = DataFormat.TwosComplement)]
        public Achievement.eAchievementDisplayType display_type
        {
            get { return _display_type; }
            set { _display_type = value; }
        }

        private uint _asset_id;
        [ProtoMember(4, IsRequired = true, Name = @"asset_id", DataFormat = DataFormat.TwosComplement)]
        public uint asset_id
        {
            get { return _asset_id; }
            set { _asset_id = value; }
        }

        private uint _criteria_level;
        [ProtoMember(5, IsRequired = true, Name = @"criteria_level", DataFormat = DataFormat.TwosComplement)]
        public uint criteria_level
        {
            get { return _criteria_level; }
            set { _criteria_level = value; }
        }

        private uint _max_criteria_level;
        [ProtoMember(6, IsRequired = true, Name = @"max_criteria_level", DataFormat = DataFormat.TwosComplement)]
        public uint max_criteria_level
        {
            get { return _max_criteria_level; }
            set { _max_criteria_level = value; }
        }

        /// <summary>
        /// quantity and requirement_quantity are plain ulongs, and any ratio is left to callers.
        /// For example, 30 of 120 is 25%, and a requirement of 0 has to be handled before dividing.
        /// </summary>
        private ulong _quantity;
        [ProtoMember(7, IsRequired = true, Name = @"quantity", DataFormat = DataFormat.TwosComplement)]
        public ulong quantity
        {
            get { return _quantity; }
            set { _quantity = value; }
        }

        private ulong _requirement_quantity;
        [ProtoMember(8, IsRequired = true, Name = @"requirement_quantity", DataFormat = DataFormat.TwosComplement)]
        public ulong requirement_quantity
        {
            get { return _requirement_quantity; }
            set { _requirement_quantity = value; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

        /// <summary>
        /// Declares no named values, so display_type holds 0 by default with no name to match it.
        /// </summary>
        [ProtoContract(Name = @"eAchievementDisplayType")]
        public enum eAchievementDisplayType
        {
        }

        /// <summary>
        /// Wire values 0 to 4 are written as varints in field 2. ACCOUNT_EXP = 0 is also the
        /// default, so an achievement whose type is never set is sent as ACCOUNT_EXP.
        /// </summary>
        [ProtoContract(Name = @"eAchievementType")]
        public enum eAchievementType
        {
            [ProtoEnum(Name = @"ACCOUNT_EXP", Value = 0)]
            ACCOUNT_EXP = 0,
            [ProtoEnum(Name = @"KILL_A_MONSTER", Value = 1)]
            KILL_A_MONSTER = 1,
            [ProtoEnum(Name = @"KILL_A_MONSTER_WITH_INFO", Value = 2)]
            KILL_A_MONSTER_WITH_INFO = 2,
            [ProtoEnum(Name = @"COMPLETE_A_QUEST", Value = 3)]
            COMPLETE_A_QUEST = 3,
            [ProtoEnum(Name = @"PLAY_WITH_PA_SUBDOMAIN", Value = 4)]
            PLAY_WITH_PA_SUBDOMAIN = 4
        }
    }
}
