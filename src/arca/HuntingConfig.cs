/*
 * Hunting rates and costs as a protobuf-net message: hunting points and mana points gained per
 * second, mana costs for a teleport and for a blessed teleport, and a maximum boss-combat win
 * probability. All five fields are required and are written even at zero.
 */
using ProtoBuf;

namespace arca
{
    [global::System.Serializable, ProtoContract(Name = @"HuntingConfig")]
    public class HuntingConfig : IExtensible
    {
        private ulong _hunting_point_per_second;
        [ProtoMember(1, IsRequired = true, Name = @"hunting_point_per_second", DataFormat = DataFormat.TwosComplement)]
        public ulong hunting_point_per_second
        {
            get { return _hunting_point_per_second; }
            set { _hunting_point_per_second = value; }
        }

        /// <summary>
        /// mana_point_per_second is 32-bit while the teleport costs are 64-bit; arithmetic that
        /// mixes them widens to ulong.
        /// </summary>
        private uint _mana_point_per_second;
        [ProtoMember(2, IsRequired = true, Name = @"mana_point_per_second", DataFormat = DataFormat.TwosComplement)]
        public uint mana_point_per_second
        {
            get { return _mana_point_per_second; }
            set { _mana_point_per_second = value; }
        }

        private ulong _mana_point_cost_per_teleport;
        [ProtoMember(3, IsRequired = true, Name = @"mana_point_cost_per_teleport", DataFormat = DataFormat.TwosComplement)]
        public ulong mana_point_cost_per_teleport
        {
            get { return _mana_point_cost_per_teleport; }
            set { _mana_point_cost_per_teleport = value; }
        }

        private ulong _mana_point_cost_per_blessed_teleport;
        [ProtoMember(4, IsRequired = true, Name = @"mana_point_cost_per_blessed_teleport", DataFormat = DataFormat.TwosComplement)]
        public ulong mana_point_cost_per_blessed_teleport
        {
            get { return _mana_point_cost_per_blessed_teleport; }
            set { _mana_point_cost_per_blessed_teleport = value; }
        }

        /// <summary>
        /// Stored as a uint; the scale of this probability is not set here, so check how the
        /// consumer reads it before assuming a range.
        /// </summary>
        private uint _max_boss_combat_win_prob;
        [ProtoMember(5, IsRequired = true, Name = @"max_boss_combat_win_prob", DataFormat = DataFormat.TwosComplement)]
        public uint max_boss_combat_win_prob
        {
            get { return _max_boss_combat_win_prob; }
            set { _max_boss_combat_win_prob = value; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
