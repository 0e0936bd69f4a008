/*
 * Requests the notice list and gathers it over one or more acknowledgement packets. The combined
 * list goes to the caller once a packet marks the end.
 */
using System;
using System.Collections.Generic;
using arca;

public class PANetwork_Notice : PANetworkSub
{
	public delegate void OnNoticeDelegate(List<Notice> listNotice);

	private List<Notice> m_listNotice = new List<Notice>();

	private ARCACLIENT_NOTICE_REQ_PACKET m_SendPacket_ARCACLIENT_NOTICE_REQ_PACKET;

	private ARCACLIENT_NOTICE_ACK_PACKET m_RecvPacket_ARCACLIENT_NOTICE_ACK_PACKET;

	private OnNoticeDelegate m_OnNoticeDelegate;

	public PANetwork_Notice()
	{
		m_OnNoticeDelegate = null;
	}

	public override void ProcessPackets(LMPacket packet)
	{
		switch ((PAProtocols)packet.Command)
		{
		case PAProtocols.ARCACLIENT_NOTICE_ACK:
			RecvNoticeAck(packet);
			break;
		}
	}

	public override void Disconnected()
	{
	}

	public void DoRequestNotice(OnNoticeDelegate onNoticeDelegate)
	{
		// Clearing here is the only reset, so notices from an earlier request do not carry over.
		// The callback receives this same list object, so this also empties any list a caller kept
		// from before.
		m_listNotice.Clear();
		m_OnNoticeDelegate = onNoticeDelegate;
		m_SendPacket_ARCACLIENT_NOTICE_REQ_PACKET = new ARCACLIENT_NOTICE_REQ_PACKET();
		m_SendPacket_ARCACLIENT_NOTICE_REQ_PACKET.transaction_id = PANetwork.Instance.MakeClientTransactionID();
		LMNetworkManager.instance.SendPacket(LMPacket.Factory(3, m_SendPacket_ARCACLIENT_NOTICE_REQ_PACKET));
	}

	private void RecvNoticeAck(LMPacket packet)
	{
		m_RecvPacket_ARCACLIENT_NOTICE_ACK_PACKET = (packet.Data as ARCACLIENT_NOTICE_ACK_PACKET);
		Debug.Log("m_RecvPacket_ARCACLIENT_NOTICE_ACK_PACKET.notice_list.Count = " + m_RecvPacket_ARCACLIENT_NOTICE_ACK_PACKET.notice_list.Count);
		if (m_RecvPacket_ARCACLIENT_NOTICE_ACK_PACKET.notice_list.Count > 0)
		{
			m_listNotice.AddRange(m_RecvPacket_ARCACLIENT_NOTICE_ACK_PACKET.notice_list);
		}
		// Only a packet with packet_end set hides the indicator and fires the callback. For
		// example, acks carrying 3 and then 2 notices, with the second marked as the end, deliver
		// 5.
		if (m_RecvPacket_ARCACLIENT_NOTICE_ACK_PACKET.packet_end)
		{
			PAGlobalUI.Instance.HideNetworkIndicator();
			if (m_OnNoticeDelegate != null)
			{
				m_OnNoticeDelegate(m_listNotice);
			}
		}
	}
}
