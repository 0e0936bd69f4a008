/*
 * Protobuf-net contract for a login request carrying a transaction id, login name, password hash,
 * persistence flag, captcha key and text, and a client version. Every field is required, so all
 * seven are written. The string getters return the stored reference unchanged, null included,
 * unlike the optional strings of the login reply, which fall back to an empty string.
 */
using ProtoBuf;

namespace arca
{
    [global::System.Serializable, ProtoContract(Name = @"ARCACLIENT_LOGIN_REQ_PACKET")]
    public class ARCACLIENT_LOGIN_REQ_PACKET : IExtensible
    {
        private uint _transaction_id;
        [ProtoMember(1, IsRequired = true, Name = @"transaction_id", DataFormat = DataFormat.TwosComplement)]
        public uint transaction_id
        {
            get { return _transaction_id; }
            set { _transaction_id = value; }
        }

        /// <summary>
        /// Strings are written as length-prefixed UTF-8 bytes.
        /// </summary>
        private string _login_name;
        [ProtoMember(2, IsRequired = true, Name = @"login_name", DataFormat = DataFormat.Default)]
        public string login_name
        {
            get { return _login_name; }
            set { _login_name = value; }
        }

        private string _password_hash;
        [ProtoMember(3, IsRequired = true, Name = @"password_hash", DataFormat = DataFormat.Default)]
        public string password_hash
        {
            get { return _password_hash; }
            set { _password_hash = value; }
        }

        private bool _is_persistent;
        /// <summary>
        /// A required bool, so false is written explicitly rather than left out.
        /// </summary>
        [ProtoMember(4, IsRequired = true, Name = @"is_persistent", DataFormat = DataFormat.Default)]
        public bool is_persistent
        {
            get { return _is_persistent; }
            set { _is_persistent = value; }
        }

        private string _captcha_key;
        /// <summary>
        /// Field 5 here and field 7 in the reply both carry a captcha_key string. The reply's is
        /// optional, while this one is required.
        /// </summary>
        [ProtoMember(5, IsRequired = true, Name = @"captcha_key", DataFormat = DataFormat.Default)]
        public string captcha_key
        {
            get { return _captcha_key; }
            set { _captcha_key = value; }
        }

        private string _captcha_text;
        [ProtoMember(6, IsRequired = true, Name = @"captcha_text", DataFormat = DataFormat.Default)]
        public string captcha_text
        {
            get { return _captcha_text; }
            set { _captcha_text = value; }
        }

        private string _client_version;
        [ProtoMember(7, IsRequired = true, Name = @"client_version", DataFormat = DataFormat.Default)]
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
