/*
 * One instance of a boss stage as a protobuf-net message. It holds an instance id, a map number,
 * devied_x and devied_y, a bonus crystal amount and the list of InstanceBossStageMonster entries
 * placed in it. The five scalar fields are required and always written. The monster list is
 * repeated field 6 and starts empty.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace arca
{
    [global::System.Serializable, ProtoContract(Name = @"InstanceBossStage")]
    public class InstanceBossStage : IExtensible
    {
        private ulong _instance_boss_stage_id;
        [ProtoMember(1, IsRequired = true, Name = @"instance_boss_stage_id", DataFormat = DataFormat.TwosComplement)]
        public ulong instance_boss_stage_id
        {
            get { return _instance_boss_stage_id; }
            set { _instance_boss_stage_id = value; }
        }

        private uint _map_number;
        [ProtoMember(2, IsRequired = true, Name = @"map_number", DataFormat = DataFormat.TwosComplement)]
        public uint map_number
        {
            get { return _map_number; }
            set { _map_number = value; }
        }

        /// <summary>
        /// devied_x and devied_y are unsigned, so they cannot hold negative values.
        /// </summary>
        private uint _devied_x;
        [ProtoMember(3, IsRequired = true, Name = @"devied_x", DataFormat = DataFormat.TwosComplement)]
        public uint devied_x
        {
            get { return _devied_x; }
            set { _devied_x = value; }
        }

        private uint _devied_y;
        [ProtoMember(4, IsRequired = true, Name = @"devied_y", DataFormat = DataFormat.TwosComplement)]
        public uint devied_y
        {
            get { return _devied_y; }
            set { _devied_y = value; }
        }

        private ulong _bonus_crystal;
        [ProtoMember(5, IsRequired = true, Name = @"bonus_crystal", DataFormat = DataFormat.TwosComplement)]
        public ulong bonus_crystal
        {
            get { return _bonus_crystal; }
            set { _bonus_crystal = value; }
        }

        /// <summary>
        /// Created once and never replaced. Deserialization appends into it, so merging a second
        /// message into an existing instance adds monsters rather than replacing them.
        /// </summary>
        private readonly List<InstanceBossStageMonster> _monster = new List<InstanceBossStageMonster>();
        [ProtoMember(6, Name = @"monster", DataFormat = DataFormat.Default)]
        public List<InstanceBossStageMonster> monster
        {
            get { return _monster; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
