/*
 * Defines a protobuf request message with a required transaction number as field 1 and a required
 * session string as field 2. Neither getter substitutes a default, so session stays null until it
 * is assigned. Undeclared fields read from the wire are kept in the extension object.
 */
using System;

using ProtoBuf;    //  Protobufライブラリを導入


namespace arca
{
    [global::System.Serializable, ProtoContract(Name = @"ARCACLIENT_AUTHN_TOKEN_REQ_PACKET")]
    public class ARCACLIENT_AUTHN_TOKEN_REQ_PACKET : IExtensible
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

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}
