/*
 * Requests and keeps the game configuration from the server. DoRequestGameConfig stores one
 * callback and sends the request. RecvGameConfigAck stores the ack, fills in a default enchantment
 * durability penalty, and calls the callback only if the protocol version check passes. The
 * getters read the stored ack and return null until an ack arrives or MakeGameConfigForSingleMode
 * builds one locally; HaveConfig tells those two states apart.
 */
using UnityEngine;

// to receive game config from the master server.
public class PANetwork_GameConfig : PANetworkSub
{
	public delegate void OnGameConfigDelegate();

	#region Network packet

	arca.ARCACLIENT_GAME_CONFIG_REQ_PACKET		m_SendPacket_ARCACLIENT_GAME_CONFIG_REQ_PACKET = null;
	arca.ARCACLIENT_GAME_CONFIG_ACK_PACKET		m_RecvPacket_ARCACLIENT_GAME_CONFIG_ACK_PACKET = null;

	#endregion

	OnGameConfigDelegate	m_OnGameConfigDelegate = null;

	public PANetwork_GameConfig() : base()
	{
		m_OnGameConfigDelegate = null;
	}

	public arca.ARCACLIENT_GAME_CONFIG_ACK_PACKET GetConfigAckPacket()
	{
		return m_RecvPacket_ARCACLIENT_GAME_CONFIG_ACK_PACKET;
	}

	public arca.HuntingConfig GetHuntingConfig()
	{
		// Before any ack or local config, these getters return null rather than throwing.
		if(null == m_RecvPacket_ARCACLIENT_GAME_CONFIG_ACK_PACKET)
			return null;
		
		return m_RecvPacket_ARCACLIENT_GAME_CONFIG_ACK_PACKET.hunting_config;
	}

	public arca.EnchantmentConfig GetEnchantConfig()
	{
		if(null == m_RecvPacket_ARCACLIENT_GAME_CONFIG_ACK_PACKET)
			return null;
		
		return m_RecvPacket_ARCACLIENT_GAME_CONFIG_ACK_PACKET.enchantment_config;
	}

	public bool HaveConfig()
	{
		return null != m_RecvPacket_ARCACLIENT_GAME_CONFIG_ACK_PACKET;
	}

	public override void ProcessPackets(LMPacket packet)
	{
		PAProtocols packetType = (PAProtocols)packet.Command;
		switch(packetType)
		{
			case PAProtocols.ARCACLIENT_GAME_CONFIG_ACK:	RecvGameConfigAck(packet);	break;
		}
	}

	public override void Disconnected()
	{
	}

	public void DoRequestGameConfig(OnGameConfigDelegate onGameConfigDelegate)
	{
		// Only the latest callback is kept; an earlier pending one is replaced.
		m_OnGameConfigDelegate = onGameConfigDelegate;

		// make the packet to request server the game config.
		m_SendPacket_ARCACLIENT_GAME_CONFIG_REQ_PACKET = new arca.ARCACLIENT_GAME_CONFIG_REQ_PACKET();
		m_SendPacket_ARCACLIENT_GAME_CONFIG_REQ_PACKET.transaction_id = PANetwork.Instance.MakeClientTransactionID();

		// Sent through LMNetworkManager.instance directly, while the transaction id still comes
		// from PANetwork.Instance.
		LMNetworkManager.instance.SendPacket(LMPacket.Factory(PAProtocols.ARCACLIENT_GAME_CONFIG_REQ, m_SendPacket_ARCACLIENT_GAME_CONFIG_REQ_PACKET));
	}

