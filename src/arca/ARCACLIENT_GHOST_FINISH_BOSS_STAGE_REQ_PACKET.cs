/*
 * Protobuf-net contract for a request carrying a transaction id, a ulong instance id, an optional
 * RequestBossStageReward message and a required play result. Only request_reward may be left out.
 * The three scalar fields are always written, even at zero.
 */
using ProtoBuf;

namespace arca
{
    [global::System.Serializable, ProtoContract(Name = @"ARCACLIENT_GHOST_FINISH_BOSS_STAGE_REQ_PACKET")]
    public class ARCACLIENT_GHOST_FINISH_BOSS_STAGE_REQ_PACKET : IExtensible
    {
        private uint _transaction_id;
        [ProtoMember(1, IsRequired = true, Name = @"transaction_id", DataFormat = DataFormat.TwosComplement)]
        public uint transaction_id
        {
            get { return _transaction_id; }
            set { _transaction_id = value; }
        }

        private ulong _instance_boss_stage_id;
        /// <summary>
        /// A ulong instance id, unlike the uint boss_stage_id of the enter request, so it cannot go
        /// into that field without a narrowing cast.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name = @"instance_boss_stage_id", DataFormat = DataFormat.TwosComplement)]
        public ulong instance_boss_stage_id
        {
            get { return _instance_boss_stage_id; }
            set { _instance_boss_stage_id = value; }
        }

        private RequestBossStageReward _request_reward;
        [global::System.ComponentModel.DefaultValue(null), ProtoMember(3, IsRequired = false, Name = @"request_reward", DataFormat = DataFormat.Default)]
        public RequestBossStageReward request_reward
        {
            get { return _request_reward; }
            set { _request_reward = value; }
        }

        private eBossStagePlayResult _play_result;
        /// <summary>
        /// eBossStagePlayResult is written by its numeric value as a varint, including 0.
        /// </summary>
        [ProtoMember(4, IsRequired = true, Name = @"play_result", DataFormat = DataFormat.TwosComplement)]
        public eBossStagePlayResult play_result
        {
            get { return _play_result; }
            set { _play_result = value; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
