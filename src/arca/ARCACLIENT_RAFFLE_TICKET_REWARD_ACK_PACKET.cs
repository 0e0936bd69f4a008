/*
 * Reports the outcome of claiming a raffle ticket reward: a required result code under tag 1 and,
 * optionally, the ticket itself under tag 2.
 */
using ProtoBuf;

namespace arca
{
    [global::System.Serializable, ProtoContract(Name = @"ARCACLIENT_RAFFLE_TICKET_REWARD_ACK_PACKET")]
    public class ARCACLIENT_RAFFLE_TICKET_REWARD_ACK_PACKET : IExtensible
    {
        /// <summary>
        /// Required, so RESULT_SUCCESS (0) is still written.
        /// </summary>
        private ARCACLIENT_RAFFLE_TICKET_REWARD_ACK_PACKET.eResultCode _result;
        [ProtoMember(1, IsRequired = true, Name = @"result", DataFormat = DataFormat.TwosComplement)]
        public ARCACLIENT_RAFFLE_TICKET_REWARD_ACK_PACKET.eResultCode result
        {
            get { return _result; }
            set { _result = value; }
        }

        /// <summary>
        /// Stays null when tag 2 is absent, and a null value writes nothing.
        /// </summary>
        private RaffleTicket _raffle_ticket;
        [global::System.ComponentModel.DefaultValue(null), ProtoMember(2, IsRequired = false, Name = @"raffle_ticket", DataFormat = DataFormat.Default)]
        public RaffleTicket raffle_ticket
        {
            get { return _raffle_ticket; }
            set { _raffle_ticket = value; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

        /// <summary>
        /// Only the number goes on the wire. RESULT_SUCCESS is 0 and the four reasons are 1 to 4,
        /// so renumbering a member changes what both sides read.
        /// </summary>
        [ProtoContract(Name = @"eResultCode")]
        public enum eResultCode
        {
            [ProtoEnum(Name = @"RESULT_SUCCESS", Value = 0)]
            RESULT_SUCCESS = 0,
            [ProtoEnum(Name = @"REASON_REQ_FAIL", Value = 1)]
            REASON_REQ_FAIL = 1,
            [ProtoEnum(Name = @"REASON_INVALID_RAFFLE_TICKET", Value = 2)]
            REASON_INVALID_RAFFLE_TICKET = 2,
            [ProtoEnum(Name = @"REASON_ALREADY_REWARDED", Value = 3)]
            REASON_ALREADY_REWARDED = 3,
            [ProtoEnum(Name = @"REASON_HAVENO_REWARD", Value = 4)]
            REASON_HAVENO_REWARD = 4
        }
    }
}
