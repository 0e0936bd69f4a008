/*
 * Drives the blacksmith's sell panel. The player picks inventory items into material cells, and
 * the panel totals the crystals they would earn. On confirmation it sells them one server request
 * at a time. Picks and removals update m_matItemInfoList and redraw through setMaterialItems. The
 * Sell button checks that the list is not empty and hands off to the blacksmith controller, whose
 * confirm popup calls back into DoConfirmedAction, which builds m_matItemList; shopItem and
 * onShopSellingItem then walk it with m_sellingCount as a shared cursor, each success sending the
 * next request until result mode is reached.
 */
using System.Collections.Generic;
using System;
using LitJson;
using arca;

using System.Linq;
using UnityEngine;

public class RALTENORSmithUI_Sell : RALTENORSmithUI_Base
{
	public enum eSellMode
	{
		None,
		Sell_Selection,			//판매 하기 선택 모드.
		Sell_Selection_Sorting,	//정렬 모드.		
		Sell_Popup_Confirm,//UIState.	
		Sell_Popup_Result,//UIState.	
	}
	/// <summary>
	/// Records the last mode passed to ChangeSellMode; only Sell_Selection, Sell_Popup_Confirm and
	/// Sell_Popup_Result change anything in the UI.
	/// </summary>
	[HideInInspector]
	public eSellMode m_CurrentState;

	public PAUILabel m_Label_ItemsToSellCount;
	public PAUILabel m_Label_AcquiredCrystal;
	public PAUILabel m_Label_ItemCount;

	public LMUIButtonImage m_Button_Sell;
	public LMUIButtonImage m_Button_Cancel;

	public LMHSmithUI_Confirm m_PopUp_SellConfirm;

	private int m_itemsCount = 0;	//아이템 최대 개수
	/// <summary>
	/// Cursor into m_matItemList during a sell chain; it goes back to 0 only through
	/// ChangeSellMode(Sell_Selection, true).
	/// </summary>
	private int m_sellingCount = 0;	//판매 을때 판매할 아이템 횟수.

	/// <summary>
	/// Replaces both lists with fresh empty ones, so it works whether or not they existed before;
	/// Clear below only empties lists that already exist.
	/// </summary>
	public void Initialize()
	{
		if (m_matItemInfoList != null)
		{
			m_matItemInfoList.Clear();
		}
		m_matItemInfoList = new List<MatItemInfo>();

		if (m_matItemList != null)
		{
			m_matItemList.Clear();
		}
		m_matItemList = new List<MaterialItem>();
	}

	public void Clear()
	{
		if (m_matItemList != null)
		{
			m_matItemList.Clear();
		}

		if (m_matItemInfoList != null)
		{
			m_matItemInfoList.Clear();
		}
	}

	//--------------------UI Open & Close-------------------------------------------------------------
	// Open UI
	public void OpenUI()
	{
		if (this.gameObject.activeSelf == true)
			return;

		this.gameObject.SetActive(true);
	}

	// Close UI
	public void CloseUI()
	{
		if (this.gameObject.activeSelf == false)
			return;

		// Switching to None only records the state, since no case in ChangeSellMode handles it, so
		// the clear flag has no effect here.
		ChangeSellMode(RALTENORSmithUI_Sell.eSellMode.None, true);
		this.gameObject.SetActive(false);
	}

