/*
 * Carries a login request as a protobuf message: a transaction number, an opaque token, two
 * numeric ids and a client version string, under tags 1 to 5. Every member is marked required, so
 * protobuf-net writes each one even when it holds zero. Fields read from the wire that this
 * contract does not declare are kept in the extension store and written back out on the next
 * serialization.
 */
using ProtoBuf;

namespace arca
{
    [global::System.Serializable, ProtoContract(Name = @"ARCACLIENT_LOGIN_TOKEN_REQ_PACKET")]
    public class ARCACLIENT_LOGIN_TOKEN_REQ_PACKET : IExtensible
    {
        private uint _transaction_id;
        [ProtoMember(1, IsRequired = true, Name = @"transaction_id", DataFormat = DataFormat.TwosComplement)]
        public uint transaction_id
        {
            get { return _transaction_id; }
            set { _transaction_id = value; }
        }

        /// <summary>
        /// Written as a length-prefixed run of raw bytes; the property stores and returns the same
        /// array reference, with no copy made here.
        /// </summary>
        private byte[] _login_token;
        [ProtoMember(2, IsRequired = true, Name = @"login_token", DataFormat = DataFormat.Default)]
        public byte[] login_token
        {
            get { return _login_token; }
            set { _login_token = value; }
        }

        private uint _qqid;
        [ProtoMember(3, IsRequired = true, Name = @"qqid", DataFormat = DataFormat.TwosComplement)]
        public uint qqid
        {
            get { return _qqid; }
            set { _qqid = value; }
        }

        private uint _app_id;
        [ProtoMember(4, IsRequired = true, Name = @"app_id", DataFormat = DataFormat.TwosComplement)]
        public uint app_id
        {
            get { return _app_id; }
            set { _app_id = value; }
        }

        /// <summary>
        /// Strings travel as UTF-8 with a length prefix.
        /// </summary>
        private string _client_version;
        [ProtoMember(5, IsRequired = true, Name = @"client_version", DataFormat = DataFormat.Default)]
        public string client_version
        {
            get { return _client_version; }
            set { _client_version = value; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
