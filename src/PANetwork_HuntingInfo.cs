/// <summary>
/// Requests hunting info from the server and hands the ack to the caller. DoRequestHuntingInfo
/// stores one callback and sends a request with a new transaction id. ProcessPackets routes the
/// hunting info ack to RecvHuntingInfoAck, which hides the network indicator, keeps the ack and
/// invokes that callback.
/// </summary>
public class PANetwork_HuntingInfo : PANetworkSub
{
	public delegate void OnHuntingInfoDelegate(arca.ARCACLIENT_HUNTING_INFO_ACK_PACKET huntingInfoAck);

	#region Network packet

	arca.ARCACLIENT_HUNTING_INFO_REQ_PACKET	m_SendPacket_ARCACLIENT_HUNTING_INFO_REQ_PACKET = null;
	arca.ARCACLIENT_HUNTING_INFO_ACK_PACKET	m_RecvPacket_ARCACLIENT_HUNTING_INFO_ACK_PACKET = null;

	#endregion

	OnHuntingInfoDelegate m_OnHuntingInfoDelegate = null;

	public PANetwork_HuntingInfo() : base()
	{
		m_OnHuntingInfoDelegate = null;
	}

	public override void ProcessPackets(LMPacket packet)
	{
		PAProtocols packetType = (PAProtocols)packet.Command;
		switch(packetType)
		{
			case PAProtocols.ARCACLIENT_HUNTING_INFO_ACK:	RecvHuntingInfoAck(packet);		break;
		}
	}

	public override void Disconnected()
	{
	}

	public void DoRequestHuntingInfo(OnHuntingInfoDelegate onHuntingInfoDelegate)
	{
		// Only one callback is held, so calling again before the ack replaces it and the earlier
		// caller gets nothing.
		m_OnHuntingInfoDelegate = onHuntingInfoDelegate;

		// make the packet to request server the hunting info.
		m_SendPacket_ARCACLIENT_HUNTING_INFO_REQ_PACKET = new arca.ARCACLIENT_HUNTING_INFO_REQ_PACKET();
		m_SendPacket_ARCACLIENT_HUNTING_INFO_REQ_PACKET.transaction_id = PANetwork.Instance.MakeClientTransactionID();

		PANetwork.Instance.SendPacket(LMPacket.Factory(PAProtocols.ARCACLIENT_HUNTING_INFO_REQ, m_SendPacket_ARCACLIENT_HUNTING_INFO_REQ_PACKET));
	}

	private void RecvHuntingInfoAck(LMPacket packet)
	{
		PAGlobalUI.Instance.HideNetworkIndicator();

		m_RecvPacket_ARCACLIENT_HUNTING_INFO_ACK_PACKET = packet.Data as arca.ARCACLIENT_HUNTING_INFO_ACK_PACKET;

		// Without a callback the ack is only stored in the field, and nothing in this class reads
		// that field.
		if(m_OnHuntingInfoDelegate != null)
			m_OnHuntingInfoDelegate(m_RecvPacket_ARCACLIENT_HUNTING_INFO_ACK_PACKET);
	}
}
