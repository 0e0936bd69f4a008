/*
 * Defines a protobuf reply message carrying a transaction number and a result code, both always
 * written. Its optional members are two error strings, an account value of type ArcaAccount and a
 * protocol version number. The optional strings and the number use the null-means-absent pattern:
 * getters return "" or 0, and Specified properties with ShouldSerialize and Reset methods decide
 * whether protobuf-net writes them. The account value has no Specified pair, because a null
 * reference alone marks it as absent. Undeclared fields are kept in the extension object.
 */
using System;
using System.ComponentModel;

using ProtoBuf;    //  Protobufライブラリを導入


namespace arca
{
    [global::System.Serializable, ProtoContract(Name = @"ARCACLIENT_LOGIN_CHECK_ACK_PACKET")]
    public class ARCACLIENT_LOGIN_CHECK_ACK_PACKET : IExtensible
    {
        private uint _transaction_id;
        [ProtoMember(1, IsRequired = true, Name = @"transaction_id", DataFormat = DataFormat.TwosComplement)]
        public uint transaction_id
        {
            get { return _transaction_id; }
            set { _transaction_id = value; }
        }

        /// <summary>
        /// The field starts at 0, which is RP_OK, so a new reply reads as success until result is
        /// set.
        /// </summary>
        private ARCACLIENT_LOGIN_CHECK_ACK_PACKET.eResult _result;
        [ProtoMember(2, IsRequired = true, Name = @"result", DataFormat = DataFormat.TwosComplement)]
        public ARCACLIENT_LOGIN_CHECK_ACK_PACKET.eResult result
        {
            get { return _result; }
            set { _result = value; }
        }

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
                // Setting true on a null error number stores "" so it is written as empty. Setting
                // false returns it to null; any other call changes nothing.
                if (value == (_error_no == null))
                    _error_no = value ? this.error_no : (string)null;
            }
        }
        private bool ShouldSerializeerror_no() { return error_noSpecified; }
        private void Reseterror_no() { error_noSpecified = false; }

        private string _error_text;
        [ProtoMember(4, IsRequired = false, Name = @"error_text", DataFormat = DataFormat.Default)]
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
        /// The DefaultValue(null) attribute and the lack of a required flag mean field 5 is left
        /// out whenever no account value is assigned. Readers must check for null here, since this
        /// getter has no fallback.
        /// </summary>
        private ArcaAccount _account_info;
        [global::System.ComponentModel.DefaultValue(null), ProtoMember(5, IsRequired = false, Name = @"account_info", DataFormat = DataFormat.Default)]
        public ArcaAccount account_info
        {
            get { return _account_info; }
            set { _account_info = value; }
        }

        /// <summary>
        /// A null value means field 6 was absent. The getter reports that case as 0, so
        /// arca_protocol_versionSpecified is the only way to tell it from a real 0.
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
                // Setting true on an absent version stores 0, and that 0 is then serialized.
                // Setting false clears the version.
                if (value == (_arca_protocol_version == null))
                    _arca_protocol_version = value ? this.arca_protocol_version : (uint?)null;
            }
        }
        private bool ShouldSerializearca_protocol_version() { return arca_protocol_versionSpecified; }
        private void Resetarca_protocol_version() { arca_protocol_versionSpecified = false; }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        [ProtoContract(Name = @"eResult")]
        public enum eResult
        {

            [ProtoEnum(Name = @"RP_OK", Value = 0)]
            RP_OK = 0,
            /// <summary>
            /// RP_SUCCESS is a second name for 0, equal to RP_OK in every comparison.
            /// </summary>
            [ProtoEnum(Name = @"RP_SUCCESS", Value = 0)]
            RP_SUCCESS = 0,
            [ProtoEnum(Name = @"RP_ERROR_SOCKET_TIMEOUT", Value = 1000)]
            RP_ERROR_SOCKET_TIMEOUT = 1000,
            [ProtoEnum(Name = @"RP_ERROR_SESSION_TIMEOUT", Value = 3100)]
            RP_ERROR_SESSION_TIMEOUT = 3100,
            [ProtoEnum(Name = @"RP_ERROR_SESSION_INVALID", Value = 3101)]
            RP_ERROR_SESSION_INVALID = 3101,
            [ProtoEnum(Name = @"RP_ERROR_SESSION_NOT_FOUND", Value = 3102)]
            RP_ERROR_SESSION_NOT_FOUND = 3102,
            /// <summary>
            /// The value 3325 is not part of the 3100–3102 run of session codes above it, so it
            /// cannot be matched by a range check on that run.
            /// </summary>
            [ProtoEnum(Name = @"RP_SESSION_PERSISTENT_EXPIRED", Value = 3325)]
            RP_SESSION_PERSISTENT_EXPIRED = 3325,
            [ProtoEnum(Name = @"RP_ERROR_UNKNOWN", Value = 9999)]
            RP_ERROR_UNKNOWN = 9999
        }

    }
}
