/*
 * Reply to a device unregistration: a required eResult code in field 1 and two optional strings,
 * error_no and error_text, in fields 2 and 3. Each optional string stores null to mean "not sent",
 * while its getter returns an empty string. The matching Specified property and ShouldSerialize
 * method make protobuf-net write only the strings that were set.
 */
using ProtoBuf;

namespace arca
{
    [global::System.Serializable, ProtoContract(Name = @"ARCACLIENT_UNREGISTER_DEVICE_ACK_PACKET")]
    public class ARCACLIENT_UNREGISTER_DEVICE_ACK_PACKET : IExtensible
    {
        private ARCACLIENT_UNREGISTER_DEVICE_ACK_PACKET.eResult _result;
        [ProtoMember(1, IsRequired = true, Name = @"result", DataFormat = DataFormat.TwosComplement)]
        public ARCACLIENT_UNREGISTER_DEVICE_ACK_PACKET.eResult result
        {
            get { return _result; }
            set { _result = value; }
        }

        /// <summary>
        /// Setting error_no to "" counts as present and writes an empty field 2. To omit the field,
        /// assign null or set error_noSpecified to false.
        /// </summary>
        private string _error_no;
        [ProtoMember(2, IsRequired = false, Name = @"error_no", DataFormat = DataFormat.Default)]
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
                // Turning the flag on while the field is null stores "", the getter's fallback, so
                // the field becomes present but empty. Turning it off drops the stored text.
                if (value == (_error_no == null))
                    _error_no = value ? this.error_no : (string)null;
            }
        }
        private bool ShouldSerializeerror_no() { return error_noSpecified; }
        private void Reseterror_no() { error_noSpecified = false; }

        private string _error_text;
        [ProtoMember(3, IsRequired = false, Name = @"error_text", DataFormat = DataFormat.Default)]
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

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

        /// <summary>
        /// ARCANET_SUCCESS = 0 is the only named value and also the default, so a reply with no
        /// result set reports success.
        /// </summary>
        [ProtoContract(Name = @"eResult")]
        public enum eResult
        {
            [ProtoEnum(Name = @"ARCANET_SUCCESS", Value = 0)]
            ARCANET_SUCCESS = 0
        }
    }
}
