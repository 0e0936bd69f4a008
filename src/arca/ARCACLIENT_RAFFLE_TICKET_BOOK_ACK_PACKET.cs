/*
 * Returns the raffle tickets together with an optional reward table. Tickets arrive under tag 1
 * and the table under tag 2. RaffleTicketCfg nests inside and holds RewardEntry items, each with a
 * grade, a prize and an amount. Each nested type keeps its own extension store, so unknown fields
 * at any level survive a read and rewrite.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace arca
{
    [global::System.Serializable, ProtoContract(Name = @"ARCACLIENT_RAFFLE_TICKET_BOOK_ACK_PACKET")]
    public class ARCACLIENT_RAFFLE_TICKET_BOOK_ACK_PACKET : IExtensible
    {
        /// <summary>
        /// Never null. Deserializing into an existing instance appends, so merging a message with
        /// one ticket onto a list of two gives three.
        /// </summary>
        private readonly List<RaffleTicket> _raffle_tickets = new List<RaffleTicket>();
        [ProtoMember(1, Name = @"raffle_tickets", DataFormat = DataFormat.Default)]
        public List<RaffleTicket> raffle_tickets
        {
            get { return _raffle_tickets; }
        }

        /// <summary>
        /// A null value writes nothing under tag 2, and a message without tag 2 leaves this null,
        /// so check it before reading reward_list.
        /// </summary>
        private ARCACLIENT_RAFFLE_TICKET_BOOK_ACK_PACKET.RaffleTicketCfg _raffle_ticket_config;
        [global::System.ComponentModel.DefaultValue(null), ProtoMember(2, IsRequired = false, Name = @"raffle_ticket_config", DataFormat = DataFormat.Default)]
        public ARCACLIENT_RAFFLE_TICKET_BOOK_ACK_PACKET.RaffleTicketCfg raffle_ticket_config
        {
            get { return _raffle_ticket_config; }
            set { _raffle_ticket_config = value; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

        /// <summary>
        /// A message in its own right, written length-prefixed inside the outer packet.
        /// </summary>
        [global::System.Serializable, ProtoContract(Name = @"RaffleTicketCfg")]
        public class RaffleTicketCfg : IExtensible
        {
            /// <summary>
            /// Entries keep their wire order; nothing here sorts them by grade or removes duplicate
            /// grades.
            /// </summary>
            private readonly List<ARCACLIENT_RAFFLE_TICKET_BOOK_ACK_PACKET.RaffleTicketCfg.RewardEntry> _reward_list = new List<ARCACLIENT_RAFFLE_TICKET_BOOK_ACK_PACKET.RaffleTicketCfg.RewardEntry>();
            [ProtoMember(1, Name = @"reward_list", DataFormat = DataFormat.Default)]
            public List<ARCACLIENT_RAFFLE_TICKET_BOOK_ACK_PACKET.RaffleTicketCfg.RewardEntry> reward_list
            {
                get { return _reward_list; }
            }

            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

            [global::System.Serializable, ProtoContract(Name = @"RewardEntry")]
            public class RewardEntry : IExtensible
            {
                /// <summary>
                /// grade, prize and amount are all required, so each entry always carries all
                /// three, zeros included; prize and amount are 64-bit.
                /// </summary>
                private uint _grade;
                [ProtoMember(1, IsRequired = true, Name = @"grade", DataFormat = DataFormat.TwosComplement)]
                public uint grade
                {
                    get { return _grade; }
                    set { _grade = value; }
                }

                private ulong _prize;
                [ProtoMember(2, IsRequired = true, Name = @"prize", DataFormat = DataFormat.TwosComplement)]
                public ulong prize
                {
                    get { return _prize; }
                    set { _prize = value; }
                }

                private ulong _amount;
                [ProtoMember(3, IsRequired = true, Name = @"amount", DataFormat = DataFormat.TwosComplement)]
                public ulong amount
                {
                    get { return _amount; }
                    set { _amount = value; }
                }

                private IExtension extensionObject;
                IExtension IExtensible.GetExtensionObject(bool createIfMissing)
                { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
            }
        }
    }
}
