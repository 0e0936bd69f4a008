/*
 * Protobuf-net contract for a reply that pairs a required result code with an optional nested
 * InstanceBossStage message. A reader checks result first. The stage stays null when the sender
 * left it out.
 */
using ProtoBuf;

namespace arca
{
    [global::System.Serializable, ProtoContract(Name = @"ARCACLIENT_GHOST_ENTER_BOSS_STAGE_ACK_PACKET")]
    public class ARCACLIENT_GHOST_ENTER_BOSS_STAGE_ACK_PACKET : IExtensible
    {
        private ARCACLIENT_GHOST_ENTER_BOSS_STAGE_ACK_PACKET.eResultCode _result;
        /// <summary>
        /// Required, so the code is written even when it is SUCCESS (0). TwosComplement sends the
        /// enum's number as a plain varint.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"result", DataFormat = DataFormat.TwosComplement)]
        public ARCACLIENT_GHOST_ENTER_BOSS_STAGE_ACK_PACKET.eResultCode result
        {
            get { return _result; }
            set { _result = value; }
        }

        private InstanceBossStage _stage;
        /// <summary>
        /// DefaultValue(null) makes null the absent state: a null stage is not written, and on read
        /// the field stays null unless field 2 arrives.
        /// </summary>
        [global::System.ComponentModel.DefaultValue(null), ProtoMember(2, IsRequired = false, Name = @"stage", DataFormat = DataFormat.Default)]
        public InstanceBossStage stage
        {
            get { return _stage; }
            set { _stage = value; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

        /// <summary>
        /// Wire numbers 0 to 8, where only 0 is SUCCESS, so a success test compares against that
        /// single value.
        /// </summary>
        [ProtoContract(Name = @"eResultCode")]
        public enum eResultCode
        {
            [ProtoEnum(Name = @"SUCCESS", Value = 0)]
            SUCCESS = 0,
            [ProtoEnum(Name = @"FAIL", Value = 1)]
            FAIL = 1,
            [ProtoEnum(Name = @"INVALID_STAGE_ID", Value = 2)]
            INVALID_STAGE_ID = 2,
            [ProtoEnum(Name = @"NOT_ENOUGH_CHANCE", Value = 3)]
            NOT_ENOUGH_CHANCE = 3,
            [ProtoEnum(Name = @"NOT_ENOUGH_GRADE", Value = 4)]
            NOT_ENOUGH_GRADE = 4,
            [ProtoEnum(Name = @"NOT_ENOUGH_KEY", Value = 5)]
            NOT_ENOUGH_KEY = 5,
            [ProtoEnum(Name = @"INVALID_ITEM_ID", Value = 6)]
            INVALID_ITEM_ID = 6,
            [ProtoEnum(Name = @"INVENTORY_FULL", Value = 7)]
            INVENTORY_FULL = 7,
            [ProtoEnum(Name = @"INVALID_SKILL_ID", Value = 8)]
            INVALID_SKILL_ID = 8
        }
    }
}
