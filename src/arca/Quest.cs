/*
 * Carries one quest's state as a protobuf message. It holds an id, a type code, a status, progress
 * as a current and a target count, and a reward given as a type code plus an amount. Every field
 * is required, so a reader always receives all seven. The three nested enums supply the codes for
 * type, status and reward type.
 */
using ProtoBuf;

namespace arca
{
    [global::System.Serializable, ProtoContract(Name = @"Quest")]
    public class Quest : IExtensible
    {
        private uint _quest_id;
        [ProtoMember(1, IsRequired = true, Name = @"quest_id", DataFormat = DataFormat.TwosComplement)]
        public uint quest_id
        {
            get { return _quest_id; }
            set { _quest_id = value; }
        }

        /// <summary>
        /// A new Quest starts as KILL_MONSTER, IN_PROGRESS and reward ITEM, since every enum here
        /// has 0 as its first code.
        /// </summary>
        private Quest.eQuestType _quest_type;
        [ProtoMember(2, IsRequired = true, Name = @"quest_type", DataFormat = DataFormat.TwosComplement)]
        public Quest.eQuestType quest_type
        {
            get { return _quest_type; }
            set { _quest_type = value; }
        }

        private Quest.eQuestStatus _status;
        [ProtoMember(3, IsRequired = true, Name = @"status", DataFormat = DataFormat.TwosComplement)]
        public Quest.eQuestStatus status
        {
            get { return _status; }
            set { _status = value; }
        }

        private float _current_counts;
        /// <summary>
        /// Counts are floats written as fixed four-byte values. Floats are inexact, so testing
        /// current_counts == target_counts after arithmetic can fail; for example, 0.1f added ten
        /// times is not exactly 1.0f.
        /// </summary>
        [ProtoMember(4, IsRequired = true, Name = @"current_counts", DataFormat = DataFormat.FixedSize)]
        public float current_counts
        {
            get { return _current_counts; }
            set { _current_counts = value; }
        }

        private float _target_counts;
        [ProtoMember(5, IsRequired = true, Name = @"target_counts", DataFormat = DataFormat.FixedSize)]
        public float target_counts
        {
            get { return _target_counts; }
            set { _target_counts = value; }
        }

        private Quest.eQuestRewardType _reward_type;
        /// <summary>
        /// reward_type decides what reward_amount counts. The class stores the pair without
        /// checking that the amount suits the type.
        /// </summary>
        [ProtoMember(6, IsRequired = true, Name = @"reward_type", DataFormat = DataFormat.TwosComplement)]
        public Quest.eQuestRewardType reward_type
        {
            get { return _reward_type; }
            set { _reward_type = value; }
        }

        private ulong _reward_amount;
        [ProtoMember(7, IsRequired = true, Name = @"reward_amount", DataFormat = DataFormat.TwosComplement)]
        public ulong reward_amount
        {
            get { return _reward_amount; }
            set { _reward_amount = value; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

        /// <summary>
        /// These codes are distinct, unlike the aliased enums in ItemInfo. Its ITEM (0) and SCROLL
        /// (5) are separate from eInventoryType's codes with the same names.
        /// </summary>
        [ProtoContract(Name = @"eQuestRewardType")]
        public enum eQuestRewardType
        {
            [ProtoEnum(Name = @"ITEM", Value = 0)]
            ITEM = 0,
            [ProtoEnum(Name = @"CRYSTAL", Value = 1)]
            CRYSTAL = 1,
            [ProtoEnum(Name = @"ACCOUNT_EXP", Value = 2)]
            ACCOUNT_EXP = 2,
            [ProtoEnum(Name = @"RAFFLE_TICKET", Value = 3)]
            RAFFLE_TICKET = 3,
            [ProtoEnum(Name = @"TAM_POINT", Value = 4)]
            TAM_POINT = 4,
            [ProtoEnum(Name = @"SCROLL", Value = 5)]
            SCROLL = 5
        }

        /// <summary>
        /// There are only two states, so any number other than 0 or 1 cast to this type has no
        /// name.
        /// </summary>
        [ProtoContract(Name = @"eQuestStatus")]
        public enum eQuestStatus
        {
            [ProtoEnum(Name = @"IN_PROGRESS", Value = 0)]
            IN_PROGRESS = 0,
            [ProtoEnum(Name = @"COMPLETED", Value = 1)]
            COMPLETED = 1
        }

        /// <summary>
        /// The codes run 0 to 7 without gaps or aliases.
        /// </summary>
        [ProtoContract(Name = @"eQuestType")]
        public enum eQuestType
        {
            [ProtoEnum(Name = @"KILL_MONSTER", Value = 0)]
            KILL_MONSTER = 0,
            [ProtoEnum(Name = @"KILL_MONSTERS_WITH_WEAPON", Value = 1)]
            KILL_MONSTERS_WITH_WEAPON = 1,
            [ProtoEnum(Name = @"KILL_A_HEAD", Value = 2)]
            KILL_A_HEAD = 2,
            [ProtoEnum(Name = @"KILL_MONSTERS_NEAR_FINISH", Value = 3)]
            KILL_MONSTERS_NEAR_FINISH = 3,
            [ProtoEnum(Name = @"COMPLETE_N_MISSIONS", Value = 4)]
            COMPLETE_N_MISSIONS = 4,
            [ProtoEnum(Name = @"COMPLETE_N_NORMAL_MISSIONS", Value = 5)]
            COMPLETE_N_NORMAL_MISSIONS = 5,
            [ProtoEnum(Name = @"COMPLETE_N_HARD_MISSIONS", Value = 6)]
            COMPLETE_N_HARD_MISSIONS = 6,
            [ProtoEnum(Name = @"COMPLETE_N_EXTREME_MISSIONS", Value = 7)]
            COMPLETE_N_EXTREME_MISSIONS = 7
        }
    }
}
