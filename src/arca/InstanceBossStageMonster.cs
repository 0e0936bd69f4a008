/*
 * Describes one monster entry of a boss stage instance as a protobuf-net message. It records the
 * monster id, whether it is a boss or semi-boss, a count, a zone, a boss group id and a patrol
 * range. It also records the hunting points, account experience and crystal the monster gives,
 * plus an optional loot item. Nine fields are required and always written; item_in_loot is left
 * out when it is null.
 */
using ProtoBuf;

namespace arca
{
    [global::System.Serializable, ProtoContract(Name = @"InstanceBossStageMonster")]
    public class InstanceBossStageMonster : IExtensible
    {
        private uint _monster_id;
        [ProtoMember(1, IsRequired = true, Name = @"monster_id", DataFormat = DataFormat.TwosComplement)]
        public uint monster_id
        {
            get { return _monster_id; }
            set { _monster_id = value; }
        }

        /// <summary>
        /// A new instance defaults to BOSS, because that is the enum's zero member.
        /// </summary>
        private InstanceBossStageMonster.eBossStageMonsterType _monster_type;
        [ProtoMember(2, IsRequired = true, Name = @"monster_type", DataFormat = DataFormat.TwosComplement)]
        public InstanceBossStageMonster.eBossStageMonsterType monster_type
        {
            get { return _monster_type; }
            set { _monster_type = value; }
        }

        /// <summary>
        /// count is a plain number here; nothing in this class scales the reward fields by it.
        /// </summary>
        private uint _count;
        [ProtoMember(3, IsRequired = true, Name = @"count", DataFormat = DataFormat.TwosComplement)]
        public uint count
        {
            get { return _count; }
            set { _count = value; }
        }

        private uint _zone;
        [ProtoMember(4, IsRequired = true, Name = @"zone", DataFormat = DataFormat.TwosComplement)]
        public uint zone
        {
            get { return _zone; }
            set { _zone = value; }
        }

        private uint _boss_group_id;
        [ProtoMember(5, IsRequired = true, Name = @"boss_group_id", DataFormat = DataFormat.TwosComplement)]
        public uint boss_group_id
        {
            get { return _boss_group_id; }
            set { _boss_group_id = value; }
        }

        /// <summary>
        /// Encoded as a fixed 32-bit float, four bytes on the wire, unlike the varint fields around
        /// it.
        /// </summary>
        private float _patrol_range;
        [ProtoMember(6, IsRequired = true, Name = @"patrol_range", DataFormat = DataFormat.FixedSize)]
        public float patrol_range
        {
            get { return _patrol_range; }
            set { _patrol_range = value; }
        }

        /// <summary>
        /// These reward fields have the same names and widths as the first three counters in
        /// BossStageReward, but nothing here links the two types.
        /// </summary>
        private ulong _hunting_point;
        [ProtoMember(7, IsRequired = true, Name = @"hunting_point", DataFormat = DataFormat.TwosComplement)]
        public ulong hunting_point
        {
            get { return _hunting_point; }
            set { _hunting_point = value; }
        }

        private ulong _account_exp;
        [ProtoMember(8, IsRequired = true, Name = @"account_exp", DataFormat = DataFormat.TwosComplement)]
        public ulong account_exp
        {
            get { return _account_exp; }
            set { _account_exp = value; }
        }

        private ulong _crystal;
        [ProtoMember(9, IsRequired = true, Name = @"crystal", DataFormat = DataFormat.TwosComplement)]
        public ulong crystal
        {
            get { return _crystal; }
            set { _crystal = value; }
        }

        /// <summary>
        /// Null by default and skipped on write when null; after reading a message without field 10
        /// it is still null, so check it before use.
        /// </summary>
        private ItemInLoot _item_in_loot;
        [global::System.ComponentModel.DefaultValue(null), ProtoMember(10, IsRequired = false, Name = @"item_in_loot", DataFormat = DataFormat.Default)]
        public ItemInLoot item_in_loot
        {
            get { return _item_in_loot; }
            set { _item_in_loot = value; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

        /// <summary>
        /// BOSS = 0 and SEMI_BOSS = 1 are the only values declared.
        /// </summary>
        [ProtoContract(Name = @"eBossStageMonsterType")]
        public enum eBossStageMonsterType
        {
            [ProtoEnum(Name = @"BOSS", Value = 0)]
            BOSS = 0,
            [ProtoEnum(Name = @"SEMI_BOSS", Value = 1)]
            SEMI_BOSS = 1
        }
    }
}
