/*
 * Handles four shop exchanges: goods list, buying, selling and repairing. Each sends a request
 * with a fresh transaction id and gets an acknowledgement back through ProcessPackets. Each
 * exchange keeps one callback field, set by its DoRequest method and invoked by the matching Recv
 * method after the network indicator is hidden, so a new request of the same kind replaces the
 * pending callback. The goods list is filtered and cached for ListShopItems, while buy, sell and
 * repair acknowledgements are passed to their callbacks unchanged.
 */
using System.Collections.Generic;
using arca;

public class PANetwork_Shop : PANetworkSub
{
	public delegate void OnShopGoodsListDelegate();

	public delegate void OnShopBuyingItemDelegate(ARCACLIENT_SHOP_BUYING_ITEM_ACK_PACKET ackPacket);

	public delegate void OnShopSellingItemDelegate(ARCACLIENT_SHOP_SELLING_ITEM_ACK_PACKET ackPacket);

	public delegate void OnShopRepairingItemDelegate(ARCACLIENT_SHOP_REPAIRING_ITEM_ACK_PACKET ackPacket);

	/// <summary>
	/// Holds only goods from the last list acknowledgement that have a buying price. It is refilled
	/// in place, so a reference taken from ListShopItems stays valid while its contents change.
	/// </summary>
	private List<GoodsInfo> m_listShopItems = new List<GoodsInfo>();

	private ARCACLIENT_SHOP_GOODS_LIST_REQ_PACKET m_SendPacket_ARCACLIENT_SHOP_GOODS_LIST_REQ_PACKET;

	private ARCACLIENT_SHOP_GOODS_LIST_ACK_PACKET m_RecvPacket_ARCACLIENT_SHOP_GOODS_LIST_ACK_PACKET;

	private ARCACLIENT_SHOP_BUYING_ITEM_REQ_PACKET m_SendPacket_ARCACLIENT_SHOP_BUYING_ITEM_REQ_PACKET;

	private ARCACLIENT_SHOP_BUYING_ITEM_ACK_PACKET m_RecvPacket_ARCACLIENT_SHOP_BUYING_ITEM_ACK_PACKET;

	private ARCACLIENT_SHOP_SELLING_ITEM_REQ_PACKET m_SendPacket_ARCACLIENT_SHOP_SELLING_ITEM_REQ_PACKET;

	private ARCACLIENT_SHOP_SELLING_ITEM_ACK_PACKET m_RecvPacket_ARCACLIENT_SHOP_SELLING_ITEM_ACK_PACKET;

	private ARCACLIENT_SHOP_REPAIRING_ITEM_REQ_PACKET m_SendPacket_ARCACLIENT_SHOP_REPAIRING_ITEM_REQ_PACKET;

	private ARCACLIENT_SHOP_REPAIRING_ITEM_ACK_PACKET m_RecvPacket_ARCACLIENT_SHOP_REPAIRING_ITEM_ACK_PACKET;

	private OnShopGoodsListDelegate m_OnShopGoodsListDelegate;

	private OnShopBuyingItemDelegate m_OnShopBuyingItemDelegate;

	private OnShopSellingItemDelegate m_OnShopSellingItemDelegate;

	private OnShopRepairingItemDelegate m_OnShopRepairingItemDelegate;

	/// <summary>
	/// Returns the live list, not a copy, so callers see it cleared and refilled by each goods-list
	/// acknowledgement.
	/// </summary>
	public List<GoodsInfo> ListShopItems
	{
		get
		{
			return m_listShopItems;
		}
	}

	public PANetwork_Shop()
	{
		m_OnShopGoodsListDelegate = null;
		m_OnShopBuyingItemDelegate = null;
		m_OnShopSellingItemDelegate = null;
		m_OnShopRepairingItemDelegate = null;
	}

	public override void ProcessPackets(LMPacket packet)
	{
		// Replies are told apart by command. In PAPacketAssemble each ack id is one above the
		// request id sent here: 301 to 302, 303 to 304, 305 to 306 and 307 to 307 plus one, 308.
		switch ((PAProtocols)packet.Command)
		{
		case PAProtocols.ARCACLIENT_SHOP_GOODS_LIST_ACK:
			RecvShopGoodsListAck(packet);
			break;
		case PAProtocols.ARCACLIENT_SHOP_BUYING_ITEM_ACK:
			RecvShopBuyingItemAck(packet);
			break;
		case PAProtocols.ARCACLIENT_SHOP_SELLING_ITEM_ACK:
			RecvShopSellingItemAck(packet);
			break;
		case PAProtocols.ARCACLIENT_SHOP_REPAIRING_ITEM_ACK:
			RecvShopRepairingItemAck(packet);
			break;
		}
	}

