/*
 * Runs the blacksmith screen, where the player inspects one selected inventory item and sells,
 * equips or enchants it. StartLMHGameUI and StopLMHGameUI open and close the shared inventory and
 * sound ducking, and initialize forces Normal mode. The inventory calls SetItemDetailInfo to
 * choose the target item, which the button handlers then act on, and SetMateiralItems to feed in
 * enchant materials. OnButtonClick dispatches on the clicked object's name, and
 * OnBackButtonPressed triggers those same buttons so the back key follows the same paths.
 * changeSmithMode switches layout sizes and inventory mode between Normal and Enchant.
 */
using UnityEngine;
using System.Collections.Generic;
using arca;

public class LMHGameUI_Blacksmith : LMHGameUI 
{
	public enum eSmithMode
	{
		None = 0,
		Normal,
		Enchant
	}
	
	/// <summary>
	/// Starts as None; changeSmithMode ignores a request for the current mode, so None lets the
	/// first switch to Normal apply its full layout.
	/// </summary>
	private eSmithMode				m_curSmithMode;
	public eSmithMode				CurSmithMode	{ get { return m_curSmithMode; } }
	
	public LMUIButtonScale			m_LMUIButtonScale_BackButton;
	public LMUIButtonImage			m_LMUIButtonImage_SellCancel;
	public LMUIButtonImage			m_LMUIButtonImage_EnchantModeCancel;
	public LMUIButtonImage			m_LMUIButtonImage_EnchantConfirmCancel;
	
	public LMUIButtonMessage		m_LMUIButtonMessage_EnchantResult;
	
	public GameObject				m_GO_Tip;
	public LMUIButtonMessage        m_LMUIButtonMessage_CloseTip;
	
	public PAUILabel				m_Label_CrystalCount;
	public PAUILabel				m_Label_ItemCount;
	
	public LMHInvenUI_Cell			m_ItemCell;
	public PAUILabel				m_Label_ItemOption2;
	
	public LMUIButtonImage			m_Button_Sell;
	public LMUIButtonImage			m_Button_Enchant;
	public LMUIButtonImage			m_Button_Equip;
	public LMUIButtonImage			m_Button_Enchant_Ok;
	
	public GameObject				m_GO_smith_normal;
	public GameObject				m_GO_smith_enchant;
	
	public UISprite					m_Sprite_Frame;
	public UISprite					m_Sprite_InnerFrame;
	public UISprite					m_Sprite_InnerFrameBg;
	public UISprite					m_Sprite_InnerBg;
	public LMHInvenUI_Materials		m_MaterialsEnchant;
	
	/// <summary>
	/// Item last chosen through SetItemDetailInfo; the sell, enchant and equip handlers read it
	/// directly, so a target must be set before those buttons are used.
	/// </summary>
	private ItemInfo				m_targetItemInfo;
	
	public LMHGameUI_Inventory		m_Inventory;
	
	/// <summary>
	/// Operation
	/// </summary>
	
	public override void StartLMHGameUI()
	{
		// The tip is hidden on every open so the first back press is not spent closing a tip left
		// over from the last visit.
		m_GO_Tip.SetActive(false);
		
		PASoundManager.Instance.StartDucking();
		LMHSubSceneGameUI.Instance.OpenInventory();
		
		initialize();
		
		LMHSceneGame.Instance.OnCompleteBattleChangeGameMode();
	}
	
	
	public override void StopLMHGameUI()
	{
		PASoundManager.Instance.FinishDucking();
		LMHSubSceneGameUI.Instance.CloseInventory();
		
		// Chosen materials are cleared on close so the next enchant session starts with an empty
		// materials panel.
		m_MaterialsEnchant.Clear();
	}
	
