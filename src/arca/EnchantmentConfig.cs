/*
 * Holds an optional durability penalty as a protobuf-net message. A nullable backing field lets
 * "not set" differ from zero. The Specified property and the private ShouldSerialize and Reset
 * pair tell protobuf-net whether to write field 1.
 */
using ProtoBuf;

namespace arca
{
    [global::System.Serializable, ProtoContract(Name = @"EnchantmentConfig")]
    public class EnchantmentConfig : IExtensible
    {
        private uint? _durability_penalty;
        [ProtoMember(1, IsRequired = false, Name = @"durability_penalty", DataFormat = DataFormat.TwosComplement)]
        public uint durability_penalty
        {
            // An unset value reads as 0, so check durability_penaltySpecified to tell an absent
            // value from an explicit 0.
            get { return _durability_penalty ?? default(uint); }
            set { _durability_penalty = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool durability_penaltySpecified
        {
            get { return _durability_penalty != null; }
            set
            {
                // Acts only when the requested state differs from the current one. Setting true on
                // an unset field stores 0, and setting false clears it; any other call leaves the
                // value alone.
                if (value == (_durability_penalty == null))
                    _durability_penalty = value ? this.durability_penalty : (uint?)null;
            }
        }
        private bool ShouldSerializedurability_penalty() { return durability_penaltySpecified; }
        private void Resetdurability_penalty() { durability_penaltySpecified = false; }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
