using System.Collections.Generic;
using ProtoBuf;

namespace arca
{
    /// <summary>
    /// Response body that carries a repeated list of BossStageInfo entries and an optional
    /// ghost_enter_chances count. The count uses a nullable backing field so that "absent" and "0"
    /// stay distinct, and protobuf-net writes it only when present, through the ShouldSerialize
    /// method.
    /// </summary>
    [global::System.Serializable, ProtoContract(Name = @"ARCACLIENT_BOSS_STAGE_LIST_ACK_PACKET")]
    public class ARCACLIENT_BOSS_STAGE_LIST_ACK_PACKET : IExtensible
    {
        /// <summary>
        /// Never null. Deserializing appends to this list, and an empty list writes nothing.
        /// </summary>
        private readonly List<BossStageInfo> _boss_stage_list = new List<BossStageInfo>();
        [ProtoMember(1, Name = @"boss_stage_list", DataFormat = DataFormat.Default)]
        public List<BossStageInfo> boss_stage_list
        {
            get { return _boss_stage_list; }
        }

        /// <summary>
        /// A null value means absent. The getter then returns 0, and ghost_enter_chancesSpecified
        /// is the only way to tell that 0 from a real 0.
        /// </summary>
        private uint? _ghost_enter_chances;
        [ProtoMember(2, IsRequired = false, Name = @"ghost_enter_chances", DataFormat = DataFormat.TwosComplement)]
        public uint ghost_enter_chances
        {
            get { return _ghost_enter_chances ?? default(uint); }
            set { _ghost_enter_chances = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool ghost_enter_chancesSpecified
        {
            get { return _ghost_enter_chances != null; }
            set
            {
                // The setter acts only when the requested flag differs from the current state. If
                // the field is null, setting true stores the getter's 0, so 0 is then written. If
                // the field holds 3, setting true changes nothing and setting false clears it to
                // null.
                if (value == (_ghost_enter_chances == null))
                    _ghost_enter_chances = value ? this.ghost_enter_chances : (uint?)null;
            }
        }
        /// <summary>
        /// protobuf-net calls this by naming convention to decide whether to write field 2, and
        /// calls Reset to clear it.
        /// </summary>
        private bool ShouldSerializeghost_enter_chances() { return ghost_enter_chancesSpecified; }
        private void Resetghost_enter_chances() { ghost_enter_chancesSpecified = false; }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
