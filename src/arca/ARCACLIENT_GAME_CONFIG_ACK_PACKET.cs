using ProtoBuf;

namespace arca
{
    /// <summary>
    /// Response body that carries game configuration. It holds two optional config messages and
    /// three optional scalars: a protocol number, a mana cost per tam game and a maximum inventory
    /// size. The messages are omitted when null. Each scalar keeps a nullable backing field, a
    /// Specified flag and ShouldSerialize and Reset methods, which protobuf-net finds by name and
    /// uses to write the scalar only when present. Each getter returns 0 when the value is absent,
    /// so a reader must check the Specified flag to tell a missing setting from a real 0.
    /// </summary>
    [global::System.Serializable, ProtoContract(Name = @"ARCACLIENT_GAME_CONFIG_ACK_PACKET")]
    public class ARCACLIENT_GAME_CONFIG_ACK_PACKET : IExtensible
    {
        /// <summary>
        /// Optional message in field 1, skipped when null and left null after a read if it was
        /// absent.
        /// </summary>
        private HuntingConfig _hunting_config;
        [global::System.ComponentModel.DefaultValue(null), ProtoMember(1, IsRequired = false, Name = @"hunting_config", DataFormat = DataFormat.Default)]
        public HuntingConfig hunting_config
        {
            get { return _hunting_config; }
            set { _hunting_config = value; }
        }

        /// <summary>
        /// Field 2 follows the same rule. When null, nothing is written for it.
        /// </summary>
        private EnchantmentConfig _enchantment_config;
        [global::System.ComponentModel.DefaultValue(null), ProtoMember(2, IsRequired = false, Name = @"enchantment_config", DataFormat = DataFormat.Default)]
        public EnchantmentConfig enchantment_config
        {
            get { return _enchantment_config; }
            set { _enchantment_config = value; }
        }

        /// <summary>
        /// Null means absent. The getter then yields 0, which a reader cannot tell apart from a
        /// sent 0 without arca_protocol_versionSpecified.
        /// </summary>
        private uint? _arca_protocol_version;
        [ProtoMember(3, IsRequired = false, Name = @"arca_protocol_version", DataFormat = DataFormat.TwosComplement)]
        public uint arca_protocol_version
        {
            get { return _arca_protocol_version ?? default(uint); }
            set { _arca_protocol_version = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool arca_protocol_versionSpecified
        {
            get { return _arca_protocol_version != null; }
            set
            {
                // The setter acts only when the flag changes. On null, true stores 0, which is
                // then written. When the field holds 7, true keeps 7 and false clears it to null.
                if (value == (_arca_protocol_version == null))
                    _arca_protocol_version = value ? this.arca_protocol_version : (uint?)null;
            }
        }
        /// <summary>
        /// protobuf-net calls this by naming convention to decide whether to emit field 3. Reset
        /// clears the value back to absent.
        /// </summary>
        private bool ShouldSerializearca_protocol_version() { return arca_protocol_versionSpecified; }
        private void Resetarca_protocol_version() { arca_protocol_versionSpecified = false; }

        /// <summary>
        /// An optional ulong that is written only when present. Assigning any value, including 0,
        /// marks it present.
        /// </summary>
        private ulong? _mana_cost_per_tam_game;
        [ProtoMember(4, IsRequired = false, Name = @"mana_cost_per_tam_game", DataFormat = DataFormat.TwosComplement)]
        public ulong mana_cost_per_tam_game
        {
            get { return _mana_cost_per_tam_game ?? default(ulong); }
            set { _mana_cost_per_tam_game = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool mana_cost_per_tam_gameSpecified
        {
            get { return _mana_cost_per_tam_game != null; }
            set
            {
                // Same toggle as above. A repeated true call leaves the stored cost unchanged, and
                // false drops it.
                if (value == (_mana_cost_per_tam_game == null))
                    _mana_cost_per_tam_game = value ? this.mana_cost_per_tam_game : (ulong?)null;
            }
        }
        private bool ShouldSerializemana_cost_per_tam_game() { return mana_cost_per_tam_gameSpecified; }
        private void Resetmana_cost_per_tam_game() { mana_cost_per_tam_gameSpecified = false; }

        /// <summary>
        /// Optional uint field 5. When it is absent, the getter returns 0 and
        /// max_inventory_sizeSpecified is false.
        /// </summary>
        private uint? _max_inventory_size;
        [ProtoMember(5, IsRequired = false, Name = @"max_inventory_size", DataFormat = DataFormat.TwosComplement)]
        public uint max_inventory_size
        {
            get { return _max_inventory_size ?? default(uint); }
            set { _max_inventory_size = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool max_inventory_sizeSpecified
        {
            get { return _max_inventory_size != null; }
            set
            {
                // The setter changes state only on a transition. Setting true while absent stores
                // 0 as the size.
                if (value == (_max_inventory_size == null))
                    _max_inventory_size = value ? this.max_inventory_size : (uint?)null;
            }
        }
        private bool ShouldSerializemax_inventory_size() { return max_inventory_sizeSpecified; }
        private void Resetmax_inventory_size() { max_inventory_sizeSpecified = false; }

        /// <summary>
        /// Holds wire fields this class does not declare, so re-serializing the message keeps them.
        /// It is created only when asked for with createIfMissing set to true.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
