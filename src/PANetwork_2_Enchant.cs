/*
 * Sends a shop enchant request for one target item together with its material items, and hands the
 * server's reply to the caller's callback. Only one callback is held, so a new request made before
 * the reply arrives replaces it. The ack handler hides the network indicator before calling back.
 */
using UnityEngine;
using System.Collections.Generic;

using System.Data.SqlTypes;
using ProtoBuf;

using System.Runtime;
using System.Runtime.CompilerServices;

public class PANetwork_2_Enchant : PANetworkSub
{
	public delegate void OnShopEnchantDelegate(arca.ARCACLIENT_SHOP_ENCHANT_ITEM_ACK_PACKET ackPacket);

	protected arca.ARCACLIENT_SHOP_ENCHANT_ITEM_REQ_PACKET m_SendPacket_ARCACLIENT_SHOP_ENCHANT_ITEM_REQ_PACKET = null;
	protected arca.ARCACLIENT_SHOP_ENCHANT_ITEM_ACK_PACKET m_RecvPacket_ARCACLIENT_SHOP_ENCHANT_ITEM_ACK_PACKET = null;
	
	protected OnShopEnchantDelegate m_OnShopEnchantDelegate = null;

	public PANetwork_2_Enchant()
	{
		m_OnShopEnchantDelegate = null;
	}
	
	override public void ProcessPackets(LMPacket packet)
	{
		switch( (PAProtocols) packet.Command )
		{
			case PAProtocols.ARCACLIENT_SHOP_ENCHANT_ITEM_ACK:
				RecvFinishQuestStageAck( packet );
			break;
		}
	}

	override public void Disconnected() {}

	public void DoRequestShopEnchant(ulong targetItemId, List<arca.MaterialItem> matItemList, OnShopEnchantDelegate onEnchantDelegate)
	{
		m_OnShopEnchantDelegate = onEnchantDelegate;
		
		m_SendPacket_ARCACLIENT_SHOP_ENCHANT_ITEM_REQ_PACKET = new arca.ARCACLIENT_SHOP_ENCHANT_ITEM_REQ_PACKET();
		m_SendPacket_ARCACLIENT_SHOP_ENCHANT_ITEM_REQ_PACKET.transaction_id = PANetwork.Instance.MakeClientTransactionID();
		m_SendPacket_ARCACLIENT_SHOP_ENCHANT_ITEM_REQ_PACKET.target_item_id = targetItemId;
		
		// Materials are appended in the caller's order. A null list makes AddRange throw before
		// anything is sent.
		m_SendPacket_ARCACLIENT_SHOP_ENCHANT_ITEM_REQ_PACKET.material_items.AddRange( matItemList );

		PANetwork.Instance.SendPacket( LMPacket.Factory( (int) PAProtocols.ARCACLIENT_SHOP_ENCHANT_ITEM_REQ, m_SendPacket_ARCACLIENT_SHOP_ENCHANT_ITEM_REQ_PACKET) );
	}	
	
	protected void RecvFinishQuestStageAck(LMPacket packet)
	{
		PAGlobalUI.Instance.HideNetworkIndicator();

		// This is null if the payload is of another type; the callback receives it as is.
		m_RecvPacket_ARCACLIENT_SHOP_ENCHANT_ITEM_ACK_PACKET = packet.Data as arca.ARCACLIENT_SHOP_ENCHANT_ITEM_ACK_PACKET;

		if( m_OnShopEnchantDelegate != null )
			m_OnShopEnchantDelegate( m_RecvPacket_ARCACLIENT_SHOP_ENCHANT_ITEM_ACK_PACKET );
	}	
}