	private void initialize()
	{
		// Reset to None first; otherwise reopening while still in Normal would make
		// changeSmithMode return early and skip restoring the Normal layout.
		m_curSmithMode = eSmithMode.None;
		changeSmithMode(eSmithMode.Normal);
		
		if(m_Inventory != null)
		{
			m_Inventory.transform.localPosition = new Vector3(0, 0, 0);
			m_Inventory.Initialize();
			m_Inventory.RefreshInventory();
		}
		
		setCrystalCount();
	}
	
	
	/// <summary>
	/// Back is routed to the on-screen buttons in priority order: open tip first, then in Enchant
	/// the result popup, another popup, or leaving the mode; in Normal an open popup, else leaving
	/// the screen. Every path returns true.
	/// </summary>
	public override bool OnBackButtonPressed ()
	{
		if(m_GO_Tip.activeSelf)
		{
			m_LMUIButtonMessage_CloseTip.OnClick();
		}
		else if(m_curSmithMode == eSmithMode.Enchant)
		{
			if(m_Inventory.m_PopUp_EnchantResult.gameObject.activeSelf)
				m_LMUIButtonMessage_EnchantResult.OnClick();
			else if(m_Inventory.IsOpenedPopUp())
				m_LMUIButtonImage_EnchantConfirmCancel.OnClick();
			else
				m_LMUIButtonImage_EnchantModeCancel.OnClick();
		}
		else
		{
			if(m_Inventory.IsOpenedPopUp())
				m_LMUIButtonImage_SellCancel.OnClick();
			else
				m_LMUIButtonScale_BackButton.OnClick();
		}
		
		return true;
	}
	
	
	/// <summary>
	/// ButtonEvent
	/// </summary>
	
	private void OnButtonClick(GameObject sender)
	{
		// Remove buttons on material cells share a name prefix, so this case matches with
		// StartsWith rather than an exact name.
		if( sender.name.StartsWith("Button_AddRemove") )
		{
			removeMaterialItem(sender);	
		}
		else if( string.Compare(sender.name, "Button_Back") == 0 )
		{
			// In either mode Back closes an open inventory popup first; only with no popup open
			// does it leave Enchant for Normal, or leave the blacksmith for Battle_Normal.
			if( m_curSmithMode == eSmithMode.Enchant )
			{
				if( m_Inventory.IsOpenedPopUp() )
				{
					m_Inventory.ClosePopUp();
				}
				else
				{
					changeSmithMode(eSmithMode.Normal);
					m_Inventory.RefreshInventory();
				}
			}
			else if( m_curSmithMode == eSmithMode.Normal )
			{
				if( m_Inventory.IsOpenedPopUp() )
				{
					m_Inventory.ClosePopUp();
				}
				else
				{
					LMHSceneGame.Instance.ChangeGameMode(LMHSceneGame.eGameMode.Battle_Normal);
					
				}
			}
		}
		else if( string.Compare(sender.name, "Button_Sell") == 0 )
		{
			// Selling is refused for a name_id of 0 or for the item whose id equals the equipped
			// weapon id, the same two cases setButtonState_Sell dims.
			if( m_targetItemInfo.name_id == 0 )
			{
            	LMHBattle.Instance.ShowToastMessage(PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "Toast_NoSellNoEnc_IvoryTower"), 100.0f, 1.0f, 0.2f);
				return;
			}
			
			if( m_targetItemInfo.item_id == LMHSubSceneGameUI.Instance.m_BossModeReady.EquipedWeaponId )
			{
            	LMHBattle.Instance.ShowToastMessage(PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "Toast_NoSell_Equipped"), 100.0f, 1.0f, 0.2f);
				return;
			}
			
