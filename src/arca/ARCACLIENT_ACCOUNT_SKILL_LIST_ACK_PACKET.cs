/*
 * Response body that carries a repeated list of SkillInfo entries, serialized by protobuf-net with
 * unknown fields kept in the extension object.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace arca
{
    [global::System.Serializable, ProtoContract(Name = @"ARCACLIENT_ACCOUNT_SKILL_LIST_ACK_PACKET")]
    public class ARCACLIENT_ACCOUNT_SKILL_LIST_ACK_PACKET : IExtensible
    {
        /// <summary>
        /// The list is readonly and never null. Deserializing appends entries to it, and an empty
        /// list writes nothing to the stream.
        /// </summary>
        private readonly List<SkillInfo> _skill_info = new List<SkillInfo>();
        [ProtoMember(1, Name = @"skill_info", DataFormat = DataFormat.Default)]
        public List<SkillInfo> skill_info
        {
            get { return _skill_info; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
