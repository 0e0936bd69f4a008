/*
 * Defines a protobuf request message with a required transaction number, two required strings for
 * the old session and its secret, and a required expiry string. It also has an optional client
 * version. The required strings have no getter fallback, so each reads as null until assigned. The
 * client version uses the null-means-absent pattern: its getter returns "", and the Specified
 * property and ShouldSerialize and Reset methods control whether field 5 is written. Undeclared
 * fields are kept in the extension object.
 */
using System;
using System.ComponentModel;

using ProtoBuf;    //  Protobufライブラリを導入


namespace arca
{
    [global::System.Serializable, ProtoContract(Name = @"ARCACLIENT_LOGIN_REFRESH_REQ_PACKET")]
    public class ARCACLIENT_LOGIN_REFRESH_REQ_PACKET : IExtensible
    {
        private uint _transaction_id;
        [ProtoMember(1, IsRequired = true, Name = @"transaction_id", DataFormat = DataFormat.TwosComplement)]
        public uint transaction_id
        {
            get { return _transaction_id; }
            set { _transaction_id = value; }
        }

        private string _old_session;
        [ProtoMember(2, IsRequired = true, Name = @"old_session", DataFormat = DataFormat.Default)]
        public string old_session
        {
            get { return _old_session; }
            set { _old_session = value; }
        }

        /// <summary>
        /// The secret is carried as a plain string in field 3. No encoding or transformation is
        /// applied here.
        /// </summary>
        private string _old_session_secret;
        [ProtoMember(3, IsRequired = true, Name = @"old_session_secret", DataFormat = DataFormat.Default)]
        public string old_session_secret
        {
            get { return _old_session_secret; }
            set { _old_session_secret = value; }
        }

        /// <summary>
        /// The expiry is held as a raw string, with no parsing or format check, and is sent as
        /// given.
        /// </summary>
        private string _expire_at;
        [ProtoMember(4, IsRequired = true, Name = @"expire_at", DataFormat = DataFormat.Default)]
        public string expire_at
        {
            get { return _expire_at; }
            set { _expire_at = value; }
        }

        private string _client_version;
        [ProtoMember(5, IsRequired = false, Name = @"client_version", DataFormat = DataFormat.Default)]
        public string client_version
        {
            get { return _client_version ?? ""; }
            set { _client_version = value; }
        }
        
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool client_versionSpecified
        {
            get { return _client_version != null; }
            set
            {
                // Setting true on a missing version stores "", so field 5 is written empty.
                // Setting false drops it back to null so field 5 is skipped.
                if (value == (_client_version == null))
                    _client_version = value ? this.client_version : (string)null;
            }
        }
        private bool ShouldSerializeclient_version() { return client_versionSpecified; }
        private void Resetclient_version() { client_versionSpecified = false; }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}
