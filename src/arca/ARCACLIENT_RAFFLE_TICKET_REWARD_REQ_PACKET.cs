/*
 * Claims the reward for one raffle ticket, naming it by a 64-bit id under tag 2 beside the
 * required transaction number under tag 1.
 */
using ProtoBuf;

namespace arca
{
    [global::System.Serializable, ProtoContract(Name = @"ARCACLIENT_RAFFLE_TICKET_REWARD_REQ_PACKET")]
    public class ARCACLIENT_RAFFLE_TICKET_REWARD_REQ_PACKET : IExtensible
    {
        private uint _transaction_id;
        [ProtoMember(1, IsRequired = true, Name = @"transaction_id", DataFormat = DataFormat.TwosComplement)]
        public uint transaction_id
        {
            get { return _transaction_id; }
            set { _transaction_id = value; }
        }

        /// <summary>
        /// Required and written as a plain varint, so an id of 0 is still sent, and large ids take
        /// up to ten bytes.
        /// </summary>
        private ulong _raffle_ticket_id;
        [ProtoMember(2, IsRequired = true, Name = @"raffle_ticket_id", DataFormat = DataFormat.TwosComplement)]
        public ulong raffle_ticket_id
        {
            get { return _raffle_ticket_id; }
            set { _raffle_ticket_id = value; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