			m_Inventory.OpenPopUp_Sell();
		}
		else if( string.Compare(sender.name, "Button_Enchant") == 0 )
		{
			if(m_targetItemInfo.name_id == 0)
			{
            	LMHBattle.Instance.ShowToastMessage(PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "Toast_NoSellNoEnc_IvoryTower"), 100.0f, 1.0f, 0.2f);
				return;
			}
			
			// name_id 10000 and 10002 are refused with the Toast_NoEnchant_Scroll text;
			// Button_Equip refuses the same two ids.
			if(m_targetItemInfo.name_id == 10000 || m_targetItemInfo.name_id == 10002)
			{
            	LMHBattle.Instance.ShowToastMessage(PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "Toast_NoEnchant_Scroll"), 100.0f, 1.0f, 0.2f);
				return;
			}
			
			
			// The mode is switched before RefreshInventory so the inventory redraws in its enchant
			// mode.
			changeSmithMode(eSmithMode.Enchant);
			m_Inventory.RefreshInventory();
			
			LMHBattle.Instance.ShowToastMessage(PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "Toast_Enchant"), 50.0f, 1.0f, 0.2f);
		}
		else if( string.Compare(sender.name, "Button_Equip") == 0 )
		{
			if( m_targetItemInfo.name_id == 10000 || m_targetItemInfo.name_id == 10002 )
			{
            	LMHBattle.Instance.ShowToastMessage(PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "Toast_NoEquip_Scroll"), 100.0f, 1.0f, 0.2f);
				return;
			}
			
			if( m_targetItemInfo.item_id == LMHSubSceneGameUI.Instance.m_BossModeReady.EquipedWeaponId )
			{
            	LMHBattle.Instance.ShowToastMessage(PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "Toast_AlreadyEquipped"), 100.0f, 1.0f, 0.2f);
				return;
			}
			
			// The equip choice is saved over the network first; the local equipped weapon changes
			// only in onSaveUserSettingComplete.
			PANetwork.Instance.GetUserSettingNetwork().DoRequestSaveUserSetting_ChangeEquip(m_targetItemInfo.item_id, onSaveUserSettingComplete);
		}
		else if( string.Compare(sender.name, "Button_Enchant_Ok") == 0 )
		{
			// At least one material must be chosen before the enchant confirmation popup opens;
			// opening it ends the enchant toast.
			if(m_Inventory.m_InvenUI.MatItemInfoList.Count <= 0)
			{
            	LMHBattle.Instance.ShowToastMessage(PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "Toast_NoMaterial"), 120.0f, 1.0f, 0.2f);
				return;
			}
			
			m_Inventory.OpenPopUp_Enchant();
			
			LMHBattle.Instance.OnCompleteToastMessage();
		}
		else if( string.Compare(sender.name, "Button_Enchant_Cancel") == 0 )
		{
			changeSmithMode(eSmithMode.Normal);
			m_Inventory.RefreshInventory();
			
			LMHBattle.Instance.OnCompleteToastMessage();
		}
		else if( sender.name == "Button_Tip" )
		{
			m_GO_Tip.SetActive(true);
		}
		else if( sender.name == "Button_CloseTip" )
		{
			m_GO_Tip.SetActive(false);
		}
	}
	
	
	
	public void RefreshBlackSmith(int idx)
	{
		setCrystalCount();
	}
	
	
	/// <summary>
	/// callback
	/// </summary>
	private void onSaveUserSettingComplete()
	{
		// Runs after the save completes: records the new equipped weapon, redraws the inventory,
		// then reloads details for the equipped id, which re-dims Sell and Equip for that item.
		LMHSubSceneGameUI.Instance.m_BossModeReady.ChangeEquipedWeapon(m_targetItemInfo.item_id);
		
		m_Inventory.RefreshInventory();
		SetItemDetailInfo(LMHSubSceneGameUI.Instance.m_BossModeReady.EquipedWeaponId);
	}
	
	
	private void setCrystalCount()
	{
		if(m_Label_CrystalCount != null)
			m_Label_CrystalCount.text = string.Format("{0:n0}", PAGameDataManager.instance.GetCurrentAccount().AccountCrystal);
	}
	
	
	/// <summary>
	/// smith mode
	/// </summary>
	
	
    private void changeSmithMode(eSmithMode mode)
	{
		// Repeated requests for the current mode do nothing, so the layout and inventory mode are
		// only rebuilt on a real change.
		if(m_curSmithMode == mode)
			return;
		
		m_curSmithMode = mode;
		switch(mode)
		{
			case eSmithMode.Normal:
				
			m_ItemCell.SetEnable_PrevExp(false);
            m_ItemCell.SetExpLabel(m_targetItemInfo);
			
			// Hard-coded Normal layout; the Enchant case uses larger frame heights, moves the
			// count label from y -260 to -394, sets inventory height 4 instead of 5 and lowers the
			// inventory by 140.
			m_Sprite_Frame.height = 364;
			m_Sprite_InnerFrame.height = 289;
			m_Sprite_InnerFrameBg.height = 268;
			m_Sprite_InnerBg.height = 154;
			
			m_Label_ItemCount.transform.localPosition = new Vector3(311, -260, 0);
			
			m_GO_smith_normal.SetActive(true);
			m_GO_smith_enchant.SetActive(false);
			
			m_Inventory.ChangeInventory_NormalMode();
			m_Inventory.ChangeInventoryHeight(5);
			
			m_Inventory.transform.parent.localPosition = new Vector3(0, 0, 0);
			
			break;
			
			case eSmithMode.Enchant:
			
			m_ItemCell.SetEnable_PrevExp(true);
            // Null materials start the expected-exp preview with nothing chosen; SetMateiralItems
            // later passes the real list.
            m_ItemCell.SetExpectedExp(m_targetItemInfo, null);
			
			m_Sprite_Frame.height = 500;
			m_Sprite_InnerFrame.height = 386-58;
			m_Sprite_InnerFrameBg.height = 307;
			m_Sprite_InnerBg.height = 167;
			
			m_Label_ItemCount.transform.localPosition = new Vector3(311, -394, 0);
			
			m_GO_smith_normal.SetActive(false);
			m_GO_smith_enchant.SetActive(true);
			m_MaterialsEnchant.Initialize();
			
			m_Inventory.ChangeInventory_EnchantMode();
			m_Inventory.ChangeInventoryHeight(4);
			
			m_Inventory.transform.parent.localPosition = new Vector3(0, -140.0f, 0);
			
			// The Ok button is dimmed or lit from the current material list as soon as Enchant
			// opens.
			changeButtonState_EnchantOk();
			break;
		}
	}
	
	
	/// <summary>
	/// Unlike the Button_Back and Button_Enchant_Cancel paths, this returns to Normal without
	/// calling RefreshInventory.
	/// </summary>
	public void FinishEnchantMode()
	{
		changeSmithMode(eSmithMode.Normal);
	}
	
	
	/// <summary>
	/// Material
	/// </summary>
	
	private void removeMaterialItem(GameObject go)
	{
		// Assumes the remove button sits directly under an LMHInvenUI_Cell whose parent holds
		// LMHInvenUI_Materials; the cell's RealIndex picks the entry in that panel's list.
		int cellIndex = go.transform.parent.GetComponent<LMHInvenUI_Cell>().RealIndex;
		
		m_Inventory.RemoveMaterialItem( 
			go.transform.parent.parent.GetComponent<LMHInvenUI_Materials>().MatItemInfoList[cellIndex] );
	}
	
	
	/// <summary>
	/// show item info
	/// </summary>
	/// <param name="itemId"></param>
	
	public void SetItemDetailInfo(ulong itemId)
	{
		// An unknown id leaves the target null and returns before the cell and the button states
		// are touched.
		m_targetItemInfo = PAGameDataManager.instance.GetCurrentAccount().AccountInventory.GetArcaItemByItemId(itemId);
        if (m_targetItemInfo == null)
			return ;
		
		if(m_ItemCell != null)
		{
			m_ItemCell.Initialize(0, m_targetItemInfo);
			
			// The extra option label shows the Toast_NoSellNoEnc_IvoryTower text for a weapon with
			// item_id 0 and item text for scroll name_ids 10000 and 10002; otherwise it is hidden.
			// With no inventory type given, the option state is left as it was.
			if( m_targetItemInfo.inventory_typeSpecified ) // Inventory-Or-Scroll
			{
				if( m_targetItemInfo.inventory_type == ItemInfo.eInventoryType.WEAPON )
				{
					if( m_targetItemInfo.item_id == 0) // 기본무기는 옵션 없음.
					{
						m_ItemCell.SetEnable_Options(true);
						m_Label_ItemOption2.gameObject.SetActive(true);
						m_Label_ItemOption2.text = PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "Toast_NoSellNoEnc_IvoryTower");
					}
					else
					{
						m_ItemCell.SetEnable_Options(true);
						m_Label_ItemOption2.gameObject.SetActive(false);
					}
				}
				else if( m_targetItemInfo.inventory_type == ItemInfo.eInventoryType.SCROLL )
				{
					m_ItemCell.SetEnable_Options(true);
					if( m_targetItemInfo.name_id == 10000 )
					{
						m_Label_ItemOption2.gameObject.SetActive(true);
						m_Label_ItemOption2.text = PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "ItemInfo_10000");
					}
					else if( m_targetItemInfo.name_id == 10002 )
					{
						m_Label_ItemOption2.gameObject.SetActive(true);
						m_Label_ItemOption2.text = PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "ItemInfo_10002");
					}
					else
					{
						m_Label_ItemOption2.gameObject.SetActive(false);
					}
				}
			}
			
			// The exp bar is shown only when exp is given and the item is neither a scroll nor
			// item_id 0.
			if(m_targetItemInfo.item_expSpecified)
			{
				if( m_targetItemInfo.inventory_type == ItemInfo.eInventoryType.SCROLL )
				{
					m_ItemCell.SetEnable_Exp(false);
				}
				else if(m_targetItemInfo.item_id == 0) // 기본무기는 진화 게이지 없음.
				{
					m_ItemCell.SetEnable_Exp(false);
				}
				else
				{
					m_ItemCell.SetEnable_Exp(true);
				}
			}
			else
			{
				m_ItemCell.SetEnable_Exp(false);
			}
		}
		
		// All three button states are recomputed after each selection so dimming always follows
		// the current target.
		setButtonState_Sell(m_targetItemInfo);
		setButtonState_Enchant(m_targetItemInfo);
		setButtonState_Equip(m_targetItemInfo);
	}
	
	
	public void SetItemTotalCount(int nCount)
	{
		// Shows current over maximum inventory size from the server config, for example 12 items
		// of 100 as "(12/100)".
		m_Label_ItemCount.text = string.Format("({0}/{1})", nCount, PANetwork.Instance.GetConfigAckPacket().max_inventory_size);
	}
	
	
	private void setButtonState_Sell(ItemInfo itemInfo)
	{
		// Only the sprite alpha changes here, 0.3 dimmed and 1.0 lit; OnButtonClick makes its own
		// checks when the button is pressed.
		if( itemInfo.name_id == 0 )
        {
            m_Button_Sell.gameObject.GetComponent<UISprite>().alpha = 0.3f;
        }
		else if( itemInfo.item_id == LMHSubSceneGameUI.Instance.m_BossModeReady.EquipedWeaponId )
		{
			m_Button_Sell.gameObject.GetComponent<UISprite>().alpha = 0.3f;
		}
		else
		{
			m_Button_Sell.gameObject.GetComponent<UISprite>().alpha = 1.0f;
		}
	}
	
	
	private void setButtonState_Enchant(ItemInfo itemInfo)
	{
		// Enchant is lit only when the flag is both present and true; a missing flag counts as not
		// enchantable.
		if(itemInfo.is_enchantableSpecified)
		{
			if(itemInfo.is_enchantable)
			{
				setEnable_Enchant(true);
			}
			else
			{
				setEnable_Enchant(false);
			}
		}
		else
		{
			setEnable_Enchant(false);
		}
	}
	
	
	private void setEnable_Enchant(bool bEnable)
	{
		if(bEnable)
		{
			m_Button_Enchant.gameObject.GetComponent<UISprite>().alpha = 1.0f;
		}
		else
		{
			m_Button_Enchant.gameObject.GetComponent<UISprite>().alpha = 0.3f;
		}
	}
	
	
	private void setButtonState_Equip(ItemInfo itemInfo)
	{
		// Equip is lit only for a weapon that is not the currently equipped one; non-weapons and
		// items without a type are dimmed.
		if(itemInfo.inventory_typeSpecified)
		{
			if( itemInfo.inventory_type == ItemInfo.eInventoryType.WEAPON )
			{
				if(itemInfo.item_id == LMHSubSceneGameUI.Instance.m_BossModeReady.EquipedWeaponId)
				{
					setEnable_Equip(false);
				}
				else
				{
					setEnable_Equip(true);
				}
			}
			else
			{
				setEnable_Equip(false);
			}
		}
		else
		{
			setEnable_Equip(false);
		}
	}
	
	private void setEnable_Equip(bool bEnable)
	{
		if(bEnable)
		{
			m_Button_Equip.gameObject.GetComponent<UISprite>().alpha = 1.0f;
		}
		else
		{
			m_Button_Equip.gameObject.GetComponent<UISprite>().alpha = 0.3f;
		}
	}
	
	
	private void changeButtonState_EnchantOk()
	{
		// With a null list the Ok button keeps whatever alpha it had.
		if(m_Inventory.m_InvenUI.MatItemInfoList == null)
			return;
		
		if(m_Inventory.m_InvenUI.MatItemInfoList.Count <= 0)
		{
			m_Button_Enchant_Ok.gameObject.GetComponent<UISprite>().alpha = 0.3f;
		}
		else
		{
			m_Button_Enchant_Ok.gameObject.GetComponent<UISprite>().alpha = 1.0f;
		}
	}
	
	
	public void SetMateiralItems(List<LMHInvenUI.MatItemInfo> matItemInfoList)
	{
		// Called by the inventory whenever the material choice changes; it refreshes the materials
		// panel, the expected-exp preview and the Ok button together.
		if(m_targetItemInfo == null || matItemInfoList == null || matItemInfoList.Count < 0)
			return ;
		
		m_MaterialsEnchant.SetMaterialItems(matItemInfoList);
		
		m_ItemCell.SetExpectedExp(m_targetItemInfo, matItemInfoList);
		
		changeButtonState_EnchantOk();
	}
}
