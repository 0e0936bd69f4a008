/*
 * Protobuf-net contract for a login reply. A transaction id and result are always present, while
 * the error number, error text, account info, protocol version and captcha key are optional. The
 * optional strings and the uint use a nullable backing field, a getter that substitutes an empty
 * string or 0, and a Specified flag. Protobuf-net uses the ShouldSerialize and Reset methods to
 * decide whether to write each one. A reader checks result, then the Specified flags, rather than
 * testing the getters for null.
 */
using ProtoBuf;

namespace arca
{
    [global::System.Serializable, ProtoContract(Name = @"ARCACLIENT_LOGIN_ACK_PACKET")]
    public class ARCACLIENT_LOGIN_ACK_PACKET : IExtensible
    {
        private uint _transaction_id;
        [ProtoMember(1, IsRequired = true, Name = @"transaction_id", DataFormat = DataFormat.TwosComplement)]
        public uint transaction_id
        {
            get { return _transaction_id; }
            set { _transaction_id = value; }
        }

        private ARCACLIENT_LOGIN_ACK_PACKET.eResult _result;
        [ProtoMember(2, IsRequired = true, Name = @"result", DataFormat = DataFormat.TwosComplement)]
        public ARCACLIENT_LOGIN_ACK_PACKET.eResult result
        {
            get { return _result; }
            set { _result = value; }
        }

        /// <summary>
        /// Null means field 3 is absent. The getter returns an empty string instead, so callers
        /// never see null from it.
        /// </summary>
        private string _error_no;
        [ProtoMember(3, IsRequired = false, Name = @"error_no", DataFormat = DataFormat.Default)]
        public string error_no
        {
            get { return _error_no ?? ""; }
            set { _error_no = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool error_noSpecified
        {
            get { return _error_no != null; }
            set
            {
                // Acts only on a change of state. True on an absent field stores the current
                // getter value, an empty string, so an empty field 3 is then sent. False stores
                // null, and repeating a setting keeps the existing text.
                if (value == (_error_no == null))
                    _error_no = value ? this.error_no : (string)null;
            }
        }
        /// <summary>
        /// Protobuf-net calls these by name; while error_noSpecified is false, field 3 is left out
        /// of the written message.
        /// </summary>
        private bool ShouldSerializeerror_no() { return error_noSpecified; }
        private void Reseterror_no() { error_noSpecified = false; }

        private string _error_text;
        [ProtoMember(4, IsRequired = false, Name = @"error_text", DataFormat = DataFormat.Default)]
        public string error_text
        {
            // Uses the same empty-string substitution as error_no, so an absent error_text and a
            // sent empty one read alike unless error_textSpecified is checked.
            get { return _error_text ?? ""; }
            set { _error_text = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool error_textSpecified
        {
            get { return _error_text != null; }
            set
            {
                if (value == (_error_text == null))
                    _error_text = value ? this.error_text : (string)null;
            }
        }
        private bool ShouldSerializeerror_text() { return error_textSpecified; }
        private void Reseterror_text() { error_textSpecified = false; }

        private ArcaAccount _account_info;
        /// <summary>
        /// Null when the reply carried no account. DefaultValue(null) lets the serializer skip it
        /// on write.
        /// </summary>
        [global::System.ComponentModel.DefaultValue(null), ProtoMember(5, IsRequired = false, Name = @"account_info", DataFormat = DataFormat.Default)]
        public ArcaAccount account_info
        {
            get { return _account_info; }
            set { _account_info = value; }
        }

        /// <summary>
        /// Nullable so that a missing version is distinct from version 0. The getter returns 0 in
        /// both cases.
        /// </summary>
        private uint? _arca_protocol_version;
        [ProtoMember(6, IsRequired = false, Name = @"arca_protocol_version", DataFormat = DataFormat.TwosComplement)]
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
                // Example: with the field absent, setting arca_protocol_versionSpecified to true
                // stores 0, and field 6 is then written as 0. With 7 held, setting it true again
                // keeps 7.
                if (value == (_arca_protocol_version == null))
                    _arca_protocol_version = value ? this.arca_protocol_version : (uint?)null;
            }
        }
        private bool ShouldSerializearca_protocol_version() { return arca_protocol_versionSpecified; }
        private void Resetarca_protocol_version() { arca_protocol_versionSpecified = false; }

        private string _captcha_key;
        [ProtoMember(7, IsRequired = false, Name = @"captcha_key", DataFormat = DataFormat.Default)]
        public string captcha_key
        {
            // Returns an empty string when field 7 was absent. Check captcha_keySpecified before
            // treating the key as sent.
            get { return _captcha_key ?? ""; }
            set { _captcha_key = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool captcha_keySpecified
        {
            get { return _captcha_key != null; }
            set
            {
                if (value == (_captcha_key == null))
                    _captcha_key = value ? this.captcha_key : (string)null;
            }
        }
        private bool ShouldSerializecaptcha_key() { return captcha_keySpecified; }
        private void Resetcaptcha_key() { captcha_keySpecified = false; }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

        /// <summary>
        /// Callers read some codes under two names; such names share one value.
        /// </summary>
        [ProtoContract(Name = @"eResult")]
        public enum eResult
        {
            /// <summary>
            /// Only 0 has two names, and codes 1 to 8 each have one, so a success check works with
            /// either SUCCESS or RP_SUCCESS.
            /// </summary>
            [ProtoEnum(Name = @"SUCCESS", Value = 0)]
            SUCCESS = 0,
            [ProtoEnum(Name = @"RP_SUCCESS", Value = 0)]
            RP_SUCCESS = 0,
            [ProtoEnum(Name = @"ID_NOT_EXIST", Value = 1)]
            ID_NOT_EXIST = 1,
            [ProtoEnum(Name = @"ID_PWD_INCORRECT", Value = 2)]
            ID_PWD_INCORRECT = 2,
            [ProtoEnum(Name = @"PWD_INCORRECT", Value = 3)]
            PWD_INCORRECT = 3,
            [ProtoEnum(Name = @"RESTRICTED_ACCOUNT", Value = 4)]
            RESTRICTED_ACCOUNT = 4,
            [ProtoEnum(Name = @"CAPTCHA_REQUIRED", Value = 5)]
            CAPTCHA_REQUIRED = 5,
            [ProtoEnum(Name = @"CAPTCHA_INVALID", Value = 6)]
            CAPTCHA_INVALID = 6,
            [ProtoEnum(Name = @"SERVER_CONNECTION_ERROR", Value = 7)]
            SERVER_CONNECTION_ERROR = 7,
            [ProtoEnum(Name = @"ALREADY_LOGIN", Value = 8)]
            ALREADY_LOGIN = 8
        }
    }
}
