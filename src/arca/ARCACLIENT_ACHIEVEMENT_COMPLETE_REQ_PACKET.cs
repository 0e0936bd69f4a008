/*
 * Request body that names a transaction and an achievement. Both are required unsigned varints,
 * written as fields 1 and 2 whatever their value.
 */
using ProtoBuf;

namespace arca
{
    [global::System.Serializable, ProtoContract(Name = @"ARCACLIENT_ACHIEVEMENT_COMPLETE_REQ_PACKET")]
    public class ARCACLIENT_ACHIEVEMENT_COMPLETE_REQ_PACKET : IExtensible
    {
        private uint _transaction_id;
        [ProtoMember(1, IsRequired = true, Name = @"transaction_id", DataFormat = DataFormat.TwosComplement)]
        public uint transaction_id
        {
            get { return _transaction_id; }
            set { _transaction_id = value; }
        }

        /// <summary>
        /// Field 2 is written even when it is 0. The wire layout comes from the field numbers, not
        /// from the order of the properties, so renumbering changes the format.
        /// </summary>
        private uint _achievement_id;
        [ProtoMember(2, IsRequired = true, Name = @"achievement_id", DataFormat = DataFormat.TwosComplement)]
        public uint achievement_id
        {
            get { return _achievement_id; }
            set { _achievement_id = value; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
