/*
 * Drives an inventory panel: it tracks the selected cell by list index (m_curCellRealIndex) and by
 * item id (m_targetItemId), places a selection mark and per-material marks over grid cells, shows
 * a tooltip, and opens sell and enchant popups over a shared black background. Most entry points
 * (initialize, the RefreshInventory overloads, clickItemCell) rebuild or query the m_InvenUI grid
 * first, then branch on the current game mode to choose which detail panel receives the selected
 * id. Sell and enchant send network requests whose callbacks update the account inventory and
 * crystals, then close popups and refresh the grid. UI clicks arrive through OnButtonClick and
 * OnButtonPress and are routed by the sender's GameObject name.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System;
using LitJson;

public class LMHGameUI_Inventory : LMHGameUI
{
	/// <summary>
	/// Grid of item cells; it supplies ItemInfoList, the material list and the cell and id lookups
	/// that every selection and mark method here depends on.
	/// </summary>
	public LMHInvenUI			m_InvenUI;
	public UISprite				m_SelectedMark;
	/// <summary>
	/// Mark i is placed over material i by the arrange methods; marks beyond the current material
	/// count are hidden.
	/// </summary>
	public UISprite[]			m_SubSelectedMark;
	/// <summary>
	/// These four frame sprites are resized and moved by SetClipping_NormalView and
	/// SetClipping_ListView to match the panel's clip region.
	/// </summary>
	public UISprite				m_Sprite_Frame_Left_Top;
	public UISprite				m_Sprite_Frame_Right_Top;
	public UISprite				m_Sprite_Frame_Lefft_Bottom;
	public UISprite				m_Sprite_Frame_Right_Bottom;
	/// <summary>
	/// Every popup opener turns this on and the close paths turn it off, so its active state
	/// doubles as the "a popup is open" flag read by IsOpenedPopUp.
	/// </summary>
	public GameObject			m_GO_BlackBg;
	public LMHInvenUI_PopUp		m_PopUp_Sell;
	public LMHInvenUI_EncConfirm	m_PopUp_Enchant;
	public LMHInvenUI_PopUp		m_PopUp_EnchantResult;
	public LMHInvenUI_ToolTip	m_ToolTip;
	public AudioClip						m_AudioClip_EnchantSuccess;

	/// <summary>
	/// Set on first initialization and cleared by StopLMHGameUI, so a later start runs the full
	/// initialize again instead of only refreshing.
	/// </summary>
	private bool				m_bInitialized = false;
	/// <summary>
	/// Position of the selected item in m_InvenUI.ItemInfoList; sell and enchant read the item id
	/// through this index rather than through m_targetItemId.
	/// </summary>
	private int					m_curCellRealIndex;
	/// <summary>
	/// Selected item id; initialize seeds it with the weapon equipped on the boss-mode-ready
	/// screen.
	/// </summary>
	public ulong		m_targetItemId;
	public enum SortingType { Acquired = 0, Enchant, Property, Magic }
	public SortingType m_CurrentSortingType = SortingType.Acquired;
	
	/// <summary>
	/// The first start builds everything; later starts only refresh, because popups, sorting and
	/// the grid are already set up.
	/// </summary>
	public override void		StartLMHGameUI ()
	{
		if (m_bInitialized == true)
		{
			RefreshInventory();
			return;
		}
		
		m_bInitialized = true;
		initialize(eInventoryType.All);
	}
	
	public override void		StopLMHGameUI ()
	{
		Debug.Log ("LMHGameUI_Inventory::StopLMHGameUI");

		if (m_bInitialized == false)
			return;

		clear();
		m_bInitialized = false;
	}
	
	/// <summary>
	/// Always reports false and closes no popup.
	/// </summary>
	public override bool		OnBackButtonPressed ()
	{
		return false;
	}
	
	/// <summary>
	/// Same first-time path as StartLMHGameUI, but does nothing at all when already initialized.
	/// </summary>
	public void Initialize()
	{
		if (m_bInitialized == true)
			return;
			
		m_bInitialized = true;
		initialize(eInventoryType.All);
	}
		
	public enum eInventoryType { All = 0, OnlyWeapon }
	/// <summary>
	/// The grid must be initialized before setSelectedMark runs, because that call searches
	/// ItemInfoList for m_targetItemId.
	/// </summary>
	private void initialize(eInventoryType invenType)
	{
		m_GO_BlackBg.SetActive(false);
		m_PopUp_Sell.gameObject.SetActive(false);
		m_PopUp_Enchant.gameObject.SetActive(false);
		m_PopUp_EnchantResult.gameObject.SetActive(false);
		m_ToolTip.gameObject.SetActive(false);

		m_CurrentSortingType = PALocalSettings.instance.InventorySortingType;
		
		m_InvenUI.Initialize(invenType);
		m_targetItemId = LMHSubSceneGameUI.Instance.m_BossModeReady.EquipedWeaponId;

		setSelectedMark();
		hideToolTip();
		arrangeMaterialMarkNew();

		switch (LMHSceneGame.Instance.CurrentGameMode)
		{
		case LMHSceneGame.eGameMode.Blacksmith:
			setItemDetailInfo(m_targetItemId);		
			break;
		case LMHSceneGame.eGameMode.NewBlacksmith:
			// In any of the four sell states the single selection mark is hidden; every other
			// state shows it, even when no cell matched the target id.
			if (LMHSubSceneGameUI.Instance.m_NewBlacksmith.CurrentState == LMHGameUI_NewBlacksmith.eBlacksmithMode.Sell_Selection ||
			    LMHSubSceneGameUI.Instance.m_NewBlacksmith.CurrentState == LMHGameUI_NewBlacksmith.eBlacksmithMode.Sell_Selection_Sorting ||
			    LMHSubSceneGameUI.Instance.m_NewBlacksmith.CurrentState == LMHGameUI_NewBlacksmith.eBlacksmithMode.Sell_Popup_Confirm ||
			    LMHSubSceneGameUI.Instance.m_NewBlacksmith.CurrentState == LMHGameUI_NewBlacksmith.eBlacksmithMode.Sell_Popup_Result)
			{
				setVisible_SelectedMark(false);
			}
			else setVisible_SelectedMark(true);
			break;
		case LMHSceneGame.eGameMode.BossModeReady:
			setItemDetailInfo(m_targetItemId);	
			break;
		}
	}
	
	private void clear()
	{
		m_InvenUI.Clear();
	}
	
	/// <summary>
	/// Clamps idx to the last item after the refresh: with 3 items, idx 5 becomes 2; with none, it
	/// becomes -1 and then 0.
	/// </summary>
	public void RefreshInventory(int idx)
	{
		m_InvenUI.Refresh();
		
		if (idx >= m_InvenUI.ItemInfoList.Count)
		{
			idx = m_InvenUI.ItemInfoList.Count - 1;
			if (idx < 0)		idx = 0;
		}
		m_curCellRealIndex = idx;

		// Blacksmith mode gets the clamped index even when the list is empty, because this switch
		// runs before the empty check.
		switch (LMHSceneGame.Instance.CurrentGameMode)
		{
		case LMHSceneGame.eGameMode.Blacksmith:
			LMHSubSceneGameUI.Instance.m_Blacksmith.RefreshBlackSmith(idx);			
			break;
		case LMHSceneGame.eGameMode.BossModeReady:
			break;
		}

		// An empty list has no item to select, so the mark is hidden and no detail is shown.
		if (m_InvenUI.ItemInfoList.Count == 0)
		{
			setVisible_SelectedMark(false);
			return;
		}
		// The target id follows the clamped cell, so after the last item in the list is sold, the
		// new last item becomes the selection.
		m_targetItemId = m_InvenUI.ItemInfoList[idx].item_id;
		Debug.Log("m_targetItemId = " + m_targetItemId);
		
		setSelectedMark(m_curCellRealIndex);

		switch (LMHSceneGame.Instance.CurrentGameMode)
		{
		case LMHSceneGame.eGameMode.Blacksmith:
			setItemDetailInfo(m_targetItemId);	
			break;
		case LMHSceneGame.eGameMode.NewBlacksmith:
			LMHSubSceneGameUI.Instance.m_NewBlacksmith.m_SmithUI_Enchant.SetItemDetailInfo(m_targetItemId);
			break;
		case LMHSceneGame.eGameMode.BossModeReady:
			setItemDetailInfo(m_targetItemId);	
			break;
		}
	}
	
	/// <summary>
	/// Re-locates the item by id after the refresh, because sorting or removals may have moved it;
	/// m_targetItemId itself is not updated here.
	/// </summary>
	public void RefreshInventory(ulong id)
	{
		m_InvenUI.Refresh();
		m_curCellRealIndex = m_InvenUI.GetCellIndexFromId(id);
		
		switch (LMHSceneGame.Instance.CurrentGameMode)
		{
		case LMHSceneGame.eGameMode.Blacksmith:
			LMHSubSceneGameUI.Instance.m_Blacksmith.RefreshBlackSmith(m_curCellRealIndex);
			break;
		case LMHSceneGame.eGameMode.BossModeReady:
			break;
		}
		
		setSelectedMark(m_curCellRealIndex);

		// Unlike the other overloads, NewBlacksmith here goes through the shared detail panel
		// rather than m_SmithUI_Enchant.
		switch (LMHSceneGame.Instance.CurrentGameMode)
		{
		case LMHSceneGame.eGameMode.Blacksmith:
			setItemDetailInfo(id);	
			break;
		case LMHSceneGame.eGameMode.NewBlacksmith:
			setItemDetailInfo(id);	
			break;
		case LMHSceneGame.eGameMode.BossModeReady:
			setItemDetailInfo(id);	
			break;
		}
	}
	
	/// <summary>
	/// Keeps the current target id and moves the mark only if it is already visible; all material
	/// marks and the tooltip are hidden afterwards.
	/// </summary>
	public void RefreshInventory()
	{
		m_InvenUI.Refresh();

		switch (LMHSceneGame.Instance.CurrentGameMode)
		{
		case LMHSceneGame.eGameMode.Blacksmith:
			setItemDetailInfo(m_targetItemId);	
			break;
		case LMHSceneGame.eGameMode.NewBlacksmith:
			LMHSubSceneGameUI.Instance.m_NewBlacksmith.m_SmithUI_Enchant.SetItemDetailInfo(m_targetItemId);
			break;
		}

		if (isVisible_Selectedmark())
			setSelectedMark();
		
		for (int i = 0 ; i < m_SubSelectedMark.Length ; i ++)
		{
			m_SubSelectedMark[i].gameObject.SetActive(false);
		}
		hideToolTip();
	}
	
	/// <summary>
	/// After the grid reorders, the mark is re-found by item id, and NewBlacksmith material marks
	/// are re-placed by item id, because their cells moved.
	/// </summary>
	public void RefreshInventorySorting()
	{
		m_InvenUI.RefreshSorting();
		
		if (isVisible_Selectedmark())
			setSelectedMark();
		
		hideToolTip();
		arrangeMaterialMarkNew();
	}

	/// <summary>
	/// Dispatches on the sender's name; "Button_AddRemove_0" is matched but does nothing.
	/// </summary>
	private void OnButtonClick(GameObject sender)
	{
		if(sender.name.StartsWith("item_cell_"))
		{
			clickItemCell(sender);
		}
		else if(string.Compare(sender.name, "Button_AddRemove_0")==0)
		{
		}
		else if(string.Compare(sender.name, "Button_Sell_Ok")==0)
		{
			sellSelectedItem();
		}
		else if(string.Compare(sender.name, "Button_Sell_Cancel")==0)
		{
			closePopUp_Sell();
		}
		else if(string.Compare(sender.name, "Button_Enc_Popup_Ok")==0)
		{
			// Reads IsEnable from the confirm component on the button's parent; when it is false,
			// only a not-enough-money log message appears and the popup stays open.
			if (sender.transform.parent.GetComponent<LMHInvenUI_EncConfirm>().IsEnable)
			{
				// The request is sent before the confirm popup hides; the black background stays
				// on until the result popup closes or the failure message box's OK calls
				// closeBlackBg.
				shopEnchant();
				m_PopUp_Enchant.HideInventoryPopUp();
			}
			else
			{
				PAGlobalUI.Instance.m_Messagebox.AddLogMessage(PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "NotEnoughMoney"));
			}
		}
		else if(string.Compare(sender.name, "Button_Enc_Popup_Cancel")==0)
		{
			closePopUp_Enchant();
		}
		else if(string.Compare(sender.name, "black_bg")==0)
		{
			// A tap on the background closes only the enchant result popup; the sell and enchant
			// confirm popups need their own buttons.
			if(m_PopUp_EnchantResult.gameObject.activeSelf)
				closePopUp_EnchantResult();
		}
	}

	/// <summary>
	/// Pressing a cell hides an open tooltip before the click handler decides whether to show a new
	/// one.
	/// </summary>
	private void OnButtonPress(GameObject sender)
	{
		if(sender.name.StartsWith("item_cell_"))
		{
			if (m_ToolTip.gameObject.activeSelf == true)
				hideToolTip();
		}
	}

	public void SetClipping_NormalView()
	{
		// The clipping panel is taken from the first child; if that child has no UIPanel, nothing
		// changes.
		UIPanel uiPanel = gameObject.transform.GetChild(0).GetComponent<UIPanel>();
		if (uiPanel == null)
			return;
			
		// NGUI clip region is (center x, center y, width, height): a 660-high region centered at y
		// -250, paired with 600-high top frames and bottom corners at -507.
		uiPanel.baseClipRegion = new Vector4 (0f, -250f, 720f, 660f);
		m_Sprite_Frame_Left_Top.height = 600;
		m_Sprite_Frame_Right_Top.height = 600;
		m_Sprite_Frame_Lefft_Bottom.transform.localPosition = new Vector3(m_Sprite_Frame_Lefft_Bottom.transform.localPosition.x, -507f, m_Sprite_Frame_Lefft_Bottom.transform.localPosition.z);
		m_Sprite_Frame_Right_Bottom.transform.localPosition = new Vector3(m_Sprite_Frame_Right_Bottom.transform.localPosition.x, -507f, m_Sprite_Frame_Right_Bottom.transform.localPosition.z);
	}
		
	public void SetClipping_ListView()
	{
		UIPanel uiPanel = gameObject.transform.GetChild(0).GetComponent<UIPanel>();
		if (uiPanel == null)
			return;
			
		// Taller layout: 960 high centered at y -400, with top frames 884 high and bottom corners
		// moved down to -790.
		uiPanel.baseClipRegion = new Vector4 (0f, -400f, 720f, 960f);
		m_Sprite_Frame_Left_Top.height = 884;
		m_Sprite_Frame_Right_Top.height = 884;
		m_Sprite_Frame_Lefft_Bottom.transform.localPosition = new Vector3(m_Sprite_Frame_Lefft_Bottom.transform.localPosition.x, -790f, m_Sprite_Frame_Lefft_Bottom.transform.localPosition.z);
		m_Sprite_Frame_Right_Bottom.transform.localPosition = new Vector3(m_Sprite_Frame_Right_Bottom.transform.localPosition.x, -790f, m_Sprite_Frame_Right_Bottom.transform.localPosition.z);
	}
	
	/// <summary>
	/// Hides the tooltip and material marks before the grid leaves enchant mode, so no mark is left
	/// over a stale cell.
	/// </summary>
	public void ChangeInventory_NormalMode()
	{
		m_ToolTip.gameObject.SetActive(false);

		for (int i = 0 ; i < m_SubSelectedMark.Length ; i ++)
			m_SubSelectedMark[i].gameObject.SetActive(false);
		
		m_InvenUI.StopEnchantMode();
	}
	
	public void ChangeInventory_EnchantMode()
	{	
		m_InvenUI.StartEnchantMode();
	}
	
	public void ChangeInventoryHeight(int hNumber)
	{
		UIPanel uiPanel = gameObject.transform.GetChild(0).GetComponent<UIPanel>();
		if (uiPanel == null)
			return;
		
		// A value of 4 selects the shorter 536-high region; any other value gives 680.
		if (hNumber == 4)
			uiPanel.baseClipRegion = new Vector4 (0f, -188f, 720f, 536f);
		else
			uiPanel.baseClipRegion = new Vector4 (0f, -260f, 720f, 680f);
	}
	
	/// <summary>
	/// Removes the material from the grid's own list, then re-lays the marks by list position, so
	/// later marks shift down one slot.
	/// </summary>
	public void RemoveMaterialItem(LMHInvenUI.MatItemInfo itemInfo)
	{
		m_InvenUI.RemoveMaterialItem(itemInfo);
		hideToolTip();
		arrangeMaterialMark();	
	}

	/// <summary>
	/// Removes nothing itself; it only hides the tooltip and re-lays marks from the NewBlacksmith
	/// material lists.
	/// </summary>
	public void RemoveMaterialItem()
	{
		hideToolTip();
		arrangeMaterialMarkNew();
	}

	public bool IsOpenedPopUp()
	{
		return m_GO_BlackBg.activeSelf;
	}

	/// <summary>
	/// Closes at most one popup, checked in this order: sell, enchant confirm, enchant result.
	/// </summary>
	public void ClosePopUp()
	{
		if(m_PopUp_Sell.gameObject.activeSelf)
			closePopUp_Sell();
		else if(m_PopUp_Enchant.gameObject.activeSelf)
			closePopUp_Enchant();
		else if(m_PopUp_EnchantResult.gameObject.activeSelf)
			closePopUp_EnchantResult();
	}

	public void OpenPopUp_Sell()
	{
		m_GO_BlackBg.SetActive(true);
		// The sold item is resolved from the selected index at open time.
		ulong item_id = m_InvenUI.GetSelectedItemId(m_curCellRealIndex);
		m_PopUp_Sell.ShowInventoryPopUp(this, LMHInvenUI_PopUp.eInvenPopUpType.SELL, item_id);
	}
	
	private void closePopUp_Sell()
	{
		m_PopUp_Sell.HideInventoryPopUp();
		m_GO_BlackBg.SetActive(false);
	}

	public void OpenPopUp_Enchant()
	{
		m_GO_BlackBg.SetActive(true);
		ulong item_id = m_InvenUI.GetSelectedItemId(m_curCellRealIndex);
		m_PopUp_Enchant.ShowInventoryPopUp(this, item_id, m_InvenUI.MatItemInfoList);
	}

	private void closePopUp_Enchant()
	{
		m_PopUp_Enchant.HideInventoryPopUp();
		m_GO_BlackBg.SetActive(false);
	}
	
	/// <summary>
	/// Does not touch the black background, which is still on from OpenPopUp_Enchant.
	/// </summary>
	private void openPopUp_EnchantResult(arca.ItemInfo itemInfo, List<arca.ItemUpdateInfo> updateList)
	{
		m_PopUp_EnchantResult.ShowInventoryPopUp_EnchantResult(this, itemInfo, updateList);
	}
	
	/// <summary>
	/// Ends enchant mode and then refreshes by target id, so the enchanted item stays selected even
	/// if its cell moved.
	/// </summary>
	private void closePopUp_EnchantResult()
	{
		m_PopUp_EnchantResult.HideInventoryPopUp();
		m_GO_BlackBg.SetActive(false);

		LMHSubSceneGameUI.Instance.FinishEnchantMode();
		RefreshInventory(m_targetItemId);
	}

	/// <summary>
	/// Resolves the clicked cell to a list index and then acts according to the game mode and smith
	/// state.
	/// </summary>
	private void clickItemCell(GameObject obj)
	{
		int realIndex_Molecule = 0;
		LMHInvenUI_Molecule molecule = obj.transform.parent.GetComponent<LMHInvenUI_Molecule>();
		if (molecule != null)
			realIndex_Molecule = molecule.RealIndex;
		// Cell names carry the column after the 10-character "item_cell_" prefix; a cell outside a
		// row object counts as row 0.
		int index_in_molecule = int.Parse(obj.name.Substring(10));
		// Rows hold five cells: row 3, item_cell_2 gives 3 × 5 + 2 = 17.
		int idx = realIndex_Molecule * 5 + index_in_molecule;	//	idx: InvenUI.ItemInfoList index.

		if (m_InvenUI.IsEmptyCell(idx))
			return;
		
		LMHInvenUI_Cell cell = obj.GetComponent<LMHInvenUI_Cell>();
		if (cell == null)
			return;

		if (LMHSceneGame.Instance.CurrentGameMode == LMHSceneGame.eGameMode.Blacksmith)
		{
			if (LMHSubSceneGameUI.Instance.GetInventorySmithMode() == LMHGameUI_Blacksmith.eSmithMode.Normal)
			{
				m_curCellRealIndex = idx;
				m_targetItemId = m_InvenUI.GetSelectedItemId(idx);
				setSelectedMark(obj);
				setItemDetailInfo(m_targetItemId);
			}
			else if (LMHSubSceneGameUI.Instance.GetInventorySmithMode() == LMHGameUI_Blacksmith.eSmithMode.Enchant)
			{
				// Clicking the current target again in enchant mode is ignored, so it is never
				// added as its own material.
				if (m_curCellRealIndex == idx)
					return;
				
				// The tooltip is shown only when the grid accepted the material; the marks are
				// re-laid either way.
				bool bAdded = m_InvenUI.AddMaterialItem(obj);
				if (bAdded == true)
					showToolTip(idx);
				else hideToolTip();

				arrangeMaterialMark();
			}
		}
		else if (LMHSceneGame.Instance.CurrentGameMode == LMHSceneGame.eGameMode.NewBlacksmith)
		{
			switch (LMHSubSceneGameUI.Instance.m_NewBlacksmith.CurrentState)
			{
			case LMHGameUI_NewBlacksmith.eBlacksmithMode.Enchant_Ready:
				m_curCellRealIndex = idx;
				m_targetItemId = m_InvenUI.GetSelectedItemId(idx);
				setSelectedMark(obj);
				arrangeMaterialMarkNew();
				LMHSubSceneGameUI.Instance.m_NewBlacksmith.m_SmithUI_Enchant.ClickItemCell(m_targetItemId);
				break;
			case LMHGameUI_NewBlacksmith.eBlacksmithMode.Enchant_Selection:
				if (m_curCellRealIndex == idx)
					return;
				
				// The account's record for the item is required to check whether it may be a
				// material; without one the click ends with marks unchanged.
				arca.ItemInfo addingItem = PAGameDataManager.instance.GetCurrentAccount().AccountInventory.GetArcaItemByItemId(m_InvenUI.ItemInfoList[cell.RealIndex].item_id);
				if (addingItem == null)
					return;

				if (LMHSubSceneGameUI.Instance.m_NewBlacksmith.m_SmithUI_Enchant.IsSelectableItem(addingItem))
				{
					if (LMHSubSceneGameUI.Instance.m_NewBlacksmith.m_SmithUI_Enchant.AddMaterialItem(cell))
						showToolTip(idx);
					else hideToolTip();
				}
				else hideToolTip();
				arrangeMaterialMarkNew();
				break;			
			case LMHGameUI_NewBlacksmith.eBlacksmithMode.Sell_Selection:
				addingItem = PAGameDataManager.instance.GetCurrentAccount().AccountInventory.GetArcaItemByItemId(m_InvenUI.ItemInfoList[cell.RealIndex].item_id);
				if (addingItem == null)
					return;

				if (LMHSubSceneGameUI.Instance.m_NewBlacksmith.m_SmithUI_Sell.IsVendableItem(addingItem))
				{
					if (LMHSubSceneGameUI.Instance.m_NewBlacksmith.m_SmithUI_Sell.AddMaterialItem(cell))
						showToolTip(idx);
					else hideToolTip();
				}
				else hideToolTip();
				arrangeMaterialMarkNew();
				break;
			// In the item list state a click only shows the tooltip; the selection is unchanged.
			case LMHGameUI_NewBlacksmith.eBlacksmithMode.ItemList:
				showToolTip(idx);
				break;
			}
		}
		else if (LMHSceneGame.Instance.CurrentGameMode == LMHSceneGame.eGameMode.BossModeReady)
		{			
			//if pet-cell?
			if (cell != null && cell.ItemType == arca.ItemInfo.eInventoryType.ITEM_INVENTORY_PET)
				return;
			
			// Here m_targetItemId is left as it was; only the index, the mark and the detail panel
			// follow the click.
			m_curCellRealIndex = idx;
			setSelectedMark(obj);
			
			ulong item_id = m_InvenUI.GetSelectedItemId(idx);
			setItemDetailInfo(item_id);	
		}
	}

	private void setItemDetailInfo(ulong id)
	{
		LMHSubSceneGameUI.Instance.SetItemDetailInfo(id);
	}

	/// <summary>
	/// Repositions the mark on the stored index; if no cell exists there, the mark is left as is.
	/// </summary>
	public void CheckSelectedMark()
	{
		setSelectedMark(m_curCellRealIndex);
	}
	
	private void setSelectedMark()		// initialize.
	{
		// FindIndex returns -1 when the target id is absent; the mark then keeps its previous
		// visibility and position.
		m_curCellRealIndex = m_InvenUI.ItemInfoList.FindIndex(itemInfo => itemInfo.item_id == m_targetItemId);
		LMHInvenUI_Cell cell = m_InvenUI.GetCellByItemId(m_targetItemId);
		if (cell != null)
		{
			setVisible_SelectedMark(true);
			setSelectedMark(cell.gameObject);
		}
	}
	
	private void setSelectedMark(int idx)	// realIndex of cell.
	{	
		LMHInvenUI_Cell cell = m_InvenUI.GetCelllbyRealIndex(idx);
		if (cell != null)
		{
			setVisible_SelectedMark(true);
			setSelectedMark(cell.gameObject);	
		}
	}
	
	private void setSelectedMark(GameObject obj)
	{
		setVisible_SelectedMark(true);
		// Cells sit inside row objects, so x comes from the cell and y from its parent row; the
		// mark keeps its own z.
		m_SelectedMark.transform.localPosition = new Vector3(obj.transform.localPosition.x , obj.transform.parent.transform.localPosition.y, m_SelectedMark.transform.localPosition.z);
	}
	
	private void setVisible_SelectedMark(bool bVisible)
	{
		m_SelectedMark.gameObject.SetActive(bVisible);
	}
	
	private bool isVisible_Selectedmark()
	{
		return m_SelectedMark.gameObject.activeSelf;
	}
	
	/// <summary>
	/// Positions marks from the grid's material list by real index; a material with no cell leaves
	/// its mark's previous state.
	/// </summary>
	private void arrangeMaterialMark()
	{
		for (int i = 0 ; i < m_SubSelectedMark.Length ; i ++)
		{
			if (m_InvenUI.MatItemInfoList == null || i >= m_InvenUI.MatItemInfoList.Count)
			{
				m_SubSelectedMark[i].gameObject.SetActive(false);
				continue;
			}

			LMHInvenUI_Cell cell = m_InvenUI.GetCelllbyRealIndex(m_InvenUI.MatItemInfoList[i].realIndex);
			if (cell != null)
			{
				m_SubSelectedMark[i].gameObject.SetActive(true);
				m_SubSelectedMark[i].transform.localPosition = new Vector3(cell.transform.localPosition.x , cell.transform.parent.transform.localPosition.y, m_SubSelectedMark[i].transform.localPosition.z);
			}
		}
	}

	/// <summary>
	/// Used only in NewBlacksmith mode; materials come from the smith UI lists and are matched to
	/// cells by item id, so marks follow items across sorting.
	/// </summary>
	private void arrangeMaterialMarkNew()
	{
		if (LMHSceneGame.Instance.CurrentGameMode != LMHSceneGame.eGameMode.NewBlacksmith)
			return;

		switch (LMHSubSceneGameUI.Instance.m_NewBlacksmith.CurrentState)
		{
		case LMHGameUI_NewBlacksmith.eBlacksmithMode.Enchant_Ready:
		{
			// Enchant_Ready only hides surplus marks: with 5 marks and 2 materials, marks 2 to 4
			// are hidden and marks 0 and 1 are left untouched.
			for (int i = 0 ; i < m_SubSelectedMark.Length ; i ++)
			{
				if (i >= LMHSubSceneGameUI.Instance.m_NewBlacksmith.m_SmithUI_Enchant.MatItemInfoList.Count)
					m_SubSelectedMark[i].gameObject.SetActive(false);
			}
			break;
		}

		case LMHGameUI_NewBlacksmith.eBlacksmithMode.Enchant_Selection:
		case LMHGameUI_NewBlacksmith.eBlacksmithMode.Enchant_Selection_Sorting:
		{
			for (int i = 0 ; i < m_SubSelectedMark.Length ; i ++)
			{
				if (i >= LMHSubSceneGameUI.Instance.m_NewBlacksmith.m_SmithUI_Enchant.MatItemInfoList.Count)
				{
					m_SubSelectedMark[i].gameObject.SetActive(false);
					continue;
				}
				
				LMHInvenUI_Cell cell = m_InvenUI.GetCellByItemId(LMHSubSceneGameUI.Instance.m_NewBlacksmith.m_SmithUI_Enchant.MatItemInfoList[i].matItem.item_id);
				if (cell != null)
				{
					m_SubSelectedMark[i].gameObject.SetActive(true);
					m_SubSelectedMark[i].transform.localPosition = new Vector3(cell.transform.localPosition.x , cell.transform.parent.transform.localPosition.y, m_SubSelectedMark[i].transform.localPosition.z);
				}
			}
			break;
		}

		case LMHGameUI_NewBlacksmith.eBlacksmithMode.Sell_Selection:
		case LMHGameUI_NewBlacksmith.eBlacksmithMode.Sell_Selection_Sorting:
		{
			for (int i = 0 ; i < m_SubSelectedMark.Length ; i ++)
			{
				if (i >= LMHSubSceneGameUI.Instance.m_NewBlacksmith.m_SmithUI_Sell.MatItemInfoList.Count)
				{
					m_SubSelectedMark[i].gameObject.SetActive(false);
					continue;
				}
				
				LMHInvenUI_Cell cell = m_InvenUI.GetCellByItemId(LMHSubSceneGameUI.Instance.m_NewBlacksmith.m_SmithUI_Sell.MatItemInfoList[i].matItem.item_id);
				if (cell != null)
				{
					m_SubSelectedMark[i].gameObject.SetActive(true);
					m_SubSelectedMark[i].transform.localPosition = new Vector3(cell.transform.localPosition.x , cell.transform.parent.transform.localPosition.y, m_SubSelectedMark[i].transform.localPosition.z);
				}
			}
			break;
		}
		}

	}

	private void showToolTip(int cellIdx)
	{
		// The tooltip is activated before the lookup; when no record is found it stays active
		// without being re-initialized.
		m_ToolTip.gameObject.SetActive(true);

		ulong item_id = m_InvenUI.GetSelectedItemId(cellIdx);
		arca.ItemInfo itemInfo = PAGameDataManager.instance.GetCurrentAccount().AccountInventory.GetArcaItemByItemId(item_id);
		if (itemInfo == null)
			return;

		m_ToolTip.Initialize(itemInfo);

		// Aligns the tooltip's parent with the grid's panel so that cell positions and tooltip
		// positions share one space.
		m_ToolTip.transform.parent.localPosition = m_InvenUI.m_ParentPanel.transform.localPosition;
		Vector3 cell_pos = m_InvenUI.GetCellPosition(cellIdx);
		// The tooltip sits 50 units above the cell; cells at x 200 or more, such as x 250, use the
		// right-anchored layout.
		m_ToolTip.transform.localPosition = new Vector3(cell_pos.x, cell_pos.y + 50f, m_ToolTip.transform.localPosition.z);
		if (cell_pos.x >= 200)		m_ToolTip.UpdateToolTip_FromRight();
		else		m_ToolTip.UpdateToolTip_FromLeft();
	}
	
	private void hideToolTip()
	{
		m_ToolTip.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Only sends the request; inventory changes happen in onShopSellingItem.
	/// </summary>
	private void sellSelectedItem()
	{
		ulong item_id = m_InvenUI.GetSelectedItemId(m_curCellRealIndex);
		arca.ItemInfo itemInfo = PAGameDataManager.instance.GetCurrentAccount().AccountInventory.GetArcaItemByItemId(item_id);
		if (itemInfo != null)
		{
			Debug.Log ("sellSelectedItem\t\t\titem_id = " + itemInfo.item_id.ToString());
			PANetwork.Instance.GetShopNetwork().DoRequestSellItem(itemInfo.item_id, new PANetwork_Shop.OnShopSellingItemDelegate(onShopSellingItem));
		}
		else
		{
			Debug.Log ("sellSelectedItem\t\t\titemInfo is null ");
		}
	}
	
	private void onShopSellingItem(arca.ARCACLIENT_SHOP_SELLING_ITEM_ACK_PACKET ackPacket)
	{
		if (ackPacket.result == arca.eShopTradeResult.TRADE_RESULT_SUCCESS)
		{										
			// On success, one unit of the item at the selected index is removed from the account
			// inventory.
			ulong item_id = m_InvenUI.GetSelectedItemId(m_curCellRealIndex);
			arca.ItemInfo itemInfo = PAGameDataManager.instance.GetCurrentAccount().AccountInventory.GetArcaItemByItemId(item_id);
			if (itemInfo != null)
			{
				PAGameDataManager.instance.GetCurrentAccount().AccountInventory.RemoveItemByItemId(itemInfo.item_id, 1);
			}
		}
		else
		{
			// Result codes outside the four cases leave the text empty, so only the parenthesized
			// code is shown.
			string msg = string.Empty;
			switch(ackPacket.result)
			{
			case arca.eShopTradeResult.TRADE_RESULT_FAIL:					msg = PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "TradeFail");			break;
			case arca.eShopTradeResult.TRADE_RESULT_INVALID_CHARACTER_ID:	msg = PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "InvalidCharId");		break;
			case arca.eShopTradeResult.TRADE_RESULT_FULL_INVENTORY:			msg = PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "InventoryFull");		break;
			case arca.eShopTradeResult.TRADE_RESULT_NOT_ENOUGH_CRYSTAL:		msg = PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "NotEnoughMoney");		break;
			}
			PAGlobalUI.Instance.m_Messagebox.AddLogMessage(string.Format("{0} ({1})", msg, (int)ackPacket.result));
		}
		// Crystals are updated whenever the packet carries them, whether the sale succeeded or
		// failed.
		if (ackPacket.crystalsSpecified == true)
		{
			PAGameDataManager.instance.GetCurrentAccount().SetAccountCrystal(ackPacket.crystals);
		}
		closePopUp_Sell();
		
		// Refreshing at the same index lets the int overload clamp it when the sold item was last
		// in the list.
		RefreshInventory(m_curCellRealIndex);
	}

	/// <summary>
	/// OK callback for the enchant failure box; the confirm popup is already hidden, but the
	/// background is still on.
	/// </summary>
	private void closeBlackBg()
	{
		m_GO_BlackBg.SetActive(false);
	}
	
	/// <summary>
	/// No request is sent when the grid returns no material list.
	/// </summary>
	private void shopEnchant()
	{
		List<arca.MaterialItem> items = m_InvenUI.GetMaterialItemList();
		if (items == null)
			return;

		ulong nTargetItemId = m_InvenUI.GetSelectedItemId(m_curCellRealIndex);
		
		PANetwork.Instance.GetEnchantNetwork().DoRequestShopEnchant(nTargetItemId, items, new PANetwork_2_Enchant.OnShopEnchantDelegate(onShopEnchantItem));
	}
	
	private void onShopEnchantItem(arca.ARCACLIENT_SHOP_ENCHANT_ITEM_ACK_PACKET ackPacket)
	{
		// Each used material record is replaced in the account inventory, then crystals and the
		// target item are updated before the result popup opens; the cost is only logged.
		if (ackPacket.result == arca.ARCACLIENT_SHOP_ENCHANT_ITEM_ACK_PACKET.eResultCode.SUCCESS)
		{
			foreach (arca.ItemInfo item in ackPacket.use_item_info_list)
			{
				if (item != null)
					PAGameDataManager.instance.GetCurrentAccount().AccountInventory.ChangeArcaItemData(item);
			}
			if (ackPacket.costSpecified == true)
				Debug.Log ("cost = " + ackPacket.cost);
			if (ackPacket.crystalsSpecified)
			{
				PAGameDataManager.instance.GetCurrentAccount().SetAccountCrystal(ackPacket.crystals);
			}

			PAGameDataManager.instance.GetCurrentAccount().AccountInventory.UpdateEquipItemData(ackPacket.target_item_info);

			openPopUp_EnchantResult(ackPacket.target_item_info, ackPacket.update_info_list);
			PASoundManager.Instance.PlayAuioClip (m_AudioClip_EnchantSuccess);
		}
		else
		{
			string msg = string.Empty;
			switch (ackPacket.result)
			{
			case arca.ARCACLIENT_SHOP_ENCHANT_ITEM_ACK_PACKET.eResultCode.FAIL:				msg = PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "EnchantFail");
				break;
			case arca.ARCACLIENT_SHOP_ENCHANT_ITEM_ACK_PACKET.eResultCode.NOT_ENOUGH_MONEY:	msg = PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "NotEnoughMoney");
				break;
			case arca.ARCACLIENT_SHOP_ENCHANT_ITEM_ACK_PACKET.eResultCode.NOT_FOUND_ENC_ITEM:msg = PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "EncTargetNotFound");
				break;
			case arca.ARCACLIENT_SHOP_ENCHANT_ITEM_ACK_PACKET.eResultCode.NO_MATERIAL:		msg = PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "NoMaterial");
				break;
			}
			// A failure shows a one-button message box with the text and numeric code, for example
			// "text (2)"; unmatched codes leave the text empty.
			msg = string.Format("{0} ({1})", msg, (int)ackPacket.result);
			PAGlobalUI.Instance.m_Messagebox.ShowMessageBox();
			PAGlobalUI.Instance.m_Messagebox.SetMessage(msg);
			PAGlobalUI.Instance.m_Messagebox.SetOneButtonMode (PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "Ok"), new LMHMessageBox.OnMessageBoxButtonClickDelegate(closeBlackBg));
		}
	}
	
	/// <summary>
	/// The chosen sort order is saved to local settings before the refresh, so the next initialize
	/// reads it back.
	/// </summary>
	public void SortInventory(SortingType type)
	{
		m_CurrentSortingType = type;
		PALocalSettings.instance.SetInventorySortingType(m_CurrentSortingType);
		RefreshInventorySorting();
	}
}