	/// <summary>
	/// Does not hide the network indicator, unlike the other ack handlers. The hunting values are
	/// logged only when present.
	/// </summary>
	private void RecvGameConfigAck(LMPacket packet)
	{
		// The ack is stored before the version check, so HaveConfig and the getters see it even
		// when the callback is withheld.
		m_RecvPacket_ARCACLIENT_GAME_CONFIG_ACK_PACKET = packet.Data as arca.ARCACLIENT_GAME_CONFIG_ACK_PACKET;

		// start - added for test purpose.
		Debug.Log("GameConfig packet recv..");
		if(m_RecvPacket_ARCACLIENT_GAME_CONFIG_ACK_PACKET.hunting_config != null)
		{
			Debug.Log("hunting_point_per_second = " + m_RecvPacket_ARCACLIENT_GAME_CONFIG_ACK_PACKET.hunting_config.hunting_point_per_second.ToString());
			Debug.Log("mana_point_per_second = " + m_RecvPacket_ARCACLIENT_GAME_CONFIG_ACK_PACKET.hunting_config.mana_point_per_second.ToString());
		}
		if(m_RecvPacket_ARCACLIENT_GAME_CONFIG_ACK_PACKET.mana_cost_per_tam_gameSpecified)
			Debug.Log("mana_cost_per_tam_game = " + m_RecvPacket_ARCACLIENT_GAME_CONFIG_ACK_PACKET.mana_cost_per_tam_game.ToString());
		if(m_RecvPacket_ARCACLIENT_GAME_CONFIG_ACK_PACKET.max_inventory_sizeSpecified)
			Debug.Log("max_inventory_size = " + m_RecvPacket_ARCACLIENT_GAME_CONFIG_ACK_PACKET.max_inventory_size.ToString());
		// end - added for test purpose.

		if(m_RecvPacket_ARCACLIENT_GAME_CONFIG_ACK_PACKET.enchantment_config != null)
		{
			if(m_RecvPacket_ARCACLIENT_GAME_CONFIG_ACK_PACKET.enchantment_config.durability_penaltySpecified)
			{
				// intentionally....
				// 다른 게임파일 만들때처럼 마스터파일 버전이 낮아진걸 방지하기위해 2로 할땐 2 그대로 둔다.
			}
			else
			{
				m_RecvPacket_ARCACLIENT_GAME_CONFIG_ACK_PACKET.enchantment_config.durability_penalty = 3;
			}
		}
		else
		{
			m_RecvPacket_ARCACLIENT_GAME_CONFIG_ACK_PACKET.enchantment_config = new arca.EnchantmentConfig();
			m_RecvPacket_ARCACLIENT_GAME_CONFIG_ACK_PACKET.enchantment_config.durability_penalty = 3;
		}

		// If the ack carries no version, the check is skipped and the callback runs; only a
		// specified version that IsDifferentServerVersion rejects blocks it.
		if(m_RecvPacket_ARCACLIENT_GAME_CONFIG_ACK_PACKET.arca_protocol_versionSpecified && PAGlobalUI.Instance.IsDifferentServerVersion(m_RecvPacket_ARCACLIENT_GAME_CONFIG_ACK_PACKET.arca_protocol_version))
		{
			// 버전이 틀린 거라서 여기서 처리중지.
			// 버전이 틀리면 여기서 팝업이 표시되고 타이틀로 간다.

		}
		else
		{
			if(m_OnGameConfigDelegate != null)
				m_OnGameConfigDelegate();
		}
	}

	// 프로그래밍용.
	public void MakeGameConfigForSingleMode()
	{
		// Replaces any stored ack with hunting values set locally; the blessed teleport costs four
		// times 100000, which is 400000. The enchantment defaults from RecvGameConfigAck are not
		// applied here, since only hunting_config is filled.
		m_RecvPacket_ARCACLIENT_GAME_CONFIG_ACK_PACKET = new arca.ARCACLIENT_GAME_CONFIG_ACK_PACKET();
		m_RecvPacket_ARCACLIENT_GAME_CONFIG_ACK_PACKET.hunting_config = new arca.HuntingConfig();
		m_RecvPacket_ARCACLIENT_GAME_CONFIG_ACK_PACKET.hunting_config.hunting_point_per_second = 600;
		m_RecvPacket_ARCACLIENT_GAME_CONFIG_ACK_PACKET.hunting_config.mana_point_per_second = 2300;
		m_RecvPacket_ARCACLIENT_GAME_CONFIG_ACK_PACKET.hunting_config.mana_point_cost_per_teleport = 100000;
		m_RecvPacket_ARCACLIENT_GAME_CONFIG_ACK_PACKET.hunting_config.mana_point_cost_per_blessed_teleport = m_RecvPacket_ARCACLIENT_GAME_CONFIG_ACK_PACKET.hunting_config.mana_point_cost_per_teleport * 4;
		m_RecvPacket_ARCACLIENT_GAME_CONFIG_ACK_PACKET.hunting_config.max_boss_combat_win_prob = 9500;
	}
}
