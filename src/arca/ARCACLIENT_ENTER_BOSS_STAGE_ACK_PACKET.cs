using System.Collections.Generic;
using ProtoBuf;

namespace arca
{
    /// <summary>
    /// Response body for entering a boss stage. It returns a required result code and character id,
    /// an optional stage message, a repeated hunting-info list, and two optional scalars,
    /// server_time and tam. Each optional scalar uses a nullable backing field with a Specified
    /// flag, so it is written only when present. An unset one reads as 0.
    /// </summary>
    [global::System.Serializable, ProtoContract(Name = @"ARCACLIENT_ENTER_BOSS_STAGE_ACK_PACKET")]
    public class ARCACLIENT_ENTER_BOSS_STAGE_ACK_PACKET : IExtensible
    {
        /// <summary>
        /// The required result is always written. An unset result is 0, which is SUCCESS, so
        /// callers must assign a failure code explicitly.
        /// </summary>
        private ARCACLIENT_ENTER_BOSS_STAGE_ACK_PACKET.eResultCode _result;
        [ProtoMember(1, IsRequired = true, Name = @"result", DataFormat = DataFormat.TwosComplement)]
        public ARCACLIENT_ENTER_BOSS_STAGE_ACK_PACKET.eResultCode result
        {
            get { return _result; }
            set { _result = value; }
        }

        private ulong _arca_character_id;
        [ProtoMember(2, IsRequired = true, Name = @"arca_character_id", DataFormat = DataFormat.TwosComplement)]
        public ulong arca_character_id
        {
            get { return _arca_character_id; }
            set { _arca_character_id = value; }
        }

        /// <summary>
        /// Optional message that is skipped when null. It can be absent after a read even when the
        /// result is SUCCESS, because nothing here ties the two together.
        /// </summary>
        private InstanceBossStage _stage;
        [global::System.ComponentModel.DefaultValue(null), ProtoMember(3, IsRequired = false, Name = @"stage", DataFormat = DataFormat.Default)]
        public InstanceBossStage stage
        {
            get { return _stage; }
            set { _stage = value; }
        }

        /// <summary>
        /// Never null. Deserialization appends to it, and an empty list writes no entries.
        /// </summary>
        private readonly List<HuntingInfo> _hunting_info_list = new List<HuntingInfo>();
        [ProtoMember(4, Name = @"hunting_info_list", DataFormat = DataFormat.Default)]
        public List<HuntingInfo> hunting_info_list
        {
            get { return _hunting_info_list; }
        }

        /// <summary>
        /// Null means not sent. The getter then yields 0, so check server_timeSpecified before
        /// treating 0 as a real time.
        /// </summary>
        private long? _server_time;
        [ProtoMember(5, IsRequired = false, Name = @"server_time", DataFormat = DataFormat.TwosComplement)]
        public long server_time
        {
            get { return _server_time ?? default(long); }
            set { _server_time = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool server_timeSpecified
        {
            get { return _server_time != null; }
            set
            {
                // The setter only switches state. Setting true while the field is null stores 0.
                // Setting false while it holds a value drops the value. Repeating the current
                // state does nothing.
                if (value == (_server_time == null))
                    _server_time = value ? this.server_time : (long?)null;
            }
        }
        /// <summary>
        /// Picked up by protobuf-net by naming convention, so field 5 is written only when the
        /// value is present.
        /// </summary>
        private bool ShouldSerializeserver_time() { return server_timeSpecified; }
        private void Resetserver_time() { server_timeSpecified = false; }

        /// <summary>
        /// Same pattern as server_time. Null means absent, the getter returns 0, and assigning any
        /// value, including 0, marks it present.
        /// </summary>
        private ulong? _tam;
        [ProtoMember(6, IsRequired = false, Name = @"tam", DataFormat = DataFormat.TwosComplement)]
        public ulong tam
        {
            get { return _tam ?? default(ulong); }
            set { _tam = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool tamSpecified
        {
            get { return _tam != null; }
            set
            {
                if (value == (_tam == null))
                    _tam = value ? this.tam : (ulong?)null;
            }
        }
        private bool ShouldSerializetam() { return tamSpecified; }
        private void Resettam() { tamSpecified = false; }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

        /// <summary>
        /// These are the wire values. 0 is SUCCESS and 1 to 8 are failure reasons, so an unknown
        /// code outside 0 to 8 has no named member here.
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
            [ProtoEnum(Name = @"NOT_ENOUGH_MANA", Value = 3)]
            NOT_ENOUGH_MANA = 3,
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
