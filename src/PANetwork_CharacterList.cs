/*
 * Requests the account's character list and hands the result to a delegate stored with the
 * request. DoRequestCharacterList sends a packet with a fresh transaction ID. When the ack arrives
 * through ProcessPackets, RecvCharacterListAck hides the network indicator and passes the ack's
 * character list, account grade and crystal count to the delegate as three separate arguments.
 */
using UnityEngine;
using System.Collections.Generic;

public class PANetwork_CharacterList : PANetworkSub
{
    /// <summary>
    /// Receives the ack's fields unpacked rather than the packet itself, with crystals given as
    /// ulCrystal.
    /// </summary>
    public delegate void OnCharacterListDelegate(System.Collections.Generic.List<arca.ArcaCharacter> listCharacter, arca.ArcaAccountGrade accountGrade, ulong ulCrystal);
	
	// Send packet
	arca.ARCACLIENT_CHARACTER_LIST_REQ_PACKET m_SendPacket_ARCACLIENT_CHARACTER_LIST_REQ_PACKET;
	
	// Recv packet
    arca.ARCACLIENT_CHARACTER_LIST_ACK_PACKET m_RecvPacket_ARCACLIENT_CHARACTER_LIST_ACK_PACKET;

	// local data
	OnCharacterListDelegate m_OnCharacterListDelegate;
	
	public PANetwork_CharacterList()
	{
		m_OnCharacterListDelegate = null;
	}
	
	// abstract
	public override void ProcessPackets(LMPacket packet)
	{
		switch ((PAProtocols)packet.Command)
		{
            case PAProtocols.ARCACLIENT_CHARACTER_LIST_ACK:
                RecvCharacterListAck(packet);
                break;
		}
	}
	public override void Disconnected()
	{
	}
	public void DoRequestCharacterList(OnCharacterListDelegate onCharacterListDelegate)
	{
		// A repeated request before the ack replaces this delegate, so only the latest caller is
		// called back.
		m_OnCharacterListDelegate = onCharacterListDelegate;
		
		m_SendPacket_ARCACLIENT_CHARACTER_LIST_REQ_PACKET = new arca.ARCACLIENT_CHARACTER_LIST_REQ_PACKET();
		m_SendPacket_ARCACLIENT_CHARACTER_LIST_REQ_PACKET.transaction_id = PANetwork.Instance.MakeClientTransactionID();
		
		PANetwork.Instance.SendPacket(LMPacket.Factory((ushort)PAProtocols.ARCACLIENT_CHARACTER_LIST_REQ, m_SendPacket_ARCACLIENT_CHARACTER_LIST_REQ_PACKET));
	}
	void RecvCharacterListAck(LMPacket packet)
	{
		PAGlobalUI.Instance.HideNetworkIndicator();
		m_RecvPacket_ARCACLIENT_CHARACTER_LIST_ACK_PACKET = packet.Data as arca.ARCACLIENT_CHARACTER_LIST_ACK_PACKET;
		
		if (m_OnCharacterListDelegate != null)
		{
			m_OnCharacterListDelegate(m_RecvPacket_ARCACLIENT_CHARACTER_LIST_ACK_PACKET.character_list,
										m_RecvPacket_ARCACLIENT_CHARACTER_LIST_ACK_PACKET.account_grade,
										m_RecvPacket_ARCACLIENT_CHARACTER_LIST_ACK_PACKET.crystals);
        }
	}
}
