/// <summary>
/// Runs three independent request/ack exchanges with the server: fetching the account inventory,
/// using one item on a target item, and locking or unlocking an item. Each DoRequest method keeps
/// its own callback slot and sends a packet stamped with a fresh client transaction id through
/// PANetwork.Instance. ProcessPackets routes each ack by command to its Recv method, which hides
/// the network indicator, stores the ack and calls that slot's callback.
/// </summary>
public class PANetwork_Inventory : PANetworkSub
{
	public delegate void OnAccountInventoryDelegate( arca.ARCACLIENT_ACCOUNT_INVENTORY_ACK_PACKET ackPacket );
	public delegate void OnItemUseToTargetDelegate( arca.ARCACLIENT_ITEM_USE_TO_TARGET_ACK_PACKET ackPacket );
	public delegate void OnItemLockDelegate( arca.ARCACLIENT_ITEM_LOCK_ACK_PACKET ackPacket );

	#region Network packet

	arca.ARCACLIENT_ACCOUNT_INVENTORY_REQ_PACKET m_SendPacket_ARCACLIENT_ACCOUNT_INVENTORY_REQ_PACKET = null;
	arca.ARCACLIENT_ACCOUNT_INVENTORY_ACK_PACKET m_RecvPacket_ARCACLIENT_ACCOUNT_INVENTORY_ACK_PACKET = null;

	arca.ARCACLIENT_ITEM_USE_TO_TARGET_REQ_PACKET m_SendPacket_ARCACLIENT_ITEM_USE_TO_TARGET_REQ_PACKET = null;
	arca.ARCACLIENT_ITEM_USE_TO_TARGET_ACK_PACKET m_RecvPacket_ARCACLIENT_ITEM_USE_TO_TARGET_ACK_PACKET = null;

	arca.ARCACLIENT_ITEM_LOCK_REQ_PACKET m_SendPacket_ARCACLIENT_ITEM_LOCK_REQ_PACKET = null;
	arca.ARCACLIENT_ITEM_LOCK_ACK_PACKET m_RecvPacket_ARCACLIENT_ITEM_LOCK_ACK_PACKET = null;

	#endregion

	/// <summary>
	/// Separate slots let the three kinds of exchange overlap. Two requests of the same kind share
	/// one slot, so the second callback replaces the first and receives both acks.
	/// </summary>
	OnAccountInventoryDelegate m_OnAccountInventoryDelegate = null;
	OnItemUseToTargetDelegate m_OnItemUseToTargetDelegate = null;
	OnItemLockDelegate m_OnItemLockDelegate = null;

	public PANetwork_Inventory() : base()
	{
	}

	public override void ProcessPackets(LMPacket packet)
	{
		PAProtocols packetType = (PAProtocols)packet.Command;
		switch(packetType)
		{
			case PAProtocols.ARCACLIENT_ACCOUNT_INVENTORY_ACK:	RecvInventoryAck(packet);	break;
			case PAProtocols.ARCACLIENT_ITEM_USE_TO_TARGET_ACK:	RecvItemUseAck(packet);		break;
			case PAProtocols.ARCACLIENT_ITEM_LOCK_ACK:			RecvItemLockAck(packet);	break;

			// Any other command is ignored by this handler.
			default: break;
		}
	}

	public override void Disconnected()
	{
	}

	public void DoRequestAccountInventory(OnAccountInventoryDelegate onAccountInventoryDelegate)
	{
		m_OnAccountInventoryDelegate = onAccountInventoryDelegate;

		// make the packet to request server the Inventory.
		m_SendPacket_ARCACLIENT_ACCOUNT_INVENTORY_REQ_PACKET = new arca.ARCACLIENT_ACCOUNT_INVENTORY_REQ_PACKET();
		m_SendPacket_ARCACLIENT_ACCOUNT_INVENTORY_REQ_PACKET.transaction_id = PANetwork.Instance.MakeClientTransactionID();

		PANetwork.Instance.SendPacket(LMPacket.Factory(PAProtocols.ARCACLIENT_ACCOUNT_INVENTORY_REQ, m_SendPacket_ARCACLIENT_ACCOUNT_INVENTORY_REQ_PACKET));
	}

