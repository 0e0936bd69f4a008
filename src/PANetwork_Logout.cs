/*
 * Sends a logout request that carries a session string. When the server's acknowledgement arrives
 * through ProcessPackets, it hides the network indicator, logs the result and runs the caller's
 * callback. DoRequestLogout must be called first so the callback is stored. Only one callback is
 * held, so a second request replaces the first one's.
 */
using arca;
using CryptoObfuscatorHelper;

[Obfuscation(Feature = "encryptmethod", Exclude = false)]
public class PANetwork_Logout : PANetworkSub
{
	public delegate void OnLogoutDelegate();

	private ARCACLIENT_LOGOUT_REQ_PACKET m_SendPacket_ARCACLIENT_LOGOUT_REQ_PACKET;

	private ARCACLIENT_LOGOUT_ACK_PACKET m_RecvPacket_ARCACLIENT_LOGOUT_ACK_PACKET;

	private OnLogoutDelegate m_OnLogoutDelegate;

	public PANetwork_Logout()
	{
		m_OnLogoutDelegate = null;
	}

	public override void ProcessPackets(LMPacket packet)
	{
		switch ((PAProtocols)packet.Command)
		{
		case PAProtocols.ARCACLIENT_LOGOUT_ACK:
			RecvLogoutAck(packet);
			break;
		}
	}

	public override void Disconnected()
	{
	}

	public void DoRequestLogout(string strSession, OnLogoutDelegate onLogoutDelegate)
	{
		m_OnLogoutDelegate = onLogoutDelegate;
		m_SendPacket_ARCACLIENT_LOGOUT_REQ_PACKET = new ARCACLIENT_LOGOUT_REQ_PACKET();
		m_SendPacket_ARCACLIENT_LOGOUT_REQ_PACKET.transaction_id = PANetwork.Instance.MakeClientTransactionID();
		m_SendPacket_ARCACLIENT_LOGOUT_REQ_PACKET.session = strSession;
		// Command 27 is the request, and PAPacketAssemble maps the reply id 28 to
		// ARCACLIENT_LOGOUT_ACK_PACKET.
		PANetwork.Instance.SendPacket(LMPacket.Factory(27, m_SendPacket_ARCACLIENT_LOGOUT_REQ_PACKET));
	}

	private void RecvLogoutAck(LMPacket packet)
	{
		PAGlobalUI.Instance.HideNetworkIndicator();
		m_RecvPacket_ARCACLIENT_LOGOUT_ACK_PACKET = (packet.Data as ARCACLIENT_LOGOUT_ACK_PACKET);
		Debug.Log("RecvLogoutAck result = " + m_RecvPacket_ARCACLIENT_LOGOUT_ACK_PACKET.result);
		if (m_RecvPacket_ARCACLIENT_LOGOUT_ACK_PACKET.result != ARCACLIENT_LOGOUT_ACK_PACKET.eResult.Success)
		{
			Debug.Log("RecvLogoutAck error_no = " + m_RecvPacket_ARCACLIENT_LOGOUT_ACK_PACKET.error_no);
			Debug.Log("RecvLogoutAck error_text = " + m_RecvPacket_ARCACLIENT_LOGOUT_ACK_PACKET.error_text);
		}
		// The callback runs whether or not the result was Success and is given no result. It is
		// not cleared afterwards.
		if (m_OnLogoutDelegate != null)
		{
			m_OnLogoutDelegate();
		}
	}
}
