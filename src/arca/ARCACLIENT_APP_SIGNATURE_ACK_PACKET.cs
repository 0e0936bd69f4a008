/*
 * Defines a protobuf message that protobuf-net reads and writes through its ProtoContract and
 * ProtoMember attributes. It carries a transaction number, a result code and an optional signature
 * string. The two required members are written every time. The optional string keeps a null
 * backing field while absent; its getter hides this by returning an empty string, and the
 * Specified property with the ShouldSerialize and Reset methods reports and controls whether it is
 * written. Fields that this class does not declare are kept in the extension object, so they
 * survive a read and rewrite.
 */
using System;
using System.ComponentModel;

using ProtoBuf;    //  Protobufライブラリを導入


namespace arca
{
    [global::System.Serializable, ProtoContract(Name = @"ARCACLIENT_APP_SIGNATURE_ACK_PACKET")]
    public class ARCACLIENT_APP_SIGNATURE_ACK_PACKET : IExtensible
    {
        private uint _transaction_id;
        [ProtoMember(1, IsRequired = true, Name = @"transaction_id", DataFormat = DataFormat.TwosComplement)]
        public uint transaction_id
        {
            get { return _transaction_id; }
            set { _transaction_id = value; }
        }

        /// <summary>
        /// The field starts at 0, which is RP_OK, so a new instance reports success until result is
        /// assigned.
        /// </summary>
        private ARCACLIENT_APP_SIGNATURE_ACK_PACKET.eResult _result;
        [ProtoMember(2, IsRequired = true, Name = @"result", DataFormat = DataFormat.TwosComplement)]
        public ARCACLIENT_APP_SIGNATURE_ACK_PACKET.eResult result
        {
            get { return _result; }
            set { _result = value; }
        }

        private string _app_signature;
        [ProtoMember(3, IsRequired = false, Name = @"app_signature", DataFormat = DataFormat.Default)]
        public string app_signature
        {
            get { return _app_signature ?? ""; }
            set { _app_signature = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool app_signatureSpecified
        {
            get { return _app_signature != null; }
            set
            {
                // The setter acts only when the requested state differs from the current one.
                // Setting true on a null field stores "" (the getter's fallback), so an empty
                // string is then written. Setting false drops any value back to null. Setting true
                // while "abc" is stored leaves it untouched.
                if (value == (_app_signature == null))
                    _app_signature = value ? this.app_signature : (string)null;
            }
        }
        private bool ShouldSerializeapp_signature() { return app_signatureSpecified; }
        private void Resetapp_signature() { app_signatureSpecified = false; }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        [ProtoContract(Name = @"eResult")]
        public enum eResult
        {

            [ProtoEnum(Name = @"RP_OK", Value = 0)]
            RP_OK = 0,
            /// <summary>
            /// OK shares the value 0 with RP_OK, so comparing result against either name gives the
            /// same answer.
            /// </summary>
            [ProtoEnum(Name = @"OK", Value = 0)]
            OK = 0,
        [ProtoEnum(Name = @"RP_ERROR", Value = 1)]
            RP_ERROR = 1,
        [ProtoEnum(Name = @"RP_ERROR_SOCKET_TIMEOUT", Value = 1000)]
            RP_ERROR_SOCKET_TIMEOUT = 1000,
        [ProtoEnum(Name = @"RP_ERROR_SESSION_INVALID", Value = 3101)]
            RP_ERROR_SESSION_INVALID = 3101,
        [ProtoEnum(Name = @"RP_ERROR_UNKNOWN", Value = 9999)]
            RP_ERROR_UNKNOWN = 9999
        }
    }
}