	public override void Disconnected()
	{
	}

	/// <summary>
	/// The callback takes no arguments. When it runs, the filtered result is already available
	/// through ListShopItems.
	/// </summary>
	public void DoRequestShopGoodsList(OnShopGoodsListDelegate onShopGoodsListDelegate)
	{
		m_OnShopGoodsListDelegate = onShopGoodsListDelegate;
		m_SendPacket_ARCACLIENT_SHOP_GOODS_LIST_REQ_PACKET = new ARCACLIENT_SHOP_GOODS_LIST_REQ_PACKET();
		m_SendPacket_ARCACLIENT_SHOP_GOODS_LIST_REQ_PACKET.transaction_id = PANetwork.Instance.MakeClientTransactionID();
		PANetwork.Instance.SendPacket(LMPacket.Factory(301, m_SendPacket_ARCACLIENT_SHOP_GOODS_LIST_REQ_PACKET));
	}

	public void DoRequestBuyItem(uint uiGoodsIdx, OnShopBuyingItemDelegate onShopBuyingItemDelegate)
	{
		m_OnShopBuyingItemDelegate = onShopBuyingItemDelegate;
		m_SendPacket_ARCACLIENT_SHOP_BUYING_ITEM_REQ_PACKET = new ARCACLIENT_SHOP_BUYING_ITEM_REQ_PACKET();
		m_SendPacket_ARCACLIENT_SHOP_BUYING_ITEM_REQ_PACKET.transaction_id = PANetwork.Instance.MakeClientTransactionID();
		m_SendPacket_ARCACLIENT_SHOP_BUYING_ITEM_REQ_PACKET.goods_index = uiGoodsIdx;
		// Each buy request is for exactly one unit of the given goods index.
		m_SendPacket_ARCACLIENT_SHOP_BUYING_ITEM_REQ_PACKET.buying_amount = 1uL;
		PANetwork.Instance.SendPacket(LMPacket.Factory(303, m_SendPacket_ARCACLIENT_SHOP_BUYING_ITEM_REQ_PACKET));
	}

	public void DoRequestSellItem(ulong ulItemId, OnShopSellingItemDelegate onShopSellingItemDelegate)
	{
		m_OnShopSellingItemDelegate = onShopSellingItemDelegate;
		m_SendPacket_ARCACLIENT_SHOP_SELLING_ITEM_REQ_PACKET = new ARCACLIENT_SHOP_SELLING_ITEM_REQ_PACKET();
		m_SendPacket_ARCACLIENT_SHOP_SELLING_ITEM_REQ_PACKET.transaction_id = PANetwork.Instance.MakeClientTransactionID();
		m_SendPacket_ARCACLIENT_SHOP_SELLING_ITEM_REQ_PACKET.item_id = ulItemId;
		// Fixed at one unit. DoRequestSellItem2 sends the same request with an amount chosen by
		// the caller.
		m_SendPacket_ARCACLIENT_SHOP_SELLING_ITEM_REQ_PACKET.amount = 1uL;
		PANetwork.Instance.SendPacket(LMPacket.Factory(305, m_SendPacket_ARCACLIENT_SHOP_SELLING_ITEM_REQ_PACKET));
	}

	/// <summary>
	/// Shares the sell callback and packet fields with DoRequestSellItem, so whichever of the two
	/// was called last receives the next selling acknowledgement.
	/// </summary>
	public void DoRequestSellItem2(ulong ulItemId, ulong amount, OnShopSellingItemDelegate onShopSellingItemDelegate)
	{
		m_OnShopSellingItemDelegate = onShopSellingItemDelegate;
		m_SendPacket_ARCACLIENT_SHOP_SELLING_ITEM_REQ_PACKET = new ARCACLIENT_SHOP_SELLING_ITEM_REQ_PACKET();
		m_SendPacket_ARCACLIENT_SHOP_SELLING_ITEM_REQ_PACKET.transaction_id = PANetwork.Instance.MakeClientTransactionID();
		m_SendPacket_ARCACLIENT_SHOP_SELLING_ITEM_REQ_PACKET.item_id = ulItemId;
		m_SendPacket_ARCACLIENT_SHOP_SELLING_ITEM_REQ_PACKET.amount = amount;
		PANetwork.Instance.SendPacket(LMPacket.Factory(305, m_SendPacket_ARCACLIENT_SHOP_SELLING_ITEM_REQ_PACKET));
	}

