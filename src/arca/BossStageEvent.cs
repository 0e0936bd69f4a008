/*
 * Describes a boss-stage event as a protobuf-net message: a stage mode, a bonus percentage and a
 * list of ExtendData entries, each pairing a boss stage id with original and event mana values.
 * Fields 1 and 2 are required, so they are written on every serialization, even at zero. The list
 * is repeated field 3 and is empty, not null, on a fresh instance.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace arca
{
    [global::System.Serializable, ProtoContract(Name = @"BossStageEvent")]
    public class BossStageEvent : IExtensible
    {
        /// <summary>
        /// A new instance has stage_mode NONE, because that is the enum's zero member.
        /// </summary>
        private BossStageEvent.eStageMode _stage_mode;
        [ProtoMember(1, IsRequired = true, Name = @"stage_mode", DataFormat = DataFormat.TwosComplement)]
        public BossStageEvent.eStageMode stage_mode
        {
            get { return _stage_mode; }
            set { _stage_mode = value; }
        }

        /// <summary>
        /// Written as a plain varint; nothing here limits it to 100 or to any other range.
        /// </summary>
        private uint _bonus_percent;
        [ProtoMember(2, IsRequired = true, Name = @"bonus_percent", DataFormat = DataFormat.TwosComplement)]
        public uint bonus_percent
        {
            get { return _bonus_percent; }
            set { _bonus_percent = value; }
        }

        /// <summary>
        /// Readonly and created up front, so deserialization appends into it; callers change the
        /// returned list rather than assigning a new one.
        /// </summary>
        private readonly List<BossStageEvent.ExtendData> _extend_data_list = new List<BossStageEvent.ExtendData>();
        [ProtoMember(3, Name = @"extend_data_list", DataFormat = DataFormat.Default)]
        public List<BossStageEvent.ExtendData> extend_data_list
        {
            get { return _extend_data_list; }
        }

        /// <summary>
        /// Holds fields that this contract does not declare, so they survive a read and rewrite;
        /// Extensible creates it only when createIfMissing is true.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

        /// <summary>
        /// Names and numbers match the contract one to one, so renumbering a member changes what is
        /// written on the wire.
        /// </summary>
        [ProtoContract(Name = @"eStageMode")]
        public enum eStageMode
        {
            [ProtoEnum(Name = @"NONE", Value = 0)]
            NONE = 0,
            [ProtoEnum(Name = @"Normal", Value = 1)]
            Normal = 1,
            [ProtoEnum(Name = @"Hard", Value = 2)]
            Hard = 2,
            [ProtoEnum(Name = @"Zephyr", Value = 3)]
            Zephyr = 3,
            [ProtoEnum(Name = @"STAGE_MANA", Value = 4)]
            STAGE_MANA = 4,
            [ProtoEnum(Name = @"Error", Value = 5)]
            Error = 5
        }

        /// <summary>
        /// One entry per boss stage; all three fields are required, so each is written even when it
        /// is zero.
        /// </summary>
        [global::System.Serializable, ProtoContract(Name = @"ExtendData")]
        public class ExtendData : IExtensible
        {
            private uint _boss_stage_id;
            [ProtoMember(1, IsRequired = true, Name = @"boss_stage_id", DataFormat = DataFormat.TwosComplement)]
            public uint boss_stage_id
            {
                get { return _boss_stage_id; }
                set { _boss_stage_id = value; }
            }

            /// <summary>
            /// Both mana values are unsigned 64-bit; how event_mana relates to original_mana is not
            /// computed here.
            /// </summary>
            private ulong _original_mana;
            [ProtoMember(2, IsRequired = true, Name = @"original_mana", DataFormat = DataFormat.TwosComplement)]
            public ulong original_mana
            {
                get { return _original_mana; }
                set { _original_mana = value; }
            }

            private ulong _event_mana;
            [ProtoMember(3, IsRequired = true, Name = @"event_mana", DataFormat = DataFormat.TwosComplement)]
            public ulong event_mana
            {
                get { return _event_mana; }
                set { _event_mana = value; }
            }

            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
