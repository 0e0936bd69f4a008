/*
 * Protobuf message for one skill set: a required index and three required unsigned values, tags 1
 * to 4, each written as a plain varint. The extension object keeps unknown fields so they survive
 * a read and rewrite.
 */
using ProtoBuf;

namespace arca
{
    [global::System.Serializable, ProtoContract(Name = @"SkillSet")]
    public class SkillSet : IExtensible
    {
        private uint _set_index;
        /// <summary>
        /// IsRequired makes protobuf-net always write this field, even when it is 0, so the message
        /// is never empty on the wire.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"set_index", DataFormat = DataFormat.TwosComplement)]
        public uint set_index
        {
            get { return _set_index; }
            set { _set_index = value; }
        }

        private uint _set_1;
        [ProtoMember(2, IsRequired = true, Name = @"set_1", DataFormat = DataFormat.TwosComplement)]
        public uint set_1
        {
            get { return _set_1; }
            set { _set_1 = value; }
        }

        private uint _set_2;
        [ProtoMember(3, IsRequired = true, Name = @"set_2", DataFormat = DataFormat.TwosComplement)]
        public uint set_2
        {
            get { return _set_2; }
            set { _set_2 = value; }
        }

        private uint _set_3;
        [ProtoMember(4, IsRequired = true, Name = @"set_3", DataFormat = DataFormat.TwosComplement)]
        public uint set_3
        {
            get { return _set_3; }
            set { _set_3 = value; }
        }

        /// <summary>
        /// Holds fields read from the wire that this contract does not declare. Extensible creates
        /// it only when createIfMissing is true; otherwise it can stay null.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
