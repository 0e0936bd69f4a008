/*
 * Shows an inventory popup either to confirm selling an item or to report an enchant result.
 * ShowInventoryPopUp fills the sell layout from an item id. ShowInventoryPopUp_EnchantResult fills
 * the first cell and a description made of the item's name plus lines for account experience and
 * skill-level changes. Both return without showing anything unless the owner is an
 * LMHGameUI_Inventory, and HideInventoryPopUp deactivates the popup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LMHInvenUI_PopUp : MonoBehaviour 
{
	public enum eInvenPopUpType
	{
		SELL,
		ENCHANT_RESULT,
	}

	public eInvenPopUpType	m_InvenPopUpType;

	public LMHInvenUI_Cell[]    m_ItemCells;
	public PAUILabel	m_Label_Description;
	public PAUILabel	m_Label_Crystal;
	public PAUILabel[]	m_Label_ItemType;

	private LMHGameUI_Inventory m_owner;

	//---------------------------------
	public void ShowInventoryPopUp( LMHGameUI owner, eInvenPopUpType type, ulong itemId)
	{
		m_owner = owner as LMHGameUI_Inventory;
		if( m_owner == null) return;

		// ENCHANT_RESULT only activates the object here; its content comes from
		// ShowInventoryPopUp_EnchantResult.
		switch( type)
		{
		case eInvenPopUpType.SELL:
			initialize_Sell( itemId);
			break;
		case eInvenPopUpType.ENCHANT_RESULT:
			break;
		}

		gameObject.SetActive(true);
	}
	
	public void ShowInventoryPopUp_EnchantResult( LMHGameUI owner, arca.ItemInfo itemInfo, List<arca.ItemUpdateInfo> updateList)
	{
		m_owner = owner as LMHGameUI_Inventory;
		if( m_owner == null) return;
		// A null item also returns before anything is filled or shown.
		if( itemInfo == null) return;

		if( m_ItemCells[0] != null)	m_ItemCells[0].Initialize( 0, itemInfo);
		
		string strPopUpMessage = string.Empty;
		if( m_Label_Description != null)
		{
			strPopUpMessage = PAGameDataManager.instance.GetCurrentAccount().AccountInventory.GetItemName( itemInfo) ;
			// Each account-experience or skill update appends one line. Durability and
			// enchant-probability updates are skipped, and any other type adds nothing.
			if( updateList != null && updateList.Count > 0)
			{
				foreach( arca.ItemUpdateInfo iUpdateInfo in updateList)
				{
					if( iUpdateInfo.type == arca.ItemUpdateInfo.eItemInfoType.ACCOUNT_EXP)
					{
						strPopUpMessage = string.Format("{0}\n{1} [ffc018]+{2}[-]", strPopUpMessage, PADataManager.Instance.GetText( 
							PADataManager.PADataType.CommonText, "ACCOUNT_EXP"), iUpdateInfo.change_amount);
					}
					else if( iUpdateInfo.type == arca.ItemUpdateInfo.eItemInfoType.ITEM_DURABILITY)
					{
						continue;
					}
					else if( iUpdateInfo.type == arca.ItemUpdateInfo.eItemInfoType.ENCHANT_PROB)
					{
						continue;
					}
					else if( iUpdateInfo.type == arca.ItemUpdateInfo.eItemInfoType.SKILL_CODE)
					{
						// For a skill update, change_amount carries the new skill id. Its table
						// level is taken as the new level and one less as the old, so level 4
						// reads lv3 -> lv4. A level of 0 adds no line.
						UInt32 skillGroupID = Convert.ToUInt32( iUpdateInfo.change_amount);
						int iToSkillLevel = RALTENORDataTableManager.Instance.SkillTable.GetSkillData( skillGroupID).m_LEVEL;
						int iFromSkillLevel = iToSkillLevel -1;
						if( iFromSkillLevel < 0) iFromSkillLevel = 0;
						
						if( iFromSkillLevel < iToSkillLevel)
						{
							strPopUpMessage = string.Format("{0}\n{1} (lv{2} -> lv[ffc018]{3}[-])", strPopUpMessage, PADataManager.Instance.GetText(
								PADataManager.PADataType.CommonText, "Inven_SkillLevelUp"), iFromSkillLevel, iToSkillLevel);
						}
					}
				}
			}

			m_Label_Description.gameObject.SetActive(true);
			m_Label_Description.text = strPopUpMessage;
		}
		
		gameObject.SetActive(true);
	}

	public void HideInventoryPopUp()
	{
		gameObject.SetActive(false);
	}

	//-----------------------------------
	private void initialize_Sell( ulong itemId)
	{
		// If the item is not in the inventory nothing is filled, yet ShowInventoryPopUp still
		// activates the popup.
		arca.ItemInfo itemInfo = PAGameDataManager.instance.GetCurrentAccount().AccountInventory.GetArcaItemByItemId( itemId);
		if( itemInfo == null) return;
		
		RALTENORDataTable_Item.RALTENORItemData itemData = RALTENORDataTableManager.Instance.ItemTable.GetItemData( itemInfo.name_id);
		
		if( m_ItemCells[0] != null)	m_ItemCells[0].Initialize( 0, itemInfo);
		
		// The description needs the item-table entry. The crystal line shows the item's
		// selling_price with a leading plus.
		if( m_Label_Description != null && itemData != null)
		{
			m_Label_Description.text = string.Format("[{0}] {1}", 
			                                         PAGameDataManager.instance.GetCurrentAccount().AccountInventory.GetItemName( itemInfo), 
			                                         PADataManager.Instance.GetText( PADataManager.PADataType.CommonText, "Inven_SellItem"));
		}
		
		if( m_Label_Description != null)
		{
			m_Label_Crystal.text = string.Format( "+{0}", itemInfo.selling_price);
		}
	}
}
