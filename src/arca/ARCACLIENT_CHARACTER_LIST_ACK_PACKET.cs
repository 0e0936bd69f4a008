using System.Collections.Generic;
using ProtoBuf;

namespace arca
{
    /// <summary>
    /// Response body that returns the character list, an optional account grade and a required
    /// crystal count. The list is appended to on read, the grade is omitted when null, and crystals
    /// is always written.
    /// </summary>
    [global::System.Serializable, ProtoContract(Name = @"ARCACLIENT_CHARACTER_LIST_ACK_PACKET")]
    public class ARCACLIENT_CHARACTER_LIST_ACK_PACKET : IExtensible
    {
        /// <summary>
        /// Never null and filled by appending. An empty list puts nothing on the wire.
        /// </summary>
        private readonly List<ArcaCharacter> _character_list = new List<ArcaCharacter>();
        [ProtoMember(1, Name = @"character_list", DataFormat = DataFormat.Default)]
        public List<ArcaCharacter> character_list
        {
            get { return _character_list; }
        }

        /// <summary>
        /// Optional message. When it is null, field 2 is skipped, and after a read it stays null if
        /// the field was absent.
        /// </summary>
        private ArcaAccountGrade _account_grade;
        [global::System.ComponentModel.DefaultValue(null), ProtoMember(2, IsRequired = false, Name = @"account_grade", DataFormat = DataFormat.Default)]
        public ArcaAccountGrade account_grade
        {
            get { return _account_grade; }
            set { _account_grade = value; }
        }

        /// <summary>
        /// The required ulong is written even when it is 0. TwosComplement here means a plain
        /// varint, up to ten bytes long.
        /// </summary>
        private ulong _crystals;
        [ProtoMember(3, IsRequired = true, Name = @"crystals", DataFormat = DataFormat.TwosComplement)]
        public ulong crystals
        {
            get { return _crystals; }
            set { _crystals = value; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