	public void DoRequestRepairItem(ulong ulItemId, OnShopRepairingItemDelegate onShopRepairingItemDelegate)
	{
		m_OnShopRepairingItemDelegate = onShopRepairingItemDelegate;
		m_SendPacket_ARCACLIENT_SHOP_REPAIRING_ITEM_REQ_PACKET = new ARCACLIENT_SHOP_REPAIRING_ITEM_REQ_PACKET();
		m_SendPacket_ARCACLIENT_SHOP_REPAIRING_ITEM_REQ_PACKET.transaction_id = PANetwork.Instance.MakeClientTransactionID();
		m_SendPacket_ARCACLIENT_SHOP_REPAIRING_ITEM_REQ_PACKET.item_id = ulItemId;
		PANetwork.Instance.SendPacket(LMPacket.Factory(307, m_SendPacket_ARCACLIENT_SHOP_REPAIRING_ITEM_REQ_PACKET));
	}

	private void RecvShopGoodsListAck(LMPacket packet)
	{
		PAGlobalUI.Instance.HideNetworkIndicator();
		m_RecvPacket_ARCACLIENT_SHOP_GOODS_LIST_ACK_PACKET = (packet.Data as ARCACLIENT_SHOP_GOODS_LIST_ACK_PACKET);
		// The list is cleared before filling, so an empty goods_list leaves it empty.
		m_listShopItems.Clear();
		foreach (GoodsInfo goods in m_RecvPacket_ARCACLIENT_SHOP_GOODS_LIST_ACK_PACKET.goods_list)
		{
			// Goods whose item has no specified buying price are dropped, so the list can be
			// shorter than goods_list.
			if (goods.goods_item.buying_priceSpecified)
			{
				m_listShopItems.Add(goods);
			}
		}
		if (m_OnShopGoodsListDelegate != null)
		{
			m_OnShopGoodsListDelegate();
		}
	}

	private void RecvShopBuyingItemAck(LMPacket packet)
	{
		PAGlobalUI.Instance.HideNetworkIndicator();
		m_RecvPacket_ARCACLIENT_SHOP_BUYING_ITEM_ACK_PACKET = (packet.Data as ARCACLIENT_SHOP_BUYING_ITEM_ACK_PACKET);
		// The acknowledgement is forwarded whole, and checking its result is left to the callback.
		if (m_OnShopBuyingItemDelegate != null)
		{
			m_OnShopBuyingItemDelegate(m_RecvPacket_ARCACLIENT_SHOP_BUYING_ITEM_ACK_PACKET);
		}
	}

	private void RecvShopSellingItemAck(LMPacket packet)
	{
		PAGlobalUI.Instance.HideNetworkIndicator();
		m_RecvPacket_ARCACLIENT_SHOP_SELLING_ITEM_ACK_PACKET = (packet.Data as ARCACLIENT_SHOP_SELLING_ITEM_ACK_PACKET);
		if (m_OnShopSellingItemDelegate != null)
		{
			m_OnShopSellingItemDelegate(m_RecvPacket_ARCACLIENT_SHOP_SELLING_ITEM_ACK_PACKET);
		}
	}

	private void RecvShopRepairingItemAck(LMPacket packet)
	{
		PAGlobalUI.Instance.HideNetworkIndicator();
		m_RecvPacket_ARCACLIENT_SHOP_REPAIRING_ITEM_ACK_PACKET = (packet.Data as ARCACLIENT_SHOP_REPAIRING_ITEM_ACK_PACKET);
		if (m_OnShopRepairingItemDelegate != null)
		{
			m_OnShopRepairingItemDelegate(m_RecvPacket_ARCACLIENT_SHOP_REPAIRING_ITEM_ACK_PACKET);
		}
	}
}
