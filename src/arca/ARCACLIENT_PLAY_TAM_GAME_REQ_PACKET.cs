/*
 * Requests a TAM game play for one character. It sends a transaction number, a 64-bit character id
 * and a ball count under tags 1 to 3, all required and written as plain varints.
 */
using ProtoBuf;

namespace arca
{
    [global::System.Serializable, ProtoContract(Name = @"ARCACLIENT_PLAY_TAM_GAME_REQ_PACKET")]
    public class ARCACLIENT_PLAY_TAM_GAME_REQ_PACKET : IExtensible
    {
        private uint _transaction_id;
        [ProtoMember(1, IsRequired = true, Name = @"transaction_id", DataFormat = DataFormat.TwosComplement)]
        public uint transaction_id
        {
            get { return _transaction_id; }
            set { _transaction_id = value; }
        }

        /// <summary>
        /// A ulong varint takes up to ten bytes on the wire, while ids below 128 fit in one.
        /// </summary>
        private ulong _arca_character_id;
        [ProtoMember(2, IsRequired = true, Name = @"arca_character_id", DataFormat = DataFormat.TwosComplement)]
        public ulong arca_character_id
        {
            get { return _arca_character_id; }
            set { _arca_character_id = value; }
        }

        /// <summary>
        /// Required, so a count of 0 is still written.
        /// </summary>
        private uint _ball_count;
        [ProtoMember(3, IsRequired = true, Name = @"ball_count", DataFormat = DataFormat.TwosComplement)]
        public uint ball_count
        {
            get { return _ball_count; }
            set { _ball_count = value; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
