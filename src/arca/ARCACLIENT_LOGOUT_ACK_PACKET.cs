/*
 * Defines a protobuf reply message with a required transaction number and result code and two
 * optional error strings. Each optional string keeps a null backing field while absent, and its
 * getter returns "" instead. The matching Specified property and ShouldSerialize and Reset methods
 * report and control whether protobuf-net writes the string. Fields that the class does not
 * declare are kept in the extension object for a later write.
 */
using System;
using System.ComponentModel;

using ProtoBuf;

namespace arca
{
    [global::System.Serializable, ProtoContract(Name = @"ARCACLIENT_LOGOUT_ACK_PACKET")]
    public class ARCACLIENT_LOGOUT_ACK_PACKET : IExtensible
    {
        private uint _transaction_id;
        [ProtoMember(1, IsRequired = true, Name = @"transaction_id", DataFormat = DataFormat.TwosComplement)]
        public uint transaction_id
        {
            get { return _transaction_id; }
            set { _transaction_id = value; }
        }

        /// <summary>
        /// A new instance holds 0, which is RP_OK, so it reads as a successful logout until result
        /// is set.
        /// </summary>
        private ARCACLIENT_LOGOUT_ACK_PACKET.eResult _result;
        [ProtoMember(2, IsRequired = true, Name = @"result", DataFormat = DataFormat.TwosComplement)]
        public ARCACLIENT_LOGOUT_ACK_PACKET.eResult result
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

        [global::System.ComponentModel.Browsable(false)]
        [global::System.Xml.Serialization.XmlIgnore]
        public bool error_noSpecified
        {
            get { return _error_no != null; }
            set
            {
                // Setting true on a null error number stores "". Setting false clears it, and any
                // call matching the current state changes nothing.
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

        [global::System.ComponentModel.Browsable(false)]
        [global::System.Xml.Serialization.XmlIgnore]
        public bool error_textSpecified
        {
            get { return _error_text != null; }
            set
            {
                // This follows the same toggle as the error number. For example, setting it to
                // true on a fresh reply makes field 4 go out as an empty string.
                if (value == (_error_text == null))
                    _error_text = value ? this.error_text : (string)null;
            }
        }
        private bool ShouldSerializeerror_text() { return error_textSpecified; }
        private void Reseterror_text() { error_textSpecified = false; }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        [ProtoContract(Name = @"eResult")]
        public enum eResult
        {

            [ProtoEnum(Name = @"RP_OK", Value = 0)]
            RP_OK = 0,
            /// <summary>
            /// Success is a second name for 0, so it compares equal to RP_OK.
            /// </summary>
            [ProtoEnum(Name = @"Success", Value = 0)]
            Success = 0,
            [ProtoEnum(Name = @"RP_ERROR", Value = 1)]
            RP_ERROR = 1,
            [ProtoEnum(Name = @"RP_ERROR_SOCKET_TIMEOUT", Value = 1000)]
            RP_ERROR_SOCKET_TIMEOUT = 1000,
            [ProtoEnum(Name = @"RP_ERROR_UNKNOWN", Value = 9999)]
            RP_ERROR_UNKNOWN = 9999
        }
    }
}