	private void RecvInventoryAck(LMPacket packet)
	{
		PAGlobalUI.Instance.HideNetworkIndicator();

		m_RecvPacket_ARCACLIENT_ACCOUNT_INVENTORY_ACK_PACKET = packet.Data as arca.ARCACLIENT_ACCOUNT_INVENTORY_ACK_PACKET;

		if(m_OnAccountInventoryDelegate != null)
			m_OnAccountInventoryDelegate(m_RecvPacket_ARCACLIENT_ACCOUNT_INVENTORY_ACK_PACKET);
	}

	/// <summary>
	/// uiItemId and uiTargetItemId go into item_id and target_item_id unchanged, with no local
	/// check on either value.
	/// </summary>
	public void DoRequestItemUse(ulong uiItemId, ulong uiTargetItemId, OnItemUseToTargetDelegate onItemUseToTargetDelegate)
	{
		m_OnItemUseToTargetDelegate = onItemUseToTargetDelegate;
		
		m_SendPacket_ARCACLIENT_ITEM_USE_TO_TARGET_REQ_PACKET = new arca.ARCACLIENT_ITEM_USE_TO_TARGET_REQ_PACKET();
		m_SendPacket_ARCACLIENT_ITEM_USE_TO_TARGET_REQ_PACKET.transaction_id = PANetwork.Instance.MakeClientTransactionID();
		m_SendPacket_ARCACLIENT_ITEM_USE_TO_TARGET_REQ_PACKET.item_id = uiItemId;
		m_SendPacket_ARCACLIENT_ITEM_USE_TO_TARGET_REQ_PACKET.target_item_id = uiTargetItemId;
		
		PANetwork.Instance.SendPacket(LMPacket.Factory(PAProtocols.ARCACLIENT_ITEM_USE_TO_TARGET_REQ, m_SendPacket_ARCACLIENT_ITEM_USE_TO_TARGET_REQ_PACKET));
	}
	
	private void RecvItemUseAck(LMPacket packet)
	{
		PAGlobalUI.Instance.HideNetworkIndicator();
		
		m_RecvPacket_ARCACLIENT_ITEM_USE_TO_TARGET_ACK_PACKET = packet.Data as arca.ARCACLIENT_ITEM_USE_TO_TARGET_ACK_PACKET;
		
		if(m_OnItemUseToTargetDelegate != null)
			m_OnItemUseToTargetDelegate(m_RecvPacket_ARCACLIENT_ITEM_USE_TO_TARGET_ACK_PACKET);
	}

	/// <summary>
	/// is_lock is forwarded as given, so the same method serves both locking and unlocking.
	/// </summary>
	public void DoRequestItemLock(ulong uiItemId, bool is_lock, OnItemLockDelegate onItemLockDelegate)
	{
		m_OnItemLockDelegate = onItemLockDelegate;

		m_SendPacket_ARCACLIENT_ITEM_LOCK_REQ_PACKET = new arca.ARCACLIENT_ITEM_LOCK_REQ_PACKET();
		m_SendPacket_ARCACLIENT_ITEM_LOCK_REQ_PACKET.transaction_id = PANetwork.Instance.MakeClientTransactionID();
		m_SendPacket_ARCACLIENT_ITEM_LOCK_REQ_PACKET.item_id = uiItemId;
		m_SendPacket_ARCACLIENT_ITEM_LOCK_REQ_PACKET.is_lock = is_lock;

		PANetwork.Instance.SendPacket(LMPacket.Factory(PAProtocols.ARCACLIENT_ITEM_LOCK_REQ, m_SendPacket_ARCACLIENT_ITEM_LOCK_REQ_PACKET));
	}

	private void RecvItemLockAck(LMPacket packet)
	{
		// The indicator is hidden before the callback, so it goes away even when no callback was
		// given.
		PAGlobalUI.Instance.HideNetworkIndicator();

		m_RecvPacket_ARCACLIENT_ITEM_LOCK_ACK_PACKET = packet.Data as arca.ARCACLIENT_ITEM_LOCK_ACK_PACKET;

		if(m_OnItemLockDelegate != null)
			m_OnItemLockDelegate(m_RecvPacket_ARCACLIENT_ITEM_LOCK_ACK_PACKET);
	}
}
