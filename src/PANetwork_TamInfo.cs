/*
 * Requests a single tam value from the server with command 9. When the acknowledgement with id 10
 * comes back, it hides the network indicator and passes the tam field to the callback stored by
 * DoRequestTamInfo.
 */
using arca;

public class PANetwork_TamInfo : PANetworkSub
{
	public delegate void OnTamInfoDelegate(ulong uiTam);

	private ARCACLIENT_TAM_INFO_REQ_PACKET m_SendPacket_ARCACLIENT_TAM_INFO_REQ_PACKET;

	private ARCACLIENT_TAM_INFO_ACK_PACKET m_RecvPacket_ARCACLIENT_TAM_INFO_ACK_PACKET;

	private OnTamInfoDelegate m_OnTamInfoDelegate;

	public PANetwork_TamInfo()
	{
		m_OnTamInfoDelegate = null;
	}

	public override void ProcessPackets(LMPacket packet)
	{
		switch ((PAProtocols)packet.Command)
		{
		case PAProtocols.ARCACLIENT_TAM_INFO_ACK:
			RecvTamInfoAck(packet);
			break;
		}
	}

	public override void Disconnected()
	{
	}

	public void DoRequestTamInfo(OnTamInfoDelegate onTamInfoDelegate)
	{
		// Only one callback is kept, so a second request made before the reply replaces the first,
		// and the reply goes to the newer caller.
		m_OnTamInfoDelegate = onTamInfoDelegate;
		m_SendPacket_ARCACLIENT_TAM_INFO_REQ_PACKET = new ARCACLIENT_TAM_INFO_REQ_PACKET();
		m_SendPacket_ARCACLIENT_TAM_INFO_REQ_PACKET.transaction_id = PANetwork.Instance.MakeClientTransactionID();
		PANetwork.Instance.SendPacket(LMPacket.Factory(9, m_SendPacket_ARCACLIENT_TAM_INFO_REQ_PACKET));
	}

	private void RecvTamInfoAck(LMPacket packet)
	{
		PAGlobalUI.Instance.HideNetworkIndicator();
		m_RecvPacket_ARCACLIENT_TAM_INFO_ACK_PACKET = (packet.Data as ARCACLIENT_TAM_INFO_ACK_PACKET);
		if (m_OnTamInfoDelegate != null)
		{
			m_OnTamInfoDelegate(m_RecvPacket_ARCACLIENT_TAM_INFO_ACK_PACKET.tam);
		}
	}
}
