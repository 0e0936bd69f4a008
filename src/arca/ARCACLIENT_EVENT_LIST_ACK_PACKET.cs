using System.Collections.Generic;
using ProtoBuf;

namespace arca
{
    /// <summary>
    /// Response body that carries a repeated list of Event messages, with undeclared wire fields
    /// kept in the extension object.
    /// </summary>
    [global::System.Serializable, ProtoContract(Name = @"ARCACLIENT_EVENT_LIST_ACK_PACKET")]
    public class ARCACLIENT_EVENT_LIST_ACK_PACKET : IExtensible
    {
        /// <summary>
        /// Readonly and never null. Reading appends entries, and an empty list serializes to
        /// nothing.
        /// </summary>
        private readonly List<Event> _events = new List<Event>();
        [ProtoMember(1, Name = @"events", DataFormat = DataFormat.Default)]
        public List<Event> events
        {
            get { return _events; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
