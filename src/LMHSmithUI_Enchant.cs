/*
 * Runs the enchant panel of the smith screen: it shows a target item, collects material items
 * picked from the inventory, totals their crystal cost and sends the enchant request. In this
 * class m_CurrentState is written only by ChangeEnchantMode and decides what button and cell taps
 * mean, while the tap handlers ask the blacksmith controller for mode changes. Material picks live
 * in the base-class lists: AddMaterialItem and removeMaterialItem edit them, then setMaterialItems
 * redraws the cells, the cost and the exp preview. DoConfirmedAction sends the request, and
 * onShopEnchantItem updates account data and keeps the results for the result popup.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using arca;

public class LMHSmithUI_Enchant : RALTENORSmithUI_Base
{
    /// <summary>
    /// ChangeEnchantMode has a layout for Enchant_Ready, Enchant_Selection and the two popup
    /// values; None and both Sorting values fall into its default branch, which hides both buttons,
    /// the enchant group and both popups.
    /// </summary>
    public enum eEnchantMode
    {
        None = 0,
        Enchant_Ready,
        Enchant_Selection,
        Enchant_Ready_Sorting,
        Enchant_Selection_Sorting,
        Enchant_Popup_Confirm,
        Enchant_Popup_Result,
    }

    /// <summary>
    /// Read by OnButtonClick and ClickItemCell to decide what a tap means; in this class only
    /// ChangeEnchantMode writes it.
    /// </summary>
    [HideInInspector] public LMHSmithUI_Enchant.eEnchantMode m_CurrentState;

    /// <summary>
    /// Cell showing the target item; its lock menu is turned off when a lock request is sent and
    /// turned back on by a RESULT_OK reply in OnItemLockComplete.
    /// </summary>
    public LMHInvenUI_Cell          m_ItemCell;
    
    /// <summary>
    /// Text comes from SetItemTotalCount; its position is moved per mode in ChangeEnchantMode.
    /// </summary>
    public PAUILabel                m_Label_ItemCount;
    public PAUILabel                m_Label_ItemOption2;

    public LMUIButtonImage          m_Button_Enchant;
    public LMUIButtonImage          m_Button_Equip;
    public LMUIButtonImage          m_Button_Cancel;

    public GameObject               m_GO_Enchant;
    public LMUIButtonImage          m_Button_EnchantOk;

    /// <summary>
    /// ChangeEnchantMode sets these three heights per mode: 332/281/259 in ready mode and
    /// 350/300/278 in selection mode, giving room for the material row.
    /// </summary>
    public UISprite                 m_Sprite_Frame;
    public UISprite                 m_Sprite_InnerFrame;
    public UISprite                 m_Sprite_InnerFrameBg;

    /// <summary>
    /// Written only by setAmount_RequiredCrystal.
    /// </summary>
    public PAUILabel                m_Label_RequiredCrystal;

    /// <summary>
    /// Opened with this panel as its argument in Enchant_Popup_Confirm mode; DoConfirmedAction
    /// below is this class's override that carries out the enchant.
    /// </summary>
    public LMHSmithUI_Confirm       m_PopUp_EnchantConfirm;
    public LMHSmithUI_EnchantResult m_PopUp_EnchantResult;

    public AudioClip                m_AudioClip_EnchantSuccess;

    /// <summary>
    /// Item shown in m_ItemCell and sent as the enchant target; replaced by SetItemDetailInfo when
    /// the id is found, and by a successful lock reply that carries item data.
    /// </summary>
    private ItemInfo                        m_targetItemInfo;

    /// <summary>
    /// Both are set by a successful enchant reply and read by the result popup through the
    /// properties below; they keep the last reply's values until the next success.
    /// </summary>
    private ItemInfo                        m_enchantedItemInfo;
    private List<ItemUpdateInfo>            m_updateList;
    
    public ItemInfo TargetItemInfo          { get { return m_targetItemInfo; } }

    public ItemInfo EnchantedItemInfo       { get { return m_enchantedItemInfo; } }

    public List<ItemUpdateInfo> UpdateList  { get { return m_updateList; } }

    /// <summary>
    /// Creates fresh empty material lists; clearing any old list first means other code still
    /// holding the old reference also sees it empty.
    /// </summary>
    public void Initialize()
    {
        if (m_matItemInfoList != null)
        {
            m_matItemInfoList.Clear();
        }
        m_matItemInfoList = new List<RALTENORSmithUI_Base.MatItemInfo>();

        if (m_matItemList != null)
        {
            m_matItemList.Clear();
        }
        m_matItemList = new List<MaterialItem>();
    }

    /// <summary>
    /// Empties the lists in place without replacing them; a list that is still null, as before
    /// Initialize, is skipped.
    /// </summary>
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

    /// <summary>
    /// Does nothing when already shown.
    /// </summary>
    public void OpenUI()
    {
        if (gameObject.activeSelf)
        {
            return;
        }

        gameObject.SetActive(true);

        // A zero amount always takes the plain, uncoloured branch of setAmount_RequiredCrystal.
        setAmount_RequiredCrystal(0);

        // If the equipped weapon id is not in the inventory, SetItemDetailInfo returns early and
        // the previous target stays shown.
        SetItemDetailInfo(LMHSubSceneGameUI.Instance.m_BossModeReady.EquipedWeaponId);
    }

    public void CloseUI()
    {
        // The mode is reset to None even when the panel is already hidden, so buttons and popups
        // end up closed either way; bClear only matters for Enchant_Selection.
        ChangeEnchantMode(eEnchantMode.None, true);

        if (!gameObject.activeSelf)
        {
            return;
        }
        gameObject.SetActive(false);
    }
    
    #region eventhandler
    /// <summary>
    /// Dispatches on the tapped object's name; each branch either shows a toast and returns, or
    /// hands the work to the network layer or the blacksmith controller.
    /// </summary>
    private void OnButtonClick(GameObject sender)
    {
        if (string.Compare(sender.name, "btn_lock") == 0)
        {
            // This check reads the blacksmith controller's state, not m_CurrentState, so the lock
            // cannot be toggled while the controller is in its enchant selection mode.
            if (LMHSubSceneGameUI.Instance.m_NewBlacksmith.CurrentState == LMHGameUI_NewBlacksmith.eBlacksmithMode.Enchant_Selection)
            { 
                LMHBattle.Instance.ShowToastMessage(PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "Toast_CantChangeLockInEnchanting"), 100f, 1f, 0.2f);
                return;
            }
			// The request asks for the opposite of the current is_lock value; only a RESULT_OK
			// reply in OnItemLockComplete turns the lock menu back on.
			if ( m_targetItemInfo != null && m_targetItemInfo.is_lockSpecified )
			{
                m_ItemCell.SetEnable_LockMenu(false);

                PANetwork.Instance.GetInventoryNetwork().DoRequestItemLock(m_targetItemInfo.item_id, (!m_targetItemInfo.is_lock), OnItemLockComplete);
			}
		}
        else if (string.Compare(sender.name, "Button_Equip") == 0)
        {
            // Items with name_id 10000 or 10002 and the weapon already equipped are refused here;
            // otherwise the server saves the change and onSaveUserSettingComplete updates the
            // local state.
            if (m_targetItemInfo.name_id == 10000 || m_targetItemInfo.name_id == 10002)
            {
                LMHBattle.Instance.ShowToastMessage(PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "Toast_NoEquip_Scroll"), 100f, 1f, 0.2f);
                return;
            }

            if (m_targetItemInfo.item_id == LMHSubSceneGameUI.Instance.m_BossModeReady.EquipedWeaponId)
            {
                LMHBattle.Instance.ShowToastMessage(PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "Toast_AlreadyEquipped"), 100f, 1f, 0.2f);
                return;
            }
            PANetwork.Instance.GetUserSettingNetwork().DoRequestSaveUserSetting_ChangeEquip(m_targetItemInfo.item_id, onSaveUserSettingComplete);
        }
        else if (string.Compare(sender.name, "Button_Cancel") == 0)
        {
            LMHSubSceneGameUI.Instance.m_NewBlacksmith.SetEnchantReadyMode(true);
        }
        else if (string.Compare(sender.name, "Button_Enchant") == 0)
        {
            // The same button means different things: in Enchant_Ready it moves to material
            // selection, in Enchant_Selection it opens the confirm step, and any other mode
            // ignores the tap.
            switch (m_CurrentState)
            {
                case LMHSmithUI_Enchant.eEnchantMode.Enchant_Ready:
                    {
                        // name_id 0 is refused with the same text SetItemDetailInfo puts on the
                        // option label for an ITEM whose item_id is 0.
                        if (m_targetItemInfo.name_id == 0)
                        {
                            LMHBattle.Instance.ShowToastMessage(PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "Toast_NoSellNoEnc_IvoryTower"), 100f, 1f, 0.2f);
                            return;
                        }

                        if (m_targetItemInfo.name_id == 10000 || m_targetItemInfo.name_id == 10002)
                        {
                            LMHBattle.Instance.ShowToastMessage(PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "Toast_NoEnchant_Scroll"), 100f, 1f, 0.2f);
                            return;
                        }

                        LMHSubSceneGameUI.Instance.m_NewBlacksmith.SetEnchantSelectionMode(true);
                        LMHBattle.Instance.ShowToastMessage(PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "Toast_Enchant"), 50f, 1f, 0.2f);
                    }
                    break;
                case LMHSmithUI_Enchant.eEnchantMode.Enchant_Selection:
                    {
                        // At least one material entry must be picked before the confirm mode is
                        // requested.
                        if (m_matItemInfoList.Count <= 0)
                        {
                            LMHBattle.Instance.ShowToastMessage(PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "Toast_NoMaterial"), 120f, 1f, 0.2f);
                            return;
                        }

                        LMHBattle.Instance.OnCompleteToastMessage();
                        LMHSubSceneGameUI.Instance.m_NewBlacksmith.SetEnchantConfirmEnchantMode(true);
                    }
                    break;
            }

        }
        else if (sender.name.StartsWith("Button_AddRemove"))
        {
            // Remover buttons sit inside material cells; removeMaterialItem finds the entry
            // through the parent cell, and then the inventory is told that a material was removed.
            removeMaterialItem(sender);

            LMHSubSceneGameUI.Instance.m_Inventory.RemoveMaterialItem();
        }
        else if (string.Compare(sender.name, "black_bg") == 0)
        {
            // Tapping the dark background only leaves the result popup; in other modes it is
            // ignored.
            if (m_CurrentState == eEnchantMode.Enchant_Popup_Result)
            {
                LMHSubSceneGameUI.Instance.m_NewBlacksmith.SetEnchantReadyMode(true);
            }
        }
    }

    /// <summary>
    /// getMaterialItemList must succeed before anything is sent. The OK button is disabled before
    /// the request and is enabled again only when Enchant_Popup_Confirm is entered anew.
    /// </summary>
    public override void DoConfirmedAction()
    {
        if (!getMaterialItemList())
        {
            return;
        }
        m_Button_EnchantOk.enabled = false;
        shopEnchant();
    }

    /// <summary>
    /// Inventory taps change the target only in Enchant_Ready; every other mode ignores them here.
    /// </summary>
    public void ClickItemCell(ulong itemId)
    {
        switch (m_CurrentState)
        {
            case LMHSmithUI_Enchant.eEnchantMode.Enchant_Ready:
                SetItemDetailInfo(itemId);
                break;
        }
    }
    #endregion eventhandler

    #region Enchant
    /// <summary>
    /// Stores the mode first, then lays out the panel. Ready and selection modes place the enchant
    /// button, inventory, count label, frame heights and item cell at fixed values. The popup modes
    /// only hide the two buttons and swap popups, leaving the material cells and enchant group as
    /// they were.
    /// </summary>
    public void ChangeEnchantMode(eEnchantMode mode, bool bClear)
    {
        m_CurrentState = mode;
        
        switch (mode)
        {
            case LMHSmithUI_Enchant.eEnchantMode.Enchant_Ready:
                {
                    m_Button_Equip.gameObject.SetActive(true);
                    m_Button_Enchant.gameObject.SetActive(true);
                    m_GO_Enchant.SetActive(false);

                    for (int nCnt = 0; nCnt < m_MaterialCells.Length; nCnt++)
                    {
                        m_MaterialCells[nCnt].gameObject.SetActive(false);
                    }

                    m_PopUp_EnchantConfirm.Close();
                    m_PopUp_EnchantResult.Close();

                    // Passing null materials resets the target's expected-exp preview to one with
                    // no materials.
                    m_ItemCell.SetExpectedExp2(m_targetItemInfo, null);

                    m_Button_Enchant.transform.localPosition = new Vector3(120, 205, 0);

                    // The inventory offset is 0 here and -40 in selection mode, matching the
                    // taller frame used there.
                    LMHSubSceneGameUI.Instance.UpdateInventoryPosition(0);

                    m_Label_ItemCount.transform.localPosition = new Vector3(326, -233, 0);

                    m_Sprite_Frame.height = 332;
                    m_Sprite_InnerFrame.height = 281;
                    m_Sprite_InnerFrameBg.height = 259;

                    m_ItemCell.transform.localPosition = new Vector3(-214f, -16f, 0f);
                }
                break;
            case LMHSmithUI_Enchant.eEnchantMode.Enchant_Selection:
                {
                    m_Button_Equip.gameObject.SetActive(false);
                    m_Button_Enchant.gameObject.SetActive(true);
                    m_GO_Enchant.SetActive(true);

                    for (int nCnt = 0; nCnt < m_MaterialCells.Length; nCnt++)
                    {
                        m_MaterialCells[nCnt].gameObject.SetActive(true);
                    }

                    m_PopUp_EnchantConfirm.Close();
                    m_PopUp_EnchantResult.Close();

                    m_Button_Enchant.transform.localPosition = new Vector3(120, 82);

                    LMHSubSceneGameUI.Instance.UpdateInventoryPosition(-40);

                    m_Label_ItemCount.transform.localPosition = new Vector3(326, -282, 0);

                    m_Sprite_Frame.height = 350;
                    m_Sprite_InnerFrame.height = 300;
                    m_Sprite_InnerFrameBg.height = 278;

                    m_ItemCell.transform.localPosition = new Vector3(-214f, -3f, 0f);

                    // true disables every material cell and empties both material lists; false
                    // keeps the current picks and how their cells look.
                    if (bClear)
                    {
                        for (int nCnt = 0; nCnt < m_MaterialCells.Length; nCnt++)
                        {
                            m_MaterialCells[nCnt].SetEnable(false);
                        }

                        m_matItemInfoList.Clear();
                        m_matItemList.Clear();
                    }
                }
                break;
            case LMHSmithUI_Enchant.eEnchantMode.Enchant_Popup_Confirm:
                {
                    m_Button_Equip.gameObject.SetActive(false);
                    m_Button_Enchant.gameObject.SetActive(false);

                    m_PopUp_EnchantResult.Close();
                    m_PopUp_EnchantConfirm.Open(this);

                    // Undoes the disabling done in DoConfirmedAction, so the confirm popup can be
                    // used again.
                    m_Button_EnchantOk.enabled = true;
                }
                break;
            case LMHSmithUI_Enchant.eEnchantMode.Enchant_Popup_Result:
                {
                    m_Button_Equip.gameObject.SetActive(false);
                    m_Button_Enchant.gameObject.SetActive(false);

                    m_PopUp_EnchantConfirm.Close();
                    // The popup gets this panel's GameObject and reads EnchantedItemInfo and
                    // UpdateList from it.
                    m_PopUp_EnchantResult.Open(gameObject);
                }
                break;
            default:
                {
                    m_Button_Equip.gameObject.SetActive(false);
                    m_Button_Enchant.gameObject.SetActive(false);
                    m_GO_Enchant.SetActive(false);

                    m_PopUp_EnchantConfirm.Close();
                    m_PopUp_EnchantResult.Close();
                }
                break;
        }
    }
    #endregion Enchant

    #region Network
    #region Equip
    /// <summary>
    /// The equipped weapon is changed locally before SetItemDetailInfo reloads the target by the
    /// equipped id, so that reload and the Equip button's faded state use the new weapon.
    /// </summary>
    private void onSaveUserSettingComplete()
    {
        LMHSubSceneGameUI.Instance.m_BossModeReady.ChangeEquipedWeapon(m_targetItemInfo.item_id);
        LMHSubSceneGameUI.Instance.m_Inventory.RefreshInventory();
        SetItemDetailInfo(LMHSubSceneGameUI.Instance.m_BossModeReady.EquipedWeaponId);
    }
    #endregion Equip

    #region Enchant
    /// <summary>
    /// m_matItemList must be filled by now; DoConfirmedAction calls getMaterialItemList right
    /// before this.
    /// </summary>
    private void shopEnchant()
    {
        PANetwork.Instance.GetEnchantNetwork().DoRequestShopEnchant(m_targetItemInfo.item_id , m_matItemList, onShopEnchantItem);
    }

    /// <summary>
    /// On RESULT_OK each non-null used item is written back into the inventory, crystals are
    /// replaced when the reply carries them, and the target item's new data is stored; the cost is
    /// only logged.
    /// </summary>
    private void onShopEnchantItem(ARCACLIENT_SHOP_ENCHANT_ITEM_ACK_PACKET ackPacket)
    {
        if (ackPacket.result == ARCACLIENT_SHOP_ENCHANT_ITEM_ACK_PACKET.eResultCode.RESULT_OK)
        {
            foreach(ItemInfo itemInfo in ackPacket.use_item_info_list)
            {
                if (itemInfo != null)
                {
                    PAGameDataManager.instance.GetCurrentAccount().AccountInventory.ChangeArcaItemData(itemInfo);
                }
            }

            if (ackPacket.costSpecified)
            {
                Debug.Log("cost = " + ackPacket.cost);
            }
            if (ackPacket.crystalsSpecified)
            {
                PAGameDataManager.instance.GetCurrentAccount().SetAccountCrystal(ackPacket.crystals);
            }
			PAGameDataManager.instance.GetCurrentAccount().AccountInventory.UpdateEquipItemData(ackPacket.target_item_info);

            // The result popup reads these two through its owner, so they are set before the
            // result mode is requested.
            m_enchantedItemInfo = ackPacket.target_item_info;
            
            m_updateList = new List<ItemUpdateInfo>();
            m_updateList = ackPacket.update_info_list;

            LMHSubSceneGameUI.Instance.m_NewBlacksmith.SetEnchantResultMode(true);

            // The success clip plays only on RESULT_OK, after the mode change.
            PASoundManager.Instance.PlayAuioClip(m_AudioClip_EnchantSuccess);
        }
        else
        {
			// Any other result opens a message box with the localized text followed by the numeric
			// code; a code with no case leaves the text empty, so code 7 would show as " (7)".
			string message = string.Empty;
			switch(ackPacket.result)
			{
				case ARCACLIENT_SHOP_ENCHANT_ITEM_ACK_PACKET.eResultCode.RESULT_FAIL:
					message = PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "EnchantFail"); break;
				case ARCACLIENT_SHOP_ENCHANT_ITEM_ACK_PACKET.eResultCode.RESULT_FAIL_NOT_ENOUGH_MONEY:
					message = PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "NotEnoughMoney"); break;
				case ARCACLIENT_SHOP_ENCHANT_ITEM_ACK_PACKET.eResultCode.RESULT_FAIL_ENC_TARGET_NOT_FOUND:
					message = PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "EncTargetNotFound"); break;
				case ARCACLIENT_SHOP_ENCHANT_ITEM_ACK_PACKET.eResultCode.RESULT_FAIL_NO_MATERIAL:
					message = PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "NoMaterial"); break;
				default: break;
			}
			message = string.Format("{0} ({1})", message, (int)ackPacket.result);

			PAGlobalUI.Instance.m_Messagebox.ShowMessageBox();
			PAGlobalUI.Instance.m_Messagebox.SetMessage(message);
        }
    }
    #endregion Enchant

    /// <summary>
    /// On RESULT_OK the lock menu comes back on and, when the reply carries the item, the inventory
    /// copy, the target and the cell's lock display are refreshed from it. The failure codes are
    /// only logged and leave the lock menu as it was.
    /// </summary>
    public void OnItemLockComplete(ARCACLIENT_ITEM_LOCK_ACK_PACKET packet)
    {
        switch(packet.result)
        {
            case ARCACLIENT_ITEM_LOCK_ACK_PACKET.eLockResult.RESULT_OK:
                {
                    m_ItemCell.SetEnable_LockMenu(true);

                    if ( packet.target_item_info != null )
                    {
                        PAGameDataManager.instance.GetCurrentAccount().AccountInventory.UpdateArcaItemData(packet.target_item_info);

                        m_targetItemInfo = packet.target_item_info;
                        m_ItemCell.SetItemLockInfo(m_targetItemInfo );
                        LMHSubSceneGameUI.Instance.m_Inventory.RefreshInventory();
                    }
                }
                break;
            case ARCACLIENT_ITEM_LOCK_ACK_PACKET.eLockResult.RESULT_FAIL:
                {
                    Debug.LogError("OnItemLockComplete ... LOCK FAIL");
                }
                break;
            case ARCACLIENT_ITEM_LOCK_ACK_PACKET.eLockResult.RESULT_FAIL_ITEM_NOT_FOUND:
                {
                    Debug.LogError("OnItemLockComplete ... LOCK_FAIL_ITEM_NOT_FOUND");
                }
                break;
        }
    }

    /// <summary>
    /// An unknown id leaves the view and m_targetItemInfo as they were.
    /// </summary>
    public void SetItemDetailInfo(ulong itemId)
    {
        ItemInfo itemInfo = PAGameDataManager.instance.GetCurrentAccount().AccountInventory.GetArcaItemByItemId(itemId);

        if (itemInfo == null)
        {
            return;
        }
        m_targetItemInfo = itemInfo;

        if (m_ItemCell != null)
        {
            m_ItemCell.Initialize(0, m_targetItemInfo);
            // An item_id of 0 hides the lock control; any other id shows it.
            if (m_targetItemInfo.item_id == 0)
            {
                m_ItemCell.SetActiveLock(false);
            }
            else
            {
                m_ItemCell.SetActiveLock(true);
            }

            // The option label is changed only when inventory_type is specified and is ITEM or
            // MATERIAL; for anything else it keeps its text and visibility from the item shown
            // before.
            if (m_targetItemInfo.inventory_typeSpecified)
            {
                if (m_targetItemInfo.inventory_type == ItemInfo.eInventoryType.ITEM)
                {
                    if (m_targetItemInfo.item_id == 0)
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
                else if (m_targetItemInfo.inventory_type == ItemInfo.eInventoryType.MATERIAL)
                {
                    m_ItemCell.SetEnable_Options(true);
                    // warning information display.
                    if (m_targetItemInfo.name_id == 10000)
                    {
                        m_Label_ItemOption2.gameObject.SetActive(true);
                        m_Label_ItemOption2.text = PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "ItemInfo_10000");
                    }
                    else if (m_targetItemInfo.name_id == 10002)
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

            // Exp shows only when item_exp is specified, the type is not MATERIAL and item_id is
            // not 0.
            if (m_targetItemInfo.item_expSpecified)
            {
                if (m_targetItemInfo.inventory_type == ItemInfo.eInventoryType.MATERIAL )
                {
                    m_ItemCell.SetEnable_Exp(false);
                }
                else if (m_targetItemInfo.item_id == 0)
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

        // These only change the button sprites' alpha; what a tap actually does is decided by the
        // checks in OnButtonClick.
        setButtonState_Enchant(m_targetItemInfo);
        setButtonState_Equip(m_targetItemInfo);
    }

    /// <summary>
    /// Checks, in order: name_id 0, being the equipped weapon, and being locked. The first rule
    /// that fails shows its toast and returns false, so a call shows at most one toast.
    /// </summary>
    public bool IsSelectableItem(ItemInfo itemInfo)
    {
        if (itemInfo.name_id == 0)
        {
            LMHBattle.Instance.ShowToastMessage(PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "Toast_NoMat_IvoryTower"), 50f, 1f, 0.2f);
            return false;
        }
        if (itemInfo.item_id == LMHSubSceneGameUI.Instance.m_BossModeReady.EquipedWeaponId)
        {
            LMHBattle.Instance.ShowToastMessage(PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "Toast_NoMat_Equipped"), 50f, 1f, 0.2f);
            return false;
        }

        if (itemInfo.is_lock)
        {
            LMHBattle.Instance.ShowToastMessage(PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "Toast_NoMat_LockedItem"), 50f, 1f, 0.2f);
            return false;
        }

        return true;
    }

    /// <summary>
    /// The base class decides whether the cell is added; the cells, cost and preview are redrawn
    /// even when it returns false.
    /// </summary>
    public override bool AddMaterialItem(LMHInvenUI_Cell cell)
    {
        bool bResult = false;

        bResult = base.AddMaterialItem(cell);

        setMaterialItems();

        return bResult;
    }

    /// <summary>
    /// Walks the fixed material cells. Cells past the list count are disabled, and a cell whose
    /// item is no longer in the inventory is skipped and left as it was. The rest are enabled,
    /// filled by name_id and given a remover; a name_id above 10000 other than 10002 is enabled
    /// without being filled and adds no cost.
    /// </summary>
    protected override void setMaterialItems()
    {
        ulong requiredCrystal = 0;
        for (int nCnt = 0; nCnt < m_MaterialCells.Length; nCnt++)
        {
            if (nCnt >= m_matItemInfoList.Count)
            {
                m_MaterialCells[nCnt].SetEnable(false);
                continue;
            }

            ItemInfo itemInfo = PAGameDataManager.instance.GetCurrentAccount().AccountInventory.GetArcaItemByItemId(m_matItemInfoList[nCnt].matItem.item_id);
            if (itemInfo == null)
            {
                continue;
            }
            m_MaterialCells[nCnt].SetEnable(true);
            // Entries with name_id 10000 or 10002 cost enchant_cost times item_amount; those below
            // 10000 cost enchant_cost once. For example, a 10000 entry of amount 3 at cost 50 plus
            // a name_id 500 item at cost 200 gives 3*50+200 = 350.
            if (itemInfo.name_id == 10000)
            {
                m_MaterialCells[nCnt].Initialize(nCnt, itemInfo, m_matItemInfoList[nCnt].matItem.item_amount);
                
                if (itemInfo.enchant_costSpecified)
                {
                    requiredCrystal += ( itemInfo.enchant_cost * m_matItemInfoList[nCnt].matItem.item_amount);
                }
            }
            else if (itemInfo.name_id == 10002)
            {
                m_MaterialCells[nCnt].Initialize(nCnt, itemInfo, m_matItemInfoList[nCnt].matItem.item_amount);

                if (itemInfo.enchant_costSpecified)
                {
                    requiredCrystal += (itemInfo.enchant_cost * m_matItemInfoList[nCnt].matItem.item_amount);
                }
            }
            else if (itemInfo.name_id < 10000)
            {
                m_MaterialCells[nCnt].SetEnable(true);
                m_MaterialCells[nCnt].Initialize(nCnt, itemInfo);

                if (itemInfo.enchant_costSpecified)
                {
                    requiredCrystal += itemInfo.enchant_cost;
                }
            }
            m_MaterialCells[nCnt].SetEnable_Remover(true);
        }

        setAmount_RequiredCrystal(requiredCrystal);

        // The preview gets the whole material list, including any entries beyond the number of
        // cells.
        m_ItemCell.SetExpectedExp2(m_targetItemInfo, m_matItemInfoList);
    }
    
    /// <summary>
    /// RealIndex on the remover's parent cell is used as the index into m_matItemInfoList.
    /// </summary>
    private void removeMaterialItem(GameObject go)
    {
        int realIndex = go.transform.parent.GetComponent<LMHInvenUI_Cell>().RealIndex;
        ItemInfo itemInfo = PAGameDataManager.instance.GetCurrentAccount().AccountInventory.GetArcaItemByItemId(m_matItemInfoList[realIndex].matItem.item_id);

        if ( itemInfo == null )
        {
            return;
        }
        // For name_id 10000 or 10002, every entry with the same item_id loses one unit, and the
        // inventory cell gets one count back. An entry that drops to 0 is removed, and the loop
        // stops there. For example, an amount of 2 needs two taps to disappear.
        if (itemInfo.name_id == 10000 || itemInfo.name_id == 10002)
        {
            for (int nCnt = 0; nCnt < m_matItemInfoList.Count; nCnt++)
            {
                LMHInvenUI_Cell itemCell = null;
                if (m_matItemInfoList[nCnt].matItem.item_id == m_matItemInfoList[realIndex].matItem.item_id)
                {
                    m_matItemInfoList[nCnt].matItem.item_amount--;
                    if (m_matItemInfoList[nCnt].matItem.item_amount <= 0)
                    {
                        itemCell = LMHSubSceneGameUI.Instance.m_Inventory.m_InvenUI.GetCelllbyRealIndex(m_matItemInfoList[realIndex].realIndex);
                        if (itemCell != null )
                        {
                            itemCell.IncreaseItemCount();
                        }

                        m_matItemInfoList.RemoveAt(nCnt);
                        break;
                    }
                    else
                    {
                        itemCell = LMHSubSceneGameUI.Instance.m_Inventory.m_InvenUI.GetCelllbyRealIndex(m_matItemInfoList[realIndex].realIndex);
                        if (itemCell != null)
                        {
                            itemCell.IncreaseItemCount();
                        }
                    }
                }
            }
        }
        else
        {
            // Any other item is removed whole, at its first entry with the same item_id.
            for (int nCnt = 0; nCnt < m_matItemInfoList.Count; nCnt++)
            {
                if (m_matItemInfoList[nCnt].matItem.item_id == m_matItemInfoList[realIndex].matItem.item_id)
                {
                    m_matItemInfoList.RemoveAt(nCnt);
                    break;
                }
            }
        }

        setMaterialItems();
    }

	/// <summary>
	/// Shows "cost / owned" with group separators. When the cost exceeds the owned crystals, the
	/// NGUI colour tag [ff0000] is put in front so the text turns red; 1500 against 900 owned gives
	/// "[ff0000]1,500 / 900".
	/// </summary>
	private void setAmount_RequiredCrystal(ulong amount)
	{
        if (amount == 0 || PAGameDataManager.instance.GetCurrentAccount().AccountCrystal >= amount)
        {
            m_Label_RequiredCrystal.text = string.Format("{0:n0} / {1:n0}", amount, PAGameDataManager.instance.GetCurrentAccount().AccountCrystal);
        }
        else
        {
            m_Label_RequiredCrystal.text = string.Format("[ff0000]{0:n0} / {1:n0}", amount, PAGameDataManager.instance.GetCurrentAccount().AccountCrystal);
        }
	}

    /// <summary>
    /// Shows the count against max_inventory_size from the config reply; 45 with a size of 200
    /// gives "(45/200)".
    /// </summary>
    public void SetItemTotalCount(int nCount)
    {
        m_Label_ItemCount.text = string.Format("({0}/{1})", nCount, PANetwork.Instance.GetConfigAckPacket().max_inventory_size);
    }

    /// <summary>
    /// Full opacity only when is_enchantable is both specified and true; an unspecified flag counts
    /// as not enchantable.
    /// </summary>
    private void setButtonState_Enchant(ItemInfo itemInfo)
    {
        if (itemInfo.is_enchantableSpecified)
        {
            if (itemInfo.is_enchantable)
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
        if (bEnable)
        {
            m_Button_Enchant.gameObject.GetComponent<UISprite>().alpha = 1f;
        }
        else
        {
            m_Button_Enchant.gameObject.GetComponent<UISprite>().alpha = 0.3f;
        }
    }

    /// <summary>
    /// Full opacity only for an ITEM-type entry that is not the equipped weapon; MATERIAL, other or
    /// unspecified types fade it to 0.3.
    /// </summary>
    private void setButtonState_Equip(ItemInfo itemInfo)
    {
        // 인벤에 존재하고있는 무기
        if (itemInfo.inventory_typeSpecified)
        {
            if (itemInfo.inventory_type == ItemInfo.eInventoryType.ITEM)
            {
                if ( itemInfo.item_id == LMHSubSceneGameUI.Instance.m_BossModeReady.EquipedWeaponId)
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
                // 강화 아이템은 equip 불가능.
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
        if (bEnable)
        {
            m_Button_Equip.gameObject.GetComponent<UISprite>().alpha = 1f;
        }
        else
        {
            m_Button_Equip.gameObject.GetComponent<UISprite>().alpha = 0.3f;
        }
    }
    #endregion Network
}
