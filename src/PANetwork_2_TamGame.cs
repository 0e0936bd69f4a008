/*
 * Sends a play request for the tam game and passes the server's ack to the delegate given with the
 * request. The request carries a fresh transaction ID, the current account's last selected
 * character ID and the caller's ball count. ProcessPackets routes the single ack command to
 * RecvPlayTamGameAck, which hides the network indicator, caches the packet and calls the stored
 * delegate.
 */
using UnityEngine;
using arca;

public class PANetwork_2_TamGame : PANetworkSub
{
    public delegate void OnPlayTamGameDelegate(arca.ARCACLIENT_PLAY_TAM_GAME_ACK_PACKET ackPacket);
	
	// Send packet
	ARCACLIENT_PLAY_TAM_GAME_REQ_PACKET m_SendPacket_ARCACLIENT_PLAY_TAM_GAME_REQ_PACKET;
	
	// Recv packet
    ARCACLIENT_PLAY_TAM_GAME_ACK_PACKET m_RecvPacket_ARCACLIENT_PLAY_TAM_GAME_ACK_PACKET;

	// local data
	OnPlayTamGameDelegate m_OnPlayTamGameDelegate;
	
	public PANetwork_2_TamGame()
	{
		m_OnPlayTamGameDelegate = null;
	}
	
	// abstract
	public override void ProcessPackets(LMPacket packet)
	{
		switch ((PAProtocols)packet.Command)
		{
            case PAProtocols.ARCACLIENT_PLAY_TAM_GAME_ACK:
                RecvPlayTamGameAck(packet);
                break;
		}
	}
	public override void Disconnected()
	{
	}
	public void DoRequestPlayTamGame(uint uiBallCount, OnPlayTamGameDelegate onPlayTamGameDelegate)
	{
		m_OnPlayTamGameDelegate = onPlayTamGameDelegate;
		
		m_SendPacket_ARCACLIENT_PLAY_TAM_GAME_REQ_PACKET = new ARCACLIENT_PLAY_TAM_GAME_REQ_PACKET();
		m_SendPacket_ARCACLIENT_PLAY_TAM_GAME_REQ_PACKET.transaction_id = PANetwork.Instance.MakeClientTransactionID();
		// The character is read from PAGameDataManager when the request is sent, so the game is
		// played for whichever character was last selected on the current account.
		m_SendPacket_ARCACLIENT_PLAY_TAM_GAME_REQ_PACKET.arca_character_id = PAGameDataManager.instance.GetCurrentAccount().GetLastSelectedCharacter_ArcaID();
		m_SendPacket_ARCACLIENT_PLAY_TAM_GAME_REQ_PACKET.ball_count = uiBallCount;
		
		PANetwork.Instance.SendPacket(LMPacket.Factory((ushort)PAProtocols.ARCACLIENT_PLAY_TAM_GAME_REQ, m_SendPacket_ARCACLIENT_PLAY_TAM_GAME_REQ_PACKET));
	}
	void RecvPlayTamGameAck(LMPacket packet)
	{
		PAGlobalUI.Instance.HideNetworkIndicator();
		
		m_RecvPacket_ARCACLIENT_PLAY_TAM_GAME_ACK_PACKET = packet.Data as ARCACLIENT_PLAY_TAM_GAME_ACK_PACKET;
		
		if (m_OnPlayTamGameDelegate != null)
		{
            m_OnPlayTamGameDelegate(m_RecvPacket_ARCACLIENT_PLAY_TAM_GAME_ACK_PACKET);
        }
	}
}
