/*
 * Carries a batch of Notice entries under tag 1 and a required packet_end flag under tag 2.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace arca
{
    [global::System.Serializable, ProtoContract(Name = @"ARCACLIENT_NOTICE_ACK_PACKET")]
    public class ARCACLIENT_NOTICE_ACK_PACKET : IExtensible
    {
        /// <summary>
        /// Readonly and created up front, so the list is never null; protobuf-net adds each
        /// incoming entry in wire order, and an empty list writes nothing.
        /// </summary>
        private readonly List<Notice> _notice_list = new List<Notice>();
        [ProtoMember(1, Name = @"notice_list", DataFormat = DataFormat.Default)]
        public List<Notice> notice_list
        {
            get { return _notice_list; }
        }

        /// <summary>
        /// Required, so false is still written on the wire.
        /// </summary>
        private bool _packet_end;
        [ProtoMember(2, IsRequired = true, Name = @"packet_end", DataFormat = DataFormat.Default)]
        public bool packet_end
        {
            get { return _packet_end; }
            set { _packet_end = value; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