	//---------------------Click logic.------------------------------
	private void OnButtonClick(GameObject sender)
	{
		// Dispatches on the clicked object's name; the AddRemove test is a prefix match so every
		// remover button on the material cells routes here.
		if (string.Compare(sender.name, "Button_Cancel") == 0)
		{
			LMHSubSceneGameUI.Instance.m_NewBlacksmith.SetSmithMainMenuMode(false);
		}
		else if (sender.name.StartsWith("Button_AddRemove"))
		{
			removeMaterialItem(sender);
			LMHSubSceneGameUI.Instance.m_Inventory.RemoveMaterialItem();
		}
		else if (string.Compare(sender.name, "Button_Sell") == 0)
		{
			// An empty selection shows a toast and stops before any mode change.
			if (m_matItemInfoList.Count <= 0)
			{
				LMHBattle.Instance.ShowToastMessage(PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "Toast_NoMaterialToSell"), 120f, 1.0f, 0.2f);
				return;
			}
			LMHBattle.Instance.OnCompleteToastMessage();

			LMHSubSceneGameUI.Instance.m_NewBlacksmith.SetSellConfirmMode(true);
		}
	}

	// Confirm PopUp에서 OK했을때 처리.
	public override void DoConfirmedAction()
	{
		// getMaterialItemList is inherited; when it returns false nothing is sent and the Sell
		// button stays enabled.
		if (!getMaterialItemList())
		{
			return;
		}
		// Disabling Sell before the first request keeps a second tap from starting another request
		// chain while one is running.
		m_Button_Sell.enabled = false;
		shopItem();
	}

	//-------------------------------------- UI Mode---------------------------------
	public void ChangeSellMode(eSellMode mode, bool bClear)
	{
		m_CurrentState = mode;
		switch (mode)
		{
			case eSellMode.Sell_Selection:
				{
					for (int i = 0; i < m_MaterialCells.Length; i++)
					{
						m_MaterialCells[i].gameObject.SetActive(true);
					}

					// With bClear every cell is hidden, the selection and both labels are zeroed
					// and the sell cursor goes back to 0, so the next sale starts from the first
					// entry.
					if (bClear == true)
					{
						for (int i = 0; i < m_MaterialCells.Length; i++)
						{
							m_MaterialCells[i].SetEnable(false);
						}

						m_matItemInfoList.Clear();
						setCountSellItems(0);
						setAmount_AcquiredCrystal(0);
						m_sellingCount = 0;

						LMHSubSceneGameUI.Instance.m_Inventory.RemoveMaterialItem();
					}

					m_Button_Sell.gameObject.SetActive(true);
					m_Button_Sell.enabled = true;
					m_Button_Cancel.gameObject.SetActive(true);
				}
				break;
			case eSellMode.Sell_Popup_Confirm:
				{
					m_Button_Sell.gameObject.SetActive(false);
					m_Button_Cancel.gameObject.SetActive(false);

					m_PopUp_SellConfirm.Open(this);

				}
				break;
			case eSellMode.Sell_Popup_Result:
				{
					m_Button_Sell.gameObject.SetActive(false);
					m_Button_Cancel.gameObject.SetActive(false);

					m_PopUp_SellConfirm.Close();

					PAGlobalUI.Instance.m_Messagebox.ShowMessageBox();
					PAGlobalUI.Instance.m_Messagebox.SetMessage(PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "Tag_SellItemSucessfully"));
					// Pressing OK on the result box calls closeResultPopup, which returns the
					// blacksmith to selection mode with clearing.
					PAGlobalUI.Instance.m_Messagebox.SetOneButtonMode(PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "Ok"), new LMHMessageBox.OnMessageBoxButtonClickDelegate(closeResultPopup));
				}
				break;
		}
	}

	void closeResultPopup()
	{
		LMHSubSceneGameUI.Instance.m_NewBlacksmith.SetSellSelectionMode(true);
	}


	//--------------------아이템---------------------------------------------
	public bool IsVendableItem( ItemInfo itemInfo )
	{
		// Checks run in this order against the account's own copy of the item: not owned, name_id
		// 0, the weapon equipped for boss mode, then locked; every refusal except the first shows
		// its own toast.
		ItemInfo ownedItem = PAGameDataManager.instance.GetCurrentAccount().AccountInventory.GetArcaItemByItemId(itemInfo.item_id);
		if (ownedItem == null)
		{
			return false;
		}

		if (ownedItem.name_id == 0u)
		{
			LMHBattle.Instance.ShowToastMessage(PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "Toast_NoSellNoEnc_IvoryTower"), 50f, 1f, 0.2f);
			return false;
		}

		if (ownedItem.item_id == LMHSubSceneGameUI.Instance.m_BossModeReady.EquipedWeaponId)
		{
			LMHBattle.Instance.ShowToastMessage(PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "Toast_NoSell_Equipped"), 50f, 1f, 0.2f);
			return false;
		}

		if (ownedItem.is_lock == true)
		{
			LMHBattle.Instance.ShowToastMessage(PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "Toast_NoSell_LockedItem"), 50f, 1f, 0.2f);
			return false;
		}

		return true;
	}
	//아이템을 추가할때.
	public override bool AddMaterialItem(LMHInvenUI_Cell cell)
	{
		bool bCheck = false;
		// The base result is returned as is, but the cells and count label are redrawn even when
		// the base refused the item.
		bCheck = base.AddMaterialItem( cell );

		setMaterialItems();
		setCountSellItems(m_matItemInfoList.Count);
		return bCheck;
	}

	//UI로부터 아이템 삭제 할때.
	private void removeMaterialItem(GameObject go)
	{
		// RealIndex of the cell holding the clicked button is used directly as a position in
		// m_matItemInfoList.
		int index = go.transform.parent.GetComponent<LMHInvenUI_Cell>().RealIndex;

		//Blacksmith는 몬스터 재료, 가비지 누적 가능.재료 판매가 있기 때문에 갯수 조정이 필요.
		ItemInfo checkMaterial = PAGameDataManager.instance.GetCurrentAccount().AccountInventory.GetArcaItemByItemId(m_matItemInfoList[index].matItem.item_id);

		if (checkMaterial == null)
			return;

		// Items with name_id 10000 or 10002 are stacks: one unit comes off and goes back to its
		// inventory cell. Each matching entry still above zero is decremented and the loop
		// continues; the first that reaches zero is removed and ends the loop. Other items are
		// removed whole, first match only.
		if ((checkMaterial.name_id == 10000u) ||
			(checkMaterial.name_id == 10002u))
		{
			for (int i = 0; i < m_matItemInfoList.Count; i++)
			{
				if (m_matItemInfoList[i].matItem.item_id == m_matItemInfoList[index].matItem.item_id)
				{
					m_matItemInfoList[i].matItem.item_amount--;

					if (m_matItemInfoList[i].matItem.item_amount <= 0)
					{
						LMHInvenUI_Cell targetcell = LMHSubSceneGameUI.Instance.m_Inventory.m_InvenUI.GetCelllbyRealIndex(m_matItemInfoList[index].realIndex);
						if (targetcell != null)
						{
							targetcell.IncreaseItemCount();
						}

						m_matItemInfoList.RemoveAt(i);
						break;
					}
					else
					{
						LMHInvenUI_Cell targetcell = LMHSubSceneGameUI.Instance.m_Inventory.m_InvenUI.GetCelllbyRealIndex(m_matItemInfoList[index].realIndex);
						if (targetcell != null)
						{
							targetcell.IncreaseItemCount();

						}
					}
				}
			}
		}
		else
		{
			for (int i = 0; i < m_matItemInfoList.Count; i++)
			{
				if (m_matItemInfoList[i].matItem.item_id == m_matItemInfoList[index].matItem.item_id)
				{
					m_matItemInfoList.RemoveAt(i);
					break;
				}
			}
		}

		setMaterialItems();
	}

	//----------------------설정--------------------------------------		
	private void setCountSellItems(int itemsToSellCount)
	{
		// Shows picked entries over m_itemsCount; for example, 3 picked of 40 gives "3/40".
		m_Label_ItemsToSellCount.text = string.Format("{0}/{1}", itemsToSellCount, m_itemsCount);
	}

	protected override void setMaterialItems()
	{
		// Cells past the end of the selection are disabled. Stacked items (name_id 10000 or 10002)
		// add price times amount, so a price of 30 and an amount of 4 add 120. Items below 10000
		// add their price once, and any other name_id adds nothing.
		ulong acquired_crystal = 0;

		int length = m_MaterialCells.Length;
		for (int i = 0; i < length; i++)
		{
			if (i < m_matItemInfoList.Count)
			{
				ItemInfo itemInfo = PAGameDataManager.instance.GetCurrentAccount().AccountInventory.GetArcaItemByItemId(m_matItemInfoList[i].matItem.item_id);

				if (itemInfo != null)
				{

					m_MaterialCells[i].SetEnable(true);

					//몬스터의 재료
					if (itemInfo.name_id == 10000u)
					{
						m_MaterialCells[i].Initialize(i, itemInfo, m_matItemInfoList[i].matItem.item_amount);

						if (itemInfo.selling_priceSpecified == true)
						{
							acquired_crystal += itemInfo.selling_price * m_matItemInfoList[i].matItem.item_amount;
						}
					}
					else if (itemInfo.name_id == 10002u)
					{
						m_MaterialCells[i].Initialize(i, itemInfo, m_matItemInfoList[i].matItem.item_amount);

						if (itemInfo.selling_priceSpecified == true)
						{
							acquired_crystal += itemInfo.selling_price * m_matItemInfoList[i].matItem.item_amount;
						}
					}
					else if (itemInfo.name_id < 10000u)
					{
						m_MaterialCells[i].SetEnable(true);
						// 월드,장비,소모품 : 팔레트정보가 없는경우.
						m_MaterialCells[i].Initialize(i, itemInfo);

						if (itemInfo.selling_priceSpecified == true)
						{
							acquired_crystal += itemInfo.selling_price;
						}
					}

					m_MaterialCells[i].SetEnable_Remover(true);
				}
			}
			else
			{				
				m_MaterialCells[i].SetEnable(false);
			}
		}

		//획득 크리스탈 설정.
		setAmount_AcquiredCrystal(acquired_crystal);
	}
	// Acquired crystal Number

	private void setAmount_AcquiredCrystal(ulong amount)
	{
		// The n0 format groups thousands without decimals, so 12345 reads "12,345" under an
		// English culture.
		m_Label_AcquiredCrystal.text = string.Format("{0:n0}", amount);
	}

	public void SetItemTotalCount(int nCount)
	{
		// Stored as the denominator for setCountSellItems; the label shows the count against the
		// server config's max_inventory_size, such as "(37/100)".
		m_itemsCount = nCount;

		m_Label_ItemCount.text = string.Format("({0}/{1})",nCount, PANetwork.Instance.GetConfigAckPacket().max_inventory_size);
	}

	/////network
    private void shopItem()
    {
        Debug.Log("item to sell : m_matItemList.Count = " + m_matItemList.Count + "-------------------------------------");

        for (int i = 0; i < m_matItemList.Count; i++)
        {
            Debug.Log("m_matItemList[" + i + "].item_id = " + m_matItemList[i].item_id);
            Debug.Log("m_matItemList[" + i + "].item_amount = " + m_matItemList[i].item_amount);
        }

        // Sends only the entry at m_sellingCount and lets onShopSellingItem send the rest, so at
        // most one sell request is in flight; the loop above only logs the list.
        PANetwork.Instance.GetShopNetwork().DoRequestSellItem2(
			m_matItemList[m_sellingCount].item_id, 
			m_matItemList[m_sellingCount].item_amount, 
			new PANetwork_Shop.OnShopSellingItemDelegate(onShopSellingItem) );
    }

    private void onShopSellingItem(ARCACLIENT_SHOP_SELLING_ITEM_ACK_PACKET ackPacket)
    {
		// On failure the text for a known code (empty for others) is logged with the numeric code,
		// and the chain stops with m_sellingCount left on the failed entry.
		if (ackPacket.result != eShopTradeResult.SUCCESS)
		{
			string msg = string.Empty;

			switch (ackPacket.result)
			{
				case eShopTradeResult.TRADE_FAIL:
					msg = PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "TradeFail");
					break;
				case eShopTradeResult.INVALID_CHAR_ID:
					msg = PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "InvalidCharId");
					break;
				case eShopTradeResult.NOT_ENOUGH_INVENTORY:
					msg = PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "InventoryFull");
					break;
				case eShopTradeResult.NOT_ENOUGH_MONEY:
					msg = PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "NotEnoughMoney");
					break;
			}

			PAGlobalUI.Instance.m_Messagebox.AddLogMessage(string.Format("{0} ({1})", msg, (int)ackPacket.result));
			return;
		}

        // On success the sold amount leaves the local inventory if the item is still there, and
        // the server's crystal total replaces the account's when the packet carries one.
        ulong i = m_matItemList[m_sellingCount].item_id;

        ItemInfo checkMaterial = PAGameDataManager.instance.GetCurrentAccount().AccountInventory.GetArcaItemByItemId(i);
        if (checkMaterial != null)
        {
            PAGameDataManager.instance.GetCurrentAccount().AccountInventory.RemoveItemByItemId(checkMaterial.item_id, m_matItemList[m_sellingCount].item_amount);
        }

        if (ackPacket.crystalsSpecified)
        {
            PAGameDataManager.instance.GetCurrentAccount().SetAccountCrystal(ackPacket.crystals);
        }

        // The cursor advances before the check: with 3 entries, the third success makes it 3,
        // which reaches Count and opens result mode; otherwise the next entry is requested.
        m_sellingCount++;

        if (m_sellingCount >= m_matItemList.Count)
        {
            LMHSubSceneGameUI.Instance.m_NewBlacksmith.SetSellResultMode(true);
        }
        else
        {
            PANetwork.Instance.GetShopNetwork().DoRequestSellItem2(m_matItemList[m_sellingCount].item_id, m_matItemList[m_sellingCount].item_amount, new PANetwork_Shop.OnShopSellingItemDelegate(onShopSellingItem));
        }
    }
}
