/*
 * Fetches the account's skill list and asks the server to learn a skill, returning each ack
 * through a delegate stored at request time. The DoRequest methods record the callback, fill a new
 * request packet with a fresh transaction ID and send it through PANetwork; the learn request also
 * carries the skill ID and currency type. ProcessPackets routes the two ack commands to Recv
 * methods that hide the network indicator, cache the packet and call the stored delegate.
 */
using UnityEngine;
using arca;

public class PANetwork_2_Skill : PANetworkSub
{
    public delegate void OnAccountSkillListDelegate(arca.ARCACLIENT_ACCOUNT_SKILL_LIST_ACK_PACKET ackPacket);
	public delegate void OnLearnSkillDelegate(arca.ARCACLIENT_LEARN_SKILL_ACK_PACKET ackPacket);
	
	// Send packet
	ARCACLIENT_ACCOUNT_SKILL_LIST_REQ_PACKET m_SendPacket_ARCACLIENT_ACCOUNT_SKILL_LIST_REQ_PACKET;
	
	// Recv packet
    ARCACLIENT_ACCOUNT_SKILL_LIST_ACK_PACKET m_RecvPacket_ARCACLIENT_ACCOUNT_SKILL_LIST_ACK_PACKET;
	
	// Send packet
	ARCACLIENT_LEARN_SKILL_REQ_PACKET m_SendPacket_ARCACLIENT_LEARN_SKILL_REQ_PACKET;
	
	// Recv packet
    ARCACLIENT_LEARN_SKILL_ACK_PACKET m_RecvPacket_ARCACLIENT_LEARN_SKILL_ACK_PACKET;

	// local data
	OnAccountSkillListDelegate		m_OnAccountSkillListDelegate;
	/// <summary>
	/// There is one slot per request kind, so a new request overwrites the pending delegate and
	/// only the latest caller is notified.
	/// </summary>
	OnLearnSkillDelegate			m_OnLearnSkillDelegate;
	
	public PANetwork_2_Skill()
	{
		m_OnAccountSkillListDelegate = null;
		m_OnLearnSkillDelegate = null;
	}
	
	// abstract
	public override void ProcessPackets(LMPacket packet)
	{
		// Any command besides the skill list ack and the learn skill ack is ignored.
		switch ((PAProtocols)packet.Command)
		{
            case PAProtocols.ARCACLIENT_ACCOUNT_SKILL_LIST_ACK:
                RecvAccountSkillListAck(packet);
                break;
            case PAProtocols.ARCACLIENT_LEARN_SKILL_ACK:
                RecvLearnSkillAck(packet);
                break;
		}
	}
	public override void Disconnected()
	{
	}
	public void DoRequestAccountSkillList(OnAccountSkillListDelegate onAccountSkillListDelegate)
	{
		m_OnAccountSkillListDelegate = onAccountSkillListDelegate;
		
		m_SendPacket_ARCACLIENT_ACCOUNT_SKILL_LIST_REQ_PACKET = new ARCACLIENT_ACCOUNT_SKILL_LIST_REQ_PACKET();
		m_SendPacket_ARCACLIENT_ACCOUNT_SKILL_LIST_REQ_PACKET.transaction_id = PANetwork.Instance.MakeClientTransactionID();
		
		PANetwork.Instance.SendPacket(LMPacket.Factory((ushort)PAProtocols.ARCACLIENT_ACCOUNT_SKILL_LIST_REQ, m_SendPacket_ARCACLIENT_ACCOUNT_SKILL_LIST_REQ_PACKET));
	}
	void RecvAccountSkillListAck(LMPacket packet)
	{
		PAGlobalUI.Instance.HideNetworkIndicator();
		
		// The as cast yields null if Data is not this packet type, and that null is what the
		// delegate then receives.
		m_RecvPacket_ARCACLIENT_ACCOUNT_SKILL_LIST_ACK_PACKET = packet.Data as ARCACLIENT_ACCOUNT_SKILL_LIST_ACK_PACKET;
		
		if (m_OnAccountSkillListDelegate != null)
		{
            m_OnAccountSkillListDelegate(m_RecvPacket_ARCACLIENT_ACCOUNT_SKILL_LIST_ACK_PACKET);
        }
	}
	/// <summary>
	/// The skill ID and currency type go into the request exactly as the caller passes them.
	/// </summary>
	public void DoRequestLearnSkill(uint uiSkillID, ARCACLIENT_LEARN_SKILL_REQ_PACKET.eCurrencyType currencyType, OnLearnSkillDelegate onLearnSkillDelegate)
	{
		m_OnLearnSkillDelegate = onLearnSkillDelegate;
		
		m_SendPacket_ARCACLIENT_LEARN_SKILL_REQ_PACKET = new ARCACLIENT_LEARN_SKILL_REQ_PACKET();
		m_SendPacket_ARCACLIENT_LEARN_SKILL_REQ_PACKET.transaction_id = PANetwork.Instance.MakeClientTransactionID();
		m_SendPacket_ARCACLIENT_LEARN_SKILL_REQ_PACKET.skill_id = uiSkillID;
		m_SendPacket_ARCACLIENT_LEARN_SKILL_REQ_PACKET.currency_type = currencyType;
		
		PANetwork.Instance.SendPacket(LMPacket.Factory((ushort)PAProtocols.ARCACLIENT_LEARN_SKILL_REQ, m_SendPacket_ARCACLIENT_LEARN_SKILL_REQ_PACKET));
	}
	void RecvLearnSkillAck(LMPacket packet)
	{
		PAGlobalUI.Instance.HideNetworkIndicator();
		
		m_RecvPacket_ARCACLIENT_LEARN_SKILL_ACK_PACKET = packet.Data as ARCACLIENT_LEARN_SKILL_ACK_PACKET;
		
		// The delegate is optional; when none is stored, the ack is only cached.
		if (m_OnLearnSkillDelegate != null)
		{
            m_OnLearnSkillDelegate(m_RecvPacket_ARCACLIENT_LEARN_SKILL_ACK_PACKET);
        }
	}
}
