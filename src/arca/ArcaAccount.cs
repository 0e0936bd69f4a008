/*
 * Carries an account record: a required string user_id in field 1 and seven optional members in
 * fields 2 to 8. These are one int, user_center, and six strings for the name, portal name,
 * status, session, session secret and expiry. Each optional member stores null for "absent" and
 * reads back as 0 or "" through its getter. It also has a Specified property plus ShouldSerialize
 * and Reset methods, which protobuf-net finds by name, so only members that were set are written.
 */
using ProtoBuf;

namespace arca
{
    [global::System.Serializable, ProtoContract(Name = @"ArcaAccount")]
    public class ArcaAccount : IExtensible
    {
        /// <summary>
        /// This is the one required member. Its getter returns null if it was never set, unlike the
        /// optional strings below, which fall back to "".
        /// </summary>
        private string _user_id;
        [ProtoMember(1, IsRequired = true, Name = @"user_id", DataFormat = DataFormat.Default)]
        public string user_id
        {
            get { return _user_id; }
            set { _user_id = value; }
        }

        /// <summary>
        /// This is a plain varint, not zigzag. A negative user_center such as -1 is written as ten
        /// bytes, while small positive values take one.
        /// </summary>
        private int? _user_center;
        [ProtoMember(2, IsRequired = false, Name = @"user_center", DataFormat = DataFormat.TwosComplement)]
        public int user_center
        {
            get { return _user_center ?? default(int); }
            set { _user_center = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool user_centerSpecified
        {
            get { return _user_center != null; }
            set
            {
                // Example: on a fresh object, user_centerSpecified = true stores 0 and marks field
                // 2 present. Setting it to true again changes nothing, and setting false clears
                // the stored value so field 2 is skipped.
                if (value == (_user_center == null))
                    _user_center = value ? this.user_center : (int?)null;
            }
        }
        private bool ShouldSerializeuser_center() { return user_centerSpecified; }
        private void Resetuser_center() { user_centerSpecified = false; }

        /// <summary>
        /// Assigning "" is not the same as leaving the field unset: "" is stored,
        /// user_nameSpecified becomes true, and an empty field 3 is written.
        /// </summary>
        private string _user_name;
        [ProtoMember(3, IsRequired = false, Name = @"user_name", DataFormat = DataFormat.Default)]
        public string user_name
        {
            get { return _user_name ?? ""; }
            set { _user_name = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool user_nameSpecified
        {
            get { return _user_name != null; }
            set
            {
                if (value == (_user_name == null))
                    _user_name = value ? this.user_name : (string)null;
            }
        }
        private bool ShouldSerializeuser_name() { return user_nameSpecified; }
        private void Resetuser_name() { user_nameSpecified = false; }

        private string _portal_name;
        [ProtoMember(4, IsRequired = false, Name = @"portal_name", DataFormat = DataFormat.Default)]
        public string portal_name
        {
            get { return _portal_name ?? ""; }
            set { _portal_name = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool portal_nameSpecified
        {
            get { return _portal_name != null; }
            set
            {
                if (value == (_portal_name == null))
                    _portal_name = value ? this.portal_name : (string)null;
            }
        }
        private bool ShouldSerializeportal_name() { return portal_nameSpecified; }
        private void Resetportal_name() { portal_nameSpecified = false; }

        private string _status;
        [ProtoMember(5, IsRequired = false, Name = @"status", DataFormat = DataFormat.Default)]
        public string status
        {
            get { return _status ?? ""; }
            set { _status = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool statusSpecified
        {
            get { return _status != null; }
            set
            {
                if (value == (_status == null))
                    _status = value ? this.status : (string)null;
            }
        }
        private bool ShouldSerializestatus() { return statusSpecified; }
        private void Resetstatus() { statusSpecified = false; }

        private string _session;
        [ProtoMember(6, IsRequired = false, Name = @"session", DataFormat = DataFormat.Default)]
        public string session
        {
            get { return _session ?? ""; }
            set { _session = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool sessionSpecified
        {
            get { return _session != null; }
            set
            {
                if (value == (_session == null))
                    _session = value ? this.session : (string)null;
            }
        }
        private bool ShouldSerializesession() { return sessionSpecified; }
        private void Resetsession() { sessionSpecified = false; }

        /// <summary>
        /// Reset methods such as Resetsession_secret only set the Specified flag to false, which
        /// nulls the field; the getter then returns "" again.
        /// </summary>
        private string _session_secret;
        [ProtoMember(7, IsRequired = false, Name = @"session_secret", DataFormat = DataFormat.Default)]
        public string session_secret
        {
            get { return _session_secret ?? ""; }
            set { _session_secret = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool session_secretSpecified
        {
            get { return _session_secret != null; }
            set
            {
                if (value == (_session_secret == null))
                    _session_secret = value ? this.session_secret : (string)null;
            }
        }
        private bool ShouldSerializesession_secret() { return session_secretSpecified; }
        private void Resetsession_secret() { session_secretSpecified = false; }

        /// <summary>
        /// The expiry is held as a string, not a date. No parsing or format check happens here, so
        /// any text, including "", is stored and sent unchanged.
        /// </summary>
        private string _expire_at;
        [ProtoMember(8, IsRequired = false, Name = @"expire_at", DataFormat = DataFormat.Default)]
        public string expire_at
        {
            get { return _expire_at ?? ""; }
            set { _expire_at = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool expire_atSpecified
        {
            get { return _expire_at != null; }
            set
            {
                if (value == (_expire_at == null))
                    _expire_at = value ? this.expire_at : (string)null;
            }
        }
        private bool ShouldSerializeexpire_at() { return expire_atSpecified; }
        private void Resetexpire_at() { expire_atSpecified = false; }

        /// <summary>
        /// Holds fields from the wire that match no member above, so a message that is read and
        /// written again keeps them. It stays null until protobuf-net requests it with
        /// createIfMissing set to true.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
