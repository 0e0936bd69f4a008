/*
 * Describes one raffle ticket as a protobuf message. It holds an id, a round number, a status
 * code, a grade and a prize amount, and all fields are required. The nested enum gives the status
 * codes.
 */
using ProtoBuf;

namespace arca
{
    [global::System.Serializable, ProtoContract(Name = @"RaffleTicket")]
    public class RaffleTicket : IExtensible
    {
        private ulong _raffle_ticket_id;
        [ProtoMember(1, IsRequired = true, Name = @"raffle_ticket_id", DataFormat = DataFormat.TwosComplement)]
        public ulong raffle_ticket_id
        {
            get { return _raffle_ticket_id; }
            set { _raffle_ticket_id = value; }
        }

        private uint _round;
        [ProtoMember(2, IsRequired = true, Name = @"round", DataFormat = DataFormat.TwosComplement)]
        public uint round
        {
            get { return _round; }
            set { _round = value; }
        }

        private RaffleTicket.eRaffleTicketStatus _status;
        /// <summary>
        /// A new ticket has status ISSUED, because that code is 0.
        /// </summary>
        [ProtoMember(3, IsRequired = true, Name = @"status", DataFormat = DataFormat.TwosComplement)]
        public RaffleTicket.eRaffleTicketStatus status
        {
            get { return _status; }
            set { _status = value; }
        }

        private uint _grade;
        /// <summary>
        /// grade and prize_tam_point are stored independently; nothing here derives one from the
        /// other or ties them to status.
        /// </summary>
        [ProtoMember(4, IsRequired = true, Name = @"grade", DataFormat = DataFormat.TwosComplement)]
        public uint grade
        {
            get { return _grade; }
            set { _grade = value; }
        }

        private ulong _prize_tam_point;
        [ProtoMember(5, IsRequired = true, Name = @"prize_tam_point", DataFormat = DataFormat.TwosComplement)]
        public ulong prize_tam_point
        {
            get { return _prize_tam_point; }
            set { _prize_tam_point = value; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

        /// <summary>
        /// There are three codes, 0 to 2, with no aliases.
        /// </summary>
        [ProtoContract(Name = @"eRaffleTicketStatus")]
        public enum eRaffleTicketStatus
        {
            [ProtoEnum(Name = @"ISSUED", Value = 0)]
            ISSUED = 0,
            [ProtoEnum(Name = @"DRAW_COMPLETE", Value = 1)]
            DRAW_COMPLETE = 1,
            [ProtoEnum(Name = @"RECEIVED", Value = 2)]
            RECEIVED = 2
        }
    }
}
