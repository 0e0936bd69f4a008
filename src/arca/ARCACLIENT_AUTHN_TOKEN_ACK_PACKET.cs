/*
 * Defines a protobuf reply message with a transaction number, a result code and a required token
 * string. It also has three optional members: an account number and two error strings. Each
 * optional member keeps a nullable or null backing field, so absent and present can be told apart.
 * Its getter substitutes 0 or "", while the matching Specified property and ShouldSerialize and
 * Reset methods decide whether protobuf-net writes it. Required members are written on every
 * serialization, and undeclared fields are held in the extension object.
 */
using System;
using System.ComponentModel;

using ProtoBuf;    //  Protobufライブラリを導入


namespace arca
{
    [global::System.Serializable, ProtoContract(Name = @"ARCACLIENT_AUTHN_TOKEN_ACK_PACKET")]
    public class ARCACLIENT_AUTHN_TOKEN_ACK_PACKET : IExtensible
    {
        private uint _transaction_id;
        [ProtoMember(1, IsRequired = true, Name = @"transaction_id", DataFormat = DataFormat.TwosComplement)]
        public uint transaction_id
        {
            get { return _transaction_id; }
            set { _transaction_id = value; }
        }

        /// <summary>
        /// The field starts at 0, which is RP_OK, so an unassigned result reads as success.
        /// </summary>
        private ARCACLIENT_AUTHN_TOKEN_ACK_PACKET.eResult _result;
        [ProtoMember(2, IsRequired = true, Name = @"result", DataFormat = DataFormat.TwosComplement)]
        public ARCACLIENT_AUTHN_TOKEN_ACK_PACKET.eResult result
        {
            get { return _result; }
            set { _result = value; }
        }

        /// <summary>
        /// This field is required, but unlike the optional strings its getter has no "" fallback,
        /// so it returns null until assigned or read.
        /// </summary>
        private string _authn_token;
        [ProtoMember(3, IsRequired = true, Name = @"authn_token", DataFormat = DataFormat.Default)]
        public string authn_token
        {
            get { return _authn_token; }
            set { _authn_token = value; }
        }

        /// <summary>
        /// A null value means field 4 was not present. Because the getter turns absence into 0, a
        /// stored 0 and a missing value look the same unless game_account_idSpecified is checked.
        /// </summary>
        private uint? _game_account_id;
        [ProtoMember(4, IsRequired = false, Name = @"game_account_id", DataFormat = DataFormat.TwosComplement)]
        public uint game_account_id
        {
            get { return _game_account_id ?? default(uint); }
            set { _game_account_id = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool game_account_idSpecified
        {
            get { return _game_account_id != null; }
            set
            {
                // Setting the flag to true while the field is absent stores 0 (the getter's
                // fallback), so a 0 is then written. Setting it to false clears any stored number.
                if (value == (_game_account_id == null))
                    _game_account_id = value ? this.game_account_id : (uint?)null;
            }
        }
        /// <summary>
        /// protobuf-net finds this method by its name and uses it to decide whether field 4 goes on
        /// the wire. Resetgame_account_id returns the field to absent.
        /// </summary>
        private bool ShouldSerializegame_account_id() { return game_account_idSpecified; }
        private void Resetgame_account_id() { game_account_idSpecified = false; }

        private string _error_no;
        [ProtoMember(5, IsRequired = false, Name = @"error_no", DataFormat = DataFormat.Default)]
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
                // Setting true on a missing error number stores "". Setting false removes the
                // value, so field 5 is then skipped.
                if (value == (_error_no == null))
                    _error_no = value ? this.error_no : (string)null;
            }
        }
        private bool ShouldSerializeerror_no() { return error_noSpecified; }
        private void Reseterror_no() { error_noSpecified = false; }

        private string _error_text;
        [ProtoMember(6, IsRequired = false, Name = @"error_text", DataFormat = DataFormat.Default)]
        public string error_text
        {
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

        /// <summary>
        /// This holds fields read from the wire that the class does not declare. It is created
        /// lazily, only when GetExtensionObject is called with createIfMissing set to true.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        [ProtoContract(Name = @"eResult")]
        public enum eResult
        {

            [ProtoEnum(Name = @"RP_OK", Value = 0)]
            RP_OK = 0,
            [ProtoEnum(Name = @"OK", Value = 0)]
            OK = 0,
            [ProtoEnum(Name = @"RP_ERROR_SOCKET_TIMEOUT", Value = 1000)]
            RP_ERROR_SOCKET_TIMEOUT = 1000,
            [ProtoEnum(Name = @"RP_ERROR_SESSION_TIMEOUT", Value = 3100)]
            RP_ERROR_SESSION_TIMEOUT = 3100,
            [ProtoEnum(Name = @"RP_ERROR_SESSION_INVALID", Value = 3101)]
            RP_ERROR_SESSION_INVALID = 3101,
            [ProtoEnum(Name = @"RP_ERROR_SESSION_NOT_FOUND", Value = 3102)]
            RP_ERROR_SESSION_NOT_FOUND = 3102,
            [ProtoEnum(Name = @"RP_ERROR_UNKNOWN", Value = 9999)]
            RP_ERROR_UNKNOWN = 9999
        }
    }

}
