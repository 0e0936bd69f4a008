/*
 * Requests the quest list and reports finished quests, using one request and ack pair for each,
 * each with its own stored callback. Each ack hides the network indicator, keeps the received
 * packet and passes it to the callback registered by the latest matching request. A second request
 * made before the reply arrives replaces the earlier callback.
 */
using UnityEngine;
using System;

using System.Data.SqlTypes;
using ProtoBuf;

using System.Runtime;
using System.Runtime.CompilerServices;

public class PANetwork_2_Quest : PANetworkSub
{
	public delegate void OnQuestListDelegate(arca.ARCACLIENT_QUEST_LIST_ACK_PACKET ackPacket);
   	public delegate void OnFinishQuestDelegate(arca.ARCACLIENT_FINISH_QUEST_ACK_PACKET ackPacket);

	protected arca.ARCACLIENT_QUEST_LIST_REQ_PACKET m_SendPacket_ARCACLIENT_QUEST_LIST_REQ_PACKET = null;
	protected arca.ARCACLIENT_QUEST_LIST_ACK_PACKET m_RecvPacket_ARCACLIENT_QUEST_LIST_ACK_PACKET = null;
	
	protected arca.ARCACLIENT_FINISH_QUEST_REQ_PACKET m_SendPacket_ARCACLIENT_FINISH_QUEST_REQ_PACKET = null;
	protected arca.ARCACLIENT_FINISH_QUEST_ACK_PACKET m_RecvPacket_ARCACLIENT_FINISH_QUEST_ACK_PACKET = null;

    protected OnQuestListDelegate m_OnQuestListDelegate = null;
    protected OnFinishQuestDelegate m_OnFinishQuestDelegate = null;
	
	public PANetwork_2_Quest()
	{
        m_OnQuestListDelegate = null;
        m_OnFinishQuestDelegate = null;
	}
	
	override public void ProcessPackets(LMPacket packet)
	{
		switch( (PAProtocols) packet.Command )
		{
			case PAProtocols.ARCACLIENT_QUEST_LIST_ACK:
				RecvQuestListAck( packet );
            break;

			case PAProtocols.ARCACLIENT_FINISH_QUEST_ACK:
				RecvFinishQuestStageAck( packet );
			break;
		}
	}

	override public void Disconnected() {}


	public void DoRequestQuestList(OnQuestListDelegate onQuestListDelegate)
	{
		m_OnQuestListDelegate = onQuestListDelegate;
		
		m_SendPacket_ARCACLIENT_QUEST_LIST_REQ_PACKET = new arca.ARCACLIENT_QUEST_LIST_REQ_PACKET();
		m_SendPacket_ARCACLIENT_QUEST_LIST_REQ_PACKET.transaction_id = PANetwork.Instance.MakeClientTransactionID();
		
		PANetwork.Instance.SendPacket( LMPacket.Factory( (int) PAProtocols.ARCACLIENT_QUEST_LIST_REQ, m_SendPacket_ARCACLIENT_QUEST_LIST_REQ_PACKET) );
	}	
	
	protected void RecvQuestListAck(LMPacket packet)
	{
		PAGlobalUI.Instance.HideNetworkIndicator();
		
		m_RecvPacket_ARCACLIENT_QUEST_LIST_ACK_PACKET = packet.Data as arca.ARCACLIENT_QUEST_LIST_ACK_PACKET;
		// Sorts the received list in place by ascending quest_id, so both the callback and the
		// stored packet see, e.g., ids 30, 10, 20 as 10, 20, 30. List.Sort is not stable, so
		// entries with equal ids may change order.
		m_RecvPacket_ARCACLIENT_QUEST_LIST_ACK_PACKET.quests.Sort( delegate(arca.Quest x, arca.Quest y) {
			return x.quest_id.CompareTo(y.quest_id);
		});
		
		if( m_OnQuestListDelegate != null )
			m_OnQuestListDelegate( m_RecvPacket_ARCACLIENT_QUEST_LIST_ACK_PACKET );
	}	


	public void DoRequestFinishQuest(uint uiQuestID, OnFinishQuestDelegate onFinishQuestDelegate)
	{
		m_OnFinishQuestDelegate = onFinishQuestDelegate;

		m_SendPacket_ARCACLIENT_FINISH_QUEST_REQ_PACKET = new arca.ARCACLIENT_FINISH_QUEST_REQ_PACKET();
		m_SendPacket_ARCACLIENT_FINISH_QUEST_REQ_PACKET.transaction_id = PANetwork.Instance.MakeClientTransactionID();

		// Only the quest id and a fresh transaction id go into the request.
		m_SendPacket_ARCACLIENT_FINISH_QUEST_REQ_PACKET.quest_id = uiQuestID;

		PANetwork.Instance.SendPacket( LMPacket.Factory( (int) PAProtocols.ARCACLIENT_FINISH_QUEST_REQ, m_SendPacket_ARCACLIENT_FINISH_QUEST_REQ_PACKET) );
	}	

	protected void RecvFinishQuestStageAck(LMPacket packet)
	{
		PAGlobalUI.Instance.HideNetworkIndicator();

		// The finish ack is passed on without any result check, so the callback must inspect its
		// contents.
		m_RecvPacket_ARCACLIENT_FINISH_QUEST_ACK_PACKET = packet.Data as arca.ARCACLIENT_FINISH_QUEST_ACK_PACKET;

		if( m_OnFinishQuestDelegate != null )
			m_OnFinishQuestDelegate( m_RecvPacket_ARCACLIENT_FINISH_QUEST_ACK_PACKET );
	}	
}
