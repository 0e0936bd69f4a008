/*
 * A protobuf-net message wrapping a single required 64-bit hunting point value, written even when
 * it is zero.
 */
using ProtoBuf;

namespace arca
{
    [global::System.Serializable, ProtoContract(Name = @"HuntingPoint")]
    public class HuntingPoint : IExtensible
    {
        /// <summary>
        /// Required here, whereas HuntingInfo carries hunting_point as an optional field.
        /// </summary>
        private ulong _hunting_point;
        [ProtoMember(1, IsRequired = true, Name = @"hunting_point", DataFormat = DataFormat.TwosComplement)]
        public ulong hunting_point
        {
            get { return _hunting_point; }
            set { _hunting_point = value; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
