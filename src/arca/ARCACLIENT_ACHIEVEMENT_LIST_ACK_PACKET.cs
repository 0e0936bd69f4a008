using System.Collections.Generic;
using ProtoBuf;

namespace arca
{
    /// <summary>
    /// Response body that carries a repeated list of Achievement messages, plus the extension store
    /// that protobuf-net uses for undeclared fields.
    /// </summary>
    [global::System.Serializable, ProtoContract(Name = @"ARCACLIENT_ACHIEVEMENT_LIST_ACK_PACKET")]
    public class ARCACLIENT_ACHIEVEMENT_LIST_ACK_PACKET : IExtensible
    {
        /// <summary>
        /// Never null, and filled by appending during deserialization. When the list is empty the
        /// field is left out of the output.
        /// </summary>
        private readonly List<Achievement> _achievements = new List<Achievement>();
        [ProtoMember(1, Name = @"achievements", DataFormat = DataFormat.Default)]
        public List<Achievement> achievements
        {
            get { return _achievements; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
