/*
 * Asks to unregister a device. After the uint transaction id come four required strings in fields
 * 2 to 5: the user, the session, the provider and the device token. Unlike the optional strings in
 * the matching ACK packet, these getters return the stored value as is, so an unset field reads as
 * null rather than "".
 */
using ProtoBuf;

namespace arca
{
    [global::System.Serializable, ProtoContract(Name = @"ARCACLIENT_UNREGISTER_DEVICE_REQ_PACKET")]
    public class ARCACLIENT_UNREGISTER_DEVICE_REQ_PACKET : IExtensible
    {
        private uint _transaction_id;
        [ProtoMember(1, IsRequired = true, Name = @"transaction_id", DataFormat = DataFormat.TwosComplement)]
        public uint transaction_id
        {
            get { return _transaction_id; }
            set { _transaction_id = value; }
        }

        /// <summary>
        /// Nothing here checks the four strings for null or empty text before they are serialized.
        /// </summary>
        private string _user_id;
        [ProtoMember(2, IsRequired = true, Name = @"user_id", DataFormat = DataFormat.Default)]
        public string user_id
        {
            get { return _user_id; }
            set { _user_id = value; }
        }

        private string _session;
        [ProtoMember(3, IsRequired = true, Name = @"session", DataFormat = DataFormat.Default)]
        public string session
        {
            get { return _session; }
            set { _session = value; }
        }

        private string _provider;
        [ProtoMember(4, IsRequired = true, Name = @"provider", DataFormat = DataFormat.Default)]
        public string provider
        {
            get { return _provider; }
            set { _provider = value; }
        }

        private string _device_token;
        [ProtoMember(5, IsRequired = true, Name = @"device_token", DataFormat = DataFormat.Default)]
        public string device_token
        {
            get { return _device_token; }
            set { _device_token = value; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
