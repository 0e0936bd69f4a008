using ProtoBuf;

namespace arca
{
    /// <summary>
    /// Response body for finishing a boss stage. It has a required result, an optional reward
    /// message, an optional account grade and an optional crystal count. The messages are omitted
    /// when null. The crystal count is omitted unless crystalsSpecified is true, so a reader must
    /// check that flag before treating 0 as a balance.
    /// </summary>
    [global::System.Serializable, ProtoContract(Name = @"ARCACLIENT_FINISH_BOSS_STAGE_ACK_PACKET")]
    public class ARCACLIENT_FINISH_BOSS_STAGE_ACK_PACKET : IExtensible
    {
        /// <summary>
        /// Required field 1 is always written, as the varint of the enum's numeric value.
        /// </summary>
        private ARCACLIENT_FINISH_BOSS_STAGE_ACK_PACKET.eResultCode _result;
        [ProtoMember(1, IsRequired = true, Name = @"result", DataFormat = DataFormat.TwosComplement)]
        public ARCACLIENT_FINISH_BOSS_STAGE_ACK_PACKET.eResultCode result
        {
            get { return _result; }
            set { _result = value; }
        }

        /// <summary>
        /// Skipped on write when null, and left null after a read when field 2 was absent.
        /// </summary>
        private BossStageReward _reward;
        [global::System.ComponentModel.DefaultValue(null), ProtoMember(2, IsRequired = false, Name = @"reward", DataFormat = DataFormat.Default)]
        public BossStageReward reward
        {
            get { return _reward; }
            set { _reward = value; }
        }

        /// <summary>
        /// An optional message in field 3, omitted when null.
        /// </summary>
        private ArcaAccountGrade _account_grade;
        [global::System.ComponentModel.DefaultValue(null), ProtoMember(3, IsRequired = false, Name = @"account_grade", DataFormat = DataFormat.Default)]
        public ArcaAccountGrade account_grade
        {
            get { return _account_grade; }
            set { _account_grade = value; }
        }

        /// <summary>
        /// A null value means not sent, and the getter returns 0. Assigning any value, including 0,
        /// makes the field present so it gets written.
        /// </summary>
        private ulong? _crystals;
        [ProtoMember(4, IsRequired = false, Name = @"crystals", DataFormat = DataFormat.TwosComplement)]
        public ulong crystals
        {
            get { return _crystals ?? default(ulong); }
            set { _crystals = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool crystalsSpecified
        {
            get { return _crystals != null; }
            set
            {
                // The setter only changes state. On null, setting true stores 0. When the field
                // holds 50, setting true keeps 50 and setting false clears it.
                if (value == (_crystals == null))
                    _crystals = value ? this.crystals : (ulong?)null;
            }
        }
        private bool ShouldSerializecrystals() { return crystalsSpecified; }
        private void Resetcrystals() { crystalsSpecified = false; }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

        [ProtoContract(Name = @"eResultCode")]
        public enum eResultCode
        {
        }
    }
}
