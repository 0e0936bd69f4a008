/*
 * Describes one boss stage as a protobuf-net message: its id, difficulty level, boss monster id,
 * required mana points, main reward kind and an enable flag. All six fields are required, so each
 * is written on every serialization, even at its default. Nested enums give the level and reward
 * choices fixed wire numbers.
 */
using ProtoBuf;

namespace arca
{
    [global::System.Serializable, ProtoContract(Name = @"BossStageInfo")]
    public class BossStageInfo : IExtensible
    {
        private uint _boss_stage_id;
        [ProtoMember(1, IsRequired = true, Name = @"boss_stage_id", DataFormat = DataFormat.TwosComplement)]
        public uint boss_stage_id
        {
            get { return _boss_stage_id; }
            set { _boss_stage_id = value; }
        }

        /// <summary>
        /// eBossStageLevel starts at Normal = 0, unlike BossStageEvent.eStageMode, where 0 is NONE
        /// and Normal is 1; the two enums cannot be swapped by value.
        /// </summary>
        private BossStageInfo.eBossStageLevel _boss_stage_level;
        [ProtoMember(2, IsRequired = true, Name = @"boss_stage_level", DataFormat = DataFormat.TwosComplement)]
        public BossStageInfo.eBossStageLevel boss_stage_level
        {
            get { return _boss_stage_level; }
            set { _boss_stage_level = value; }
        }

        private uint _boss_monster_id;
        [ProtoMember(3, IsRequired = true, Name = @"boss_monster_id", DataFormat = DataFormat.TwosComplement)]
        public uint boss_monster_id
        {
            get { return _boss_monster_id; }
            set { _boss_monster_id = value; }
        }

        private ulong _required_mana_point;
        [ProtoMember(4, IsRequired = true, Name = @"required_mana_point", DataFormat = DataFormat.TwosComplement)]
        public ulong required_mana_point
        {
            get { return _required_mana_point; }
            set { _required_mana_point = value; }
        }

        /// <summary>
        /// The binary encoding uses only field number 5, so renaming the C# property leaves the
        /// wire format unchanged; the Name string matters only where names are used.
        /// </summary>
        private BossStageInfo.eBossStageMainReward _main_rewad;
        [ProtoMember(5, IsRequired = true, Name = @"main_rewad", DataFormat = DataFormat.TwosComplement)]
        public BossStageInfo.eBossStageMainReward main_rewad
        {
            get { return _main_rewad; }
            set { _main_rewad = value; }
        }

        /// <summary>
        /// A default instance has is_enable set to false, and because the field is required that
        /// false is still written.
        /// </summary>
        private bool _is_enable;
        [ProtoMember(6, IsRequired = true, Name = @"is_enable", DataFormat = DataFormat.Default)]
        public bool is_enable
        {
            get { return _is_enable; }
            set { _is_enable = value; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

        /// <summary>
        /// Nightmare = 3 has no counterpart in BossStageEvent.eStageMode, where 3 is Zephyr.
        /// </summary>
        [ProtoContract(Name = @"eBossStageLevel")]
        public enum eBossStageLevel
        {
            [ProtoEnum(Name = @"Normal", Value = 0)]
            Normal = 0,
            [ProtoEnum(Name = @"Hard", Value = 1)]
            Hard = 1,
            [ProtoEnum(Name = @"Zephyr", Value = 2)]
            Zephyr = 2,
            [ProtoEnum(Name = @"Nightmare", Value = 3)]
            Nightmare = 3
        }

        /// <summary>
        /// None = 0 is the value a new instance holds until main_rewad is set.
        /// </summary>
        [ProtoContract(Name = @"eBossStageMainReward")]
        public enum eBossStageMainReward
        {
            [ProtoEnum(Name = @"None", Value = 0)]
            None = 0,
            [ProtoEnum(Name = @"EnoughGoods", Value = 1)]
            EnoughGoods = 1,
            [ProtoEnum(Name = @"EnoughSp", Value = 2)]
            EnoughSp = 2,
            [ProtoEnum(Name = @"EnoughMp", Value = 3)]
            EnoughMp = 3,
            [ProtoEnum(Name = @"RandomChest", Value = 4)]
            RandomChest = 4,
            [ProtoEnum(Name = @"FixedItem", Value = 5)]
            FixedItem = 5
        }
    }
}
