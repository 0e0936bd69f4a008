/*
 * Protobuf-net contract for a reply that lists HuntingInfo entries alongside a required server
 * time.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace arca
{
    [global::System.Serializable, ProtoContract(Name = @"ARCACLIENT_HUNTING_INFO_ACK_PACKET")]
    public class ARCACLIENT_HUNTING_INFO_ACK_PACKET : IExtensible
    {
        /// <summary>
        /// Created with the object and exposed without a setter, so it is never null. The
        /// serializer adds each received entry to this list, and an empty list writes nothing for
        /// field 1.
        /// </summary>
        private readonly List<HuntingInfo> _hunting_info_list = new List<HuntingInfo>();
        [ProtoMember(1, Name = @"hunting_info_list", DataFormat = DataFormat.Default)]
        public List<HuntingInfo> hunting_info_list
        {
            get { return _hunting_info_list; }
        }

        private long _server_time;
        [ProtoMember(2, IsRequired = true, Name = @"server_time", DataFormat = DataFormat.TwosComplement)]
        public long server_time
        {
            get { return _server_time; }
            set { _server_time = value; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
