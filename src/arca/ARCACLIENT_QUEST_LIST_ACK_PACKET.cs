/*
 * Returns the quest list as repeated Quest messages under tag 1. A reply with no quests writes no
 * bytes for the list, and the reader gets an empty list, never null.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace arca
{
    [global::System.Serializable, ProtoContract(Name = @"ARCACLIENT_QUEST_LIST_ACK_PACKET")]
    public class ARCACLIENT_QUEST_LIST_ACK_PACKET : IExtensible
    {
        private readonly List<Quest> _quests = new List<Quest>();
        [ProtoMember(1, Name = @"quests", DataFormat = DataFormat.Default)]
        public List<Quest> quests
        {
            get { return _quests; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
