// Stand-in game server: lucky papers (raffle tickets). Tickets join the round open when they were
// issued; a round before raffle_round has been drawn, each ticket's grade being its draw result
// (0: no prize). Claiming a drawn ticket pays its grade's prize in Tam, times the multiplier of a
// raffle event running at that moment.
using System.Collections.Generic;
using System.IO;
using arca;

namespace StandInServer
{
	public partial class GameAccount
	{
		public List<RaffleTicket> RaffleTickets { get; set; } = new List<RaffleTicket>();
	}

	public partial class GameServerState
	{
		// The round now open for new tickets.
		public uint RaffleRound { get; set; }
		public ARCACLIENT_RAFFLE_TICKET_BOOK_ACK_PACKET.RaffleTicketCfg RaffleTicketConfig { get; set; }

		// The multiplier of the raffle event running now, else 1.
		public ulong RaffleMultiple()
		{
			long lNow = UnixNow();
			foreach (GameEvent e in Events)
				if (e.RaffleTicket != null && StartTime + e.StartsIn <= lNow && lNow < StartTime + e.StartsIn + e.Lasts)
					return e.RaffleTicket.multiple_value;
			return 1;
		}
	}

	public partial class GameServerConnection
	{
		private ARCACLIENT_RAFFLE_TICKET_BOOK_ACK_PACKET RaffleTicketBook()
		{
			ARCACLIENT_RAFFLE_TICKET_BOOK_ACK_PACKET ack = new ARCACLIENT_RAFFLE_TICKET_BOOK_ACK_PACKET();
			foreach (RaffleTicket ticket in m_Account.RaffleTickets)
			{
				if (ticket.status == RaffleTicket.eRaffleTicketStatus.ISSUED && ticket.round < m_State.RaffleRound)
					ticket.status = RaffleTicket.eRaffleTicketStatus.DRAW_COMPLETE;
				ack.raffle_tickets.Add(ticket);
			}
			ack.raffle_ticket_config = m_State.RaffleTicketConfig;
			return ack;
		}

		private ARCACLIENT_RAFFLE_TICKET_REWARD_ACK_PACKET RaffleTicketReward(Stream body)
		{
			ARCACLIENT_RAFFLE_TICKET_REWARD_REQ_PACKET req = Read<ARCACLIENT_RAFFLE_TICKET_REWARD_REQ_PACKET>(body);
			ARCACLIENT_RAFFLE_TICKET_REWARD_ACK_PACKET ack = new ARCACLIENT_RAFFLE_TICKET_REWARD_ACK_PACKET();
			RaffleTicket ticket = m_Account.RaffleTickets.Find(t => t.raffle_ticket_id == req.raffle_ticket_id);
			if (ticket == null)
				ack.result = ARCACLIENT_RAFFLE_TICKET_REWARD_ACK_PACKET.eResultCode.REASON_INVALID_RAFFLE_TICKET;
			else if (ticket.status == RaffleTicket.eRaffleTicketStatus.RECEIVED)
				ack.result = ARCACLIENT_RAFFLE_TICKET_REWARD_ACK_PACKET.eResultCode.REASON_ALREADY_REWARDED;
			else if (ticket.round >= m_State.RaffleRound)
				ack.result = ARCACLIENT_RAFFLE_TICKET_REWARD_ACK_PACKET.eResultCode.REASON_HAVENO_REWARD;
			else
			{
				ARCACLIENT_RAFFLE_TICKET_BOOK_ACK_PACKET.RaffleTicketCfg.RewardEntry reward
					= m_State.RaffleTicketConfig.reward_list.Find(r => r.grade == ticket.grade);
				ticket.status = RaffleTicket.eRaffleTicketStatus.RECEIVED;
				ticket.prize_tam_point = reward == null ? 0 : reward.prize * m_State.RaffleMultiple();
				m_Account.Tam += ticket.prize_tam_point;
				ack.result = ARCACLIENT_RAFFLE_TICKET_REWARD_ACK_PACKET.eResultCode.RESULT_SUCCESS;
				ack.raffle_ticket = ticket;
			}
			return ack;
		}
	}
}
