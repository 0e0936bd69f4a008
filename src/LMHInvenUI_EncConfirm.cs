/*
 * Fills and shows an enchant confirmation popup for a target item and its chosen materials.
 * ShowInventoryPopUp looks up the target and each material in the current account's inventory,
 * fills one cell per material, sums their crystal cost and compares it with the account's crystals
 * to set IsEnable and the info text. The popup opens only for an owner that is an
 * LMHGameUI_Inventory. HideInventoryPopUp just deactivates the object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LMHInvenUI_EncConfirm : MonoBehaviour
{
	/// <summary>
	/// One material slot: an item cell plus an optional type label.
	/// </summary>
	[Serializable]
	public class EncCell {
		public LMHInvenUI_Cell	m_ItemCell;
		public PAUILabel	m_Label_Type;
	}
	public EncCell[]	m_EncCell;
	public PAUILabel	m_Label_Description;
	public PAUILabel	m_Label_Crystal;
	public PAUILabel	m_Label_Info;

	//----------------------------------
	private LMHGameUI_Inventory m_owner;

	/// <summary>
	/// Set by each ShowInventoryPopUp call: true when the account holds at least the summed crystal
	/// cost, equal amounts included.
	/// </summary>
	private bool m_isEnable;
	public bool IsEnable{
		get { return m_isEnable;}
	}
	//---------------------------------------
		public void ShowInventoryPopUp( LMHGameUI owner , ulong targetItemId, List<LMHInvenUI.MatItemInfo> matItemInfoList)
	{
		// An owner that is not an LMHGameUI_Inventory makes the call return before anything is
		// filled or shown.
		m_owner = owner as LMHGameUI_Inventory;
		if( m_owner == null) return;
	
		// The description changes only when both the target item and its item-table entry are
		// found; otherwise the label keeps its previous text.
		if( m_Label_Description != null)
		{
			arca.ItemInfo itemInfo = PAGameDataManager.instance.GetCurrentAccount().AccountInventory.GetArcaItemByItemId( targetItemId);
			if( itemInfo != null)
			{
				RALTENORDataTable_Item.RALTENORItemData itemData = RALTENORDataTableManager.Instance.ItemTable.GetItemData( itemInfo.name_id);
				if( itemData != null)
				{
					m_Label_Description.text = string.Format("[{0}] {1}", 
						PAGameDataManager.instance.GetCurrentAccount().AccountInventory.GetItemName(itemInfo),
						PADataManager.Instance.GetText( PADataManager.PADataType.CommonText, "EnchantItem"));
				}
			}
		}
		
		ulong	requiredCrystal = 0;
		// Cells past the material count are disabled, so 2 materials with 4 cells leave only cells
		// 0 and 1 on. A material missing from the inventory leaves its cell as it was and adds no
		// cost.
		for( int i=0; i<m_EncCell.Length; i++)
		{
			if( i >= matItemInfoList.Count)
			{
				m_EncCell[i].m_ItemCell.SetEnable( false);

				if( m_EncCell[i].m_Label_Type != null) 	m_EncCell[i].m_Label_Type.gameObject.SetActive(false);
			}
			else
			{
				arca.ItemInfo	itemInfo = PAGameDataManager.instance.GetCurrentAccount().AccountInventory.GetArcaItemByItemId( matItemInfoList[i].matItem.item_id);
				if( itemInfo != null)
				{
					m_EncCell[i].m_ItemCell.SetEnable(true);
					
					// Ids 10000 and 10002 show their amount and the SCROLL label. Other ids below
					// 10000 show the WEAPON label and no amount. Any other id gets an enabled cell
					// that is not initialized here.
					if( itemInfo.name_id == 10000) //강화의 두루마리
					{
						m_EncCell[i].m_ItemCell.Initialize( i, itemInfo, matItemInfoList[i].matItem.item_amount);
						
						if( m_EncCell[i].m_Label_Type != null)
						{
							m_EncCell[i].m_Label_Type.gameObject.SetActive(true);
							m_EncCell[i].m_Label_Type.text = PADataManager.Instance.GetText( PADataManager.PADataType.CommonText, "SCROLL");
						}
					}
					else if( itemInfo.name_id == 10002) //특별강화의 두루마리
					{
						m_EncCell[i].m_ItemCell.Initialize( i, itemInfo, matItemInfoList[i].matItem.item_amount);
						
						if( m_EncCell[i].m_Label_Type != null)
						{
							m_EncCell[i].m_Label_Type.gameObject.SetActive(true);
							m_EncCell[i].m_Label_Type.text = PADataManager.Instance.GetText( PADataManager.PADataType.CommonText, "SCROLL");
						}
					}
					else if( itemInfo.name_id < 10000)
					{
						m_EncCell[i].m_ItemCell.SetEnable(true);
						m_EncCell[i].m_ItemCell.Initialize( i, itemInfo);
						
						if( m_EncCell[i].m_Label_Type != null)
						{
							m_EncCell[i].m_Label_Type.gameObject.SetActive(true);
							m_EncCell[i].m_Label_Type.text = PADataManager.Instance.GetText( PADataManager.PADataType.CommonText, "WEAPON");
						}
					}
				
					// Every found material with an enchant_cost adds cost times amount, whatever
					// its id: cost 50 with amount 3 adds 150.
					if( itemInfo.enchant_costSpecified)
						requiredCrystal += itemInfo.enchant_cost * matItemInfoList[i].matItem.item_amount;
				}
			}
		}
		// When crystals fall short, the crystal text gets a red color tag and the info text
		// switches to the not-enough message.
		if( PAGameDataManager.instance.GetCurrentAccount().AccountCrystal >= requiredCrystal)
		{
			m_isEnable = true;
			if( m_Label_Crystal != null)
				m_Label_Crystal.text = string.Format( "{0:n0} / {1:n0}", requiredCrystal, PAGameDataManager.instance.GetCurrentAccount().AccountCrystal);
			m_Label_Info.text = PADataManager.Instance.GetText( PADataManager.PADataType.CommonText, "EncConfirm_Normal");
		}
		else
		{
			m_isEnable = false;
			if( m_Label_Crystal != null)
				m_Label_Crystal.text = string.Format("[ff0000]{0:n0} / {1:n0}", requiredCrystal, PAGameDataManager.instance.GetCurrentAccount().AccountCrystal);
			m_Label_Info.text = PADataManager.Instance.GetText( PADataManager.PADataType.CommonText, "EncConfirm_NotEnough");
		}
		// Activated only after all labels are filled.
		gameObject.SetActive(true);
	}

	public void HideInventoryPopUp()
	{
		gameObject.SetActive(false);
	}
}
