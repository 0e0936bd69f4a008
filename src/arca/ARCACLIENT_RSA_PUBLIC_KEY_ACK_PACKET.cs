/*
 * Returns RSA public key material as two required byte arrays, rsa_modules under tag 1 and
 * rsa_exponent under tag 2.
 */
using ProtoBuf;

namespace arca
{
    [global::System.Serializable, ProtoContract(Name = @"ARCACLIENT_RSA_PUBLIC_KEY_ACK_PACKET")]
    public class ARCACLIENT_RSA_PUBLIC_KEY_ACK_PACKET : IExtensible
    {
        /// <summary>
        /// Both arrays travel as raw length-prefixed bytes. Nothing here sets their byte order or
        /// strips a sign byte, so whoever builds a key from them must match the sender on both.
        /// </summary>
        private byte[] _rsa_modules;
        [ProtoMember(1, IsRequired = true, Name = @"rsa_modules", DataFormat = DataFormat.Default)]
        public byte[] rsa_modules
        {
            get { return _rsa_modules; }
            set { _rsa_modules = value; }
        }

        private byte[] _rsa_exponent;
        [ProtoMember(2, IsRequired = true, Name = @"rsa_exponent", DataFormat = DataFormat.Default)]
        public byte[] rsa_exponent
        {
            get { return _rsa_exponent; }
            set { _rsa_exponent = value; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
