/*
 * Defines a protobuf request message. It holds a transaction number and two strings, session and
 * expiry, all required, plus an optional client version string. The required strings have no
 * getter fallback, so they read as null until assigned. The client version follows the
 * null-means-absent pattern: its getter returns "", and the Specified property, ShouldSerialize
 * and Reset methods decide whether field 4 is written. Undeclared fields are kept in the extension
 * object.
 */
using System;
using System.ComponentModel;

using ProtoBuf;    //  Protobufライブラリを導入


namespace arca
{
    [global::System.Serializable, ProtoContract(Name = @"ARCACLIENT_LOGIN_CHECK_REQ_PACKET")]
    public class ARCACLIENT_LOGIN_CHECK_REQ_PACKET : IExtensible
    {
        private uint _transaction_id;
        [ProtoMember(1, IsRequired = true, Name = @"transaction_id", DataFormat = DataFormat.TwosComplement)]
        public uint transaction_id
        {
            get { return _transaction_id; }
            set { _transaction_id = value; }
        }

        private string _session;
        [ProtoMember(2, IsRequired = true, Name = @"session", DataFormat = DataFormat.Default)]
        public string session
        {
            get { return _session; }
            set { _session = value; }
        }

        /// <summary>
        /// The expiry is held as a plain string, and no parsing or format check happens here. It
        /// travels exactly as the caller sets it.
        /// </summary>
        private string _expire_at;
        [ProtoMember(3, IsRequired = true, Name = @"expire_at", DataFormat = DataFormat.Default)]
        public string expire_at
        {
            get { return _expire_at; }
            set { _expire_at = value; }
        }

        private string _client_version;
        [ProtoMember(4, IsRequired = false, Name = @"client_version", DataFormat = DataFormat.Default)]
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
                // Setting true on a missing client version stores "", so an empty field 4 is
                // written. Setting false drops the value, and field 4 is then skipped.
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
