/*
 * Requests the raffle ticket list and a ticket reward from the server, and hands each
 * acknowledgement back through a delegate the caller supplies. Each DoRequest method stores its
 * delegate, builds a request packet with a fresh client transaction ID and sends it through
 * PANetwork. When the matching ack reaches ProcessPackets, the Recv method hides the global
 * network indicator, caches the packet and invokes the stored delegate. The ticket list is sorted
 * by ID before the callback sees it.
 */
using UnityEngine;
using arca;

public class PANetwork_2_RaffleTicket : PANetworkSub
{
    public delegate void OnRaffleTicketBookDelegate(arca.ARCACLIENT_RAFFLE_TICKET_BOOK_ACK_PACKET ackPacket);
	public delegate void OnRaffleTicketRewardDelegate(arca.ARCACLIENT_RAFFLE_TICKET_REWARD_ACK_PACKET ackPacket);
	
	// Send packet
	ARCACLIENT_RAFFLE_TICKET_BOOK_REQ_PACKET m_SendPacket_ARCACLIENT_RAFFLE_TICKET_BOOK_REQ_PACKET;
	
	// Recv packet
    ARCACLIENT_RAFFLE_TICKET_BOOK_ACK_PACKET m_RecvPacket_ARCACLIENT_RAFFLE_TICKET_BOOK_ACK_PACKET;
	
	// Send packet
	ARCACLIENT_RAFFLE_TICKET_REWARD_REQ_PACKET m_SendPacket_ARCACLIENT_RAFFLE_TICKET_REWARD_REQ_PACKET;
	
	// Recv packet
    ARCACLIENT_RAFFLE_TICKET_REWARD_ACK_PACKET m_RecvPacket_ARCACLIENT_RAFFLE_TICKET_REWARD_ACK_PACKET;

	// local data
	OnRaffleTicketBookDelegate		m_OnRaffleTicketBookDelegate;
	/// <summary>
	/// Only one callback per request kind is held, so a second request sent before the first ack
	/// replaces the earlier delegate, and both acks then go to the newer one.
	/// </summary>
	OnRaffleTicketRewardDelegate	m_OnRaffleTicketRewardDelegate;
	
	public PANetwork_2_RaffleTicket()
	{
		m_OnRaffleTicketBookDelegate = null;
		m_OnRaffleTicketRewardDelegate = null;
	}
	
	// abstract
	public override void ProcessPackets(LMPacket packet)
	{
		// Commands other than the two raffle acks fall through the switch and are ignored here.
		switch ((PAProtocols)packet.Command)
		{
            case PAProtocols.ARCACLIENT_RAFFLE_TICKET_BOOK_ACK:
                RecvRaffleTicketBookAck(packet);
                break;
            case PAProtocols.ARCACLIENT_RAFFLE_TICKET_REWARD_ACK:
                RecvRaffleTicketRewardAck(packet);
                break;
		}
	}
	/// <summary>
	/// Nothing is reset on disconnect, so stored delegates and cached packets stay set.
	/// </summary>
	public override void Disconnected()
	{
	}
	public void DoRequestRaffleTicketBook(OnRaffleTicketBookDelegate onRaffleTicketBookDelegate)
	{
		m_OnRaffleTicketBookDelegate = onRaffleTicketBookDelegate;
		
		m_SendPacket_ARCACLIENT_RAFFLE_TICKET_BOOK_REQ_PACKET = new ARCACLIENT_RAFFLE_TICKET_BOOK_REQ_PACKET();
		m_SendPacket_ARCACLIENT_RAFFLE_TICKET_BOOK_REQ_PACKET.transaction_id = PANetwork.Instance.MakeClientTransactionID();
		
		PANetwork.Instance.SendPacket(LMPacket.Factory((ushort)PAProtocols.ARCACLIENT_RAFFLE_TICKET_BOOK_REQ, m_SendPacket_ARCACLIENT_RAFFLE_TICKET_BOOK_REQ_PACKET));
	}
	void RecvRaffleTicketBookAck(LMPacket packet)
	{
		PAGlobalUI.Instance.HideNetworkIndicator();
		
		m_RecvPacket_ARCACLIENT_RAFFLE_TICKET_BOOK_ACK_PACKET = packet.Data as ARCACLIENT_RAFFLE_TICKET_BOOK_ACK_PACKET;
		
		// sort
		m_RecvPacket_ARCACLIENT_RAFFLE_TICKET_BOOK_ACK_PACKET.raffle_tickets.Sort((RaffleTicket x, RaffleTicket y) => { return x.raffle_ticket_id.CompareTo(y.raffle_ticket_id); });
		
		if (m_OnRaffleTicketBookDelegate != null)
		{
            m_OnRaffleTicketBookDelegate(m_RecvPacket_ARCACLIENT_RAFFLE_TICKET_BOOK_ACK_PACKET);
        }
	}
	/// <summary>
	/// Sends one reward request for the given ticket ID, and the ack is delivered to
	/// onRaffleTicketRewardDelegate.
	/// </summary>
	public void DoRequestRaffleRewarBook(ulong ulRaffleTicketID, OnRaffleTicketRewardDelegate onRaffleTicketRewardDelegate)
	{
		m_OnRaffleTicketRewardDelegate = onRaffleTicketRewardDelegate;
		
		m_SendPacket_ARCACLIENT_RAFFLE_TICKET_REWARD_REQ_PACKET = new ARCACLIENT_RAFFLE_TICKET_REWARD_REQ_PACKET();
		m_SendPacket_ARCACLIENT_RAFFLE_TICKET_REWARD_REQ_PACKET.transaction_id = PANetwork.Instance.MakeClientTransactionID();
		m_SendPacket_ARCACLIENT_RAFFLE_TICKET_REWARD_REQ_PACKET.raffle_ticket_id = ulRaffleTicketID;
		
		PANetwork.Instance.SendPacket(LMPacket.Factory((ushort)PAProtocols.ARCACLIENT_RAFFLE_TICKET_REWARD_REQ, m_SendPacket_ARCACLIENT_RAFFLE_TICKET_REWARD_REQ_PACKET));
	}
	void RecvRaffleTicketRewardAck(LMPacket packet)
	{
		PAGlobalUI.Instance.HideNetworkIndicator();
		m_RecvPacket_ARCACLIENT_RAFFLE_TICKET_REWARD_ACK_PACKET = packet.Data as ARCACLIENT_RAFFLE_TICKET_REWARD_ACK_PACKET;
		
		if (m_OnRaffleTicketRewardDelegate != null)
		{
            m_OnRaffleTicketRewardDelegate(m_RecvPacket_ARCACLIENT_RAFFLE_TICKET_REWARD_ACK_PACKET);
        }
	}
}
