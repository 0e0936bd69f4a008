using UnityEngine;

public class LMHGameUI_NewBlacksmith : LMHGameUI
{
	/// <summary>
	/// Each *_Sorting value is an overlay on the base state of the same prefix, and each *_Popup_*
	/// value is layered over its selection screen; the back and finish-sorting paths below rely on
	/// these pairings.
	/// </summary>
	public enum eBlacksmithMode
	{
		MainMenu,
		Enchant_Ready,
		Enchant_Selection,
		Enchant_Ready_Sorting,
		Enchant_Selection_Sorting,
		Enchant_Popup_Confirm,
		Enchant_Popup_Result,
		Sell_Selection,
		Sell_Selection_Sorting,
		Sell_Popup_Confirm,
		Sell_Popup_Result,
		ItemList,
		ItemList_Sorting
	}

	/// <summary>
	/// Written only by changeSmithMode, and its only initial value before StartLMHGameUI is the
	/// enum default, MainMenu.
	/// </summary>
	private LMHGameUI_NewBlacksmith.eBlacksmithMode m_curState;

	public LMUIButtonScale m_LMUIButtonScale_BackButton;

	public PAUILabel m_Label_Titile;

	public UIPanel m_Panel_MainMenu;

	public LMHSmithUI_Enchant m_SmithUI_Enchant;

	public RALTENORSmithUI_Sell m_SmithUI_Sell;

	public LMHSmithUI_List m_SmithUI_List;

	public RALTENORSmithUI_SortingMenu m_SmithUI_SortingMenu;

	public PAUILabel m_Label_CrystalCount;

	public LMHGameUI_NewBlacksmith.eBlacksmithMode CurrentState
	{
		get
		{
			return this.m_curState;
		}
	}

	/// <summary>
	/// Sound ducking starts here and is paired with FinishDucking in StopLMHGameUI; the scene is
	/// notified only after the UI has entered MainMenu.
	/// </summary>
	public override void StartLMHGameUI()
	{
		PASoundManager.Instance.StartDucking();
		this.initialize();
		LMHSceneGame.Instance.OnCompleteBattleChangeGameMode();
	}

	public override void StopLMHGameUI()
	{
		PASoundManager.Instance.FinishDucking();
		this.clear();
	}

	/// <summary>
	/// A back key press is handled exactly like a click on the on-screen back button, and it always
	/// returns true.
	/// </summary>
	public override bool OnBackButtonPressed()
	{
		this.m_LMUIButtonScale_BackButton.OnClick();
		return true;
	}

	/// <summary>
	/// The main panel is hidden first, but changeSmithMode(MainMenu) turns it back on. Enchant and
	/// sell are initialized before that mode change, which calls their CloseUI.
	/// </summary>
	private void initialize()
	{
		this.m_Panel_MainMenu.gameObject.SetActive(false);
		this.m_SmithUI_Enchant.Initialize();
		this.m_SmithUI_Sell.Initialize();
		this.changeSmithMode(LMHGameUI_NewBlacksmith.eBlacksmithMode.MainMenu, true);
	}

	/// <summary>
	/// Only the enchant and sell panels are cleared; the list and sorting menu are left as they
	/// are.
	/// </summary>
	private void clear()
	{
		this.m_SmithUI_Enchant.Clear();
		this.m_SmithUI_Sell.Clear();
	}

	private void OnButtonClick(GameObject sender)
	{
		// Buttons are told apart by GameObject name, and string.Compare returns 0 only on an
		// exact, case-sensitive match.
		if (string.Compare(sender.name, "Button_Back") == 0)
		{
			// Back steps one level: from a sorting overlay or a confirm popup it returns with
			// bClear false, so the panel beneath keeps its contents. From a result popup or a
			// selection screen it returns with bClear true; from MainMenu it leaves the screen for
			// normal battle mode.
			switch (this.m_curState)
			{
			case LMHGameUI_NewBlacksmith.eBlacksmithMode.MainMenu:
				LMHSceneGame.Instance.ChangeGameMode(LMHSceneGame.eGameMode.Battle_Normal);
				break;
			case LMHGameUI_NewBlacksmith.eBlacksmithMode.Enchant_Ready:
				this.changeSmithMode(LMHGameUI_NewBlacksmith.eBlacksmithMode.MainMenu, true);
				break;
			case LMHGameUI_NewBlacksmith.eBlacksmithMode.Enchant_Ready_Sorting:
				this.changeSmithMode(LMHGameUI_NewBlacksmith.eBlacksmithMode.Enchant_Ready, false);
				break;
			case LMHGameUI_NewBlacksmith.eBlacksmithMode.Enchant_Selection:
				this.changeSmithMode(LMHGameUI_NewBlacksmith.eBlacksmithMode.Enchant_Ready, true);
				break;
			case LMHGameUI_NewBlacksmith.eBlacksmithMode.Enchant_Selection_Sorting:
				this.changeSmithMode(LMHGameUI_NewBlacksmith.eBlacksmithMode.Enchant_Selection, false);
				break;
			case LMHGameUI_NewBlacksmith.eBlacksmithMode.Enchant_Popup_Confirm:
				this.changeSmithMode(LMHGameUI_NewBlacksmith.eBlacksmithMode.Enchant_Selection, false);
				break;
			// After an enchant result, Back skips the selection screen and resets to
			// Enchant_Ready. For example, Enchant_Popup_Result goes to Enchant_Ready with bClear
			// true.
			case LMHGameUI_NewBlacksmith.eBlacksmithMode.Enchant_Popup_Result:
				this.changeSmithMode(LMHGameUI_NewBlacksmith.eBlacksmithMode.Enchant_Ready, true);
				break;
			case LMHGameUI_NewBlacksmith.eBlacksmithMode.Sell_Selection:
				this.changeSmithMode(LMHGameUI_NewBlacksmith.eBlacksmithMode.MainMenu, true);
				break;
			case LMHGameUI_NewBlacksmith.eBlacksmithMode.Sell_Selection_Sorting:
				this.changeSmithMode(LMHGameUI_NewBlacksmith.eBlacksmithMode.Sell_Selection, false);
				break;
			case LMHGameUI_NewBlacksmith.eBlacksmithMode.Sell_Popup_Confirm:
				this.changeSmithMode(LMHGameUI_NewBlacksmith.eBlacksmithMode.Sell_Selection, false);
				break;
			// A sell result returns to Sell_Selection with bClear true, which also reopens the
			// inventory (see changeSmithMode).
			case LMHGameUI_NewBlacksmith.eBlacksmithMode.Sell_Popup_Result:
				this.changeSmithMode(LMHGameUI_NewBlacksmith.eBlacksmithMode.Sell_Selection, true);
				break;
			case LMHGameUI_NewBlacksmith.eBlacksmithMode.ItemList:
				this.changeSmithMode(LMHGameUI_NewBlacksmith.eBlacksmithMode.MainMenu, true);
				break;
			case LMHGameUI_NewBlacksmith.eBlacksmithMode.ItemList_Sorting:
				this.changeSmithMode(LMHGameUI_NewBlacksmith.eBlacksmithMode.ItemList, false);
				break;
			}
		}
		else if (string.Compare(sender.name, "btn_menu_enchant") == 0)
		{
			this.changeSmithMode(LMHGameUI_NewBlacksmith.eBlacksmithMode.Enchant_Ready, true);
		}
		else if (string.Compare(sender.name, "btn_menu_sell") == 0)
		{
			this.changeSmithMode(LMHGameUI_NewBlacksmith.eBlacksmithMode.Sell_Selection, true);
		}
		else if (string.Compare(sender.name, "btn_menu_list") == 0)
		{
			this.changeSmithMode(LMHGameUI_NewBlacksmith.eBlacksmithMode.ItemList, true);
		}
		else if (string.Compare(sender.name, "btn_sorting") == 0)
		{
			// The sort button opens the overlay only from the four base list states; in MainMenu
			// or any popup or sorting state it does nothing.
			switch (this.m_curState)
			{
			case LMHGameUI_NewBlacksmith.eBlacksmithMode.Enchant_Ready:
				this.changeSmithMode(LMHGameUI_NewBlacksmith.eBlacksmithMode.Enchant_Ready_Sorting, false);
				break;
			case LMHGameUI_NewBlacksmith.eBlacksmithMode.Enchant_Selection:
				this.changeSmithMode(LMHGameUI_NewBlacksmith.eBlacksmithMode.Enchant_Selection_Sorting, false);
				break;
			case LMHGameUI_NewBlacksmith.eBlacksmithMode.Sell_Selection:
				this.changeSmithMode(LMHGameUI_NewBlacksmith.eBlacksmithMode.Sell_Selection_Sorting, false);
				break;
			case LMHGameUI_NewBlacksmith.eBlacksmithMode.ItemList:
				this.changeSmithMode(LMHGameUI_NewBlacksmith.eBlacksmithMode.ItemList_Sorting, false);
				break;
			}
		}
	}

	/// <summary>
	/// After user settings are saved, the flow re-enters Enchant_Selection with bClear true.
	/// </summary>
	private void onSaveUserSettingComplete()
	{
		this.changeSmithMode(LMHGameUI_NewBlacksmith.eBlacksmithMode.Enchant_Selection, true);
	}

	/// <summary>
	/// These Set* wrappers let sub-panels drive the shared state machine; bClear is passed
	/// unchanged to changeSmithMode.
	/// </summary>
	public void SetSmithMainMenuMode(bool bClear)
	{
		this.changeSmithMode(LMHGameUI_NewBlacksmith.eBlacksmithMode.MainMenu, bClear);
	}

	public void SetEnchantReadyMode(bool bClear)
	{
		this.changeSmithMode(LMHGameUI_NewBlacksmith.eBlacksmithMode.Enchant_Ready, bClear);
	}

	public void SetEnchantSelectionMode(bool bClear)
	{
		this.changeSmithMode(LMHGameUI_NewBlacksmith.eBlacksmithMode.Enchant_Selection, bClear);
	}

	public void SetEnchantConfirmEnchantMode(bool bClear)
	{
		this.changeSmithMode(LMHGameUI_NewBlacksmith.eBlacksmithMode.Enchant_Popup_Confirm, bClear);
	}

	public void SetEnchantResultMode(bool bClear)
	{
		this.changeSmithMode(LMHGameUI_NewBlacksmith.eBlacksmithMode.Enchant_Popup_Result, bClear);
	}

	public void SetSellSelectionMode(bool bClear)
	{
		this.changeSmithMode(LMHGameUI_NewBlacksmith.eBlacksmithMode.Sell_Selection, bClear);
	}

	public void SetSellConfirmMode(bool bClear)
	{
		this.changeSmithMode(LMHGameUI_NewBlacksmith.eBlacksmithMode.Sell_Popup_Confirm, bClear);
	}

	public void SetSellResultMode(bool bClear)
	{
		this.changeSmithMode(LMHGameUI_NewBlacksmith.eBlacksmithMode.Sell_Popup_Result, bClear);
	}

	/// <summary>
	/// Unlike the sort button, this handles only the enchant and item-list states. From
	/// Sell_Selection or any other state the call does nothing.
	/// </summary>
	public void SetSortingMode(bool bClear)
	{
		switch (this.m_curState)
		{
		case LMHGameUI_NewBlacksmith.eBlacksmithMode.Enchant_Ready:
			this.changeSmithMode(LMHGameUI_NewBlacksmith.eBlacksmithMode.Enchant_Ready_Sorting, bClear);
			break;
		case LMHGameUI_NewBlacksmith.eBlacksmithMode.Enchant_Selection:
			this.changeSmithMode(LMHGameUI_NewBlacksmith.eBlacksmithMode.Enchant_Selection_Sorting, bClear);
			break;
		case LMHGameUI_NewBlacksmith.eBlacksmithMode.ItemList:
			this.changeSmithMode(LMHGameUI_NewBlacksmith.eBlacksmithMode.ItemList_Sorting, bClear);
			break;
		}
	}

	/// <summary>
	/// Leaving a sorting overlay always uses bClear false, so the underlying list is not reset.
	/// </summary>
	public void FinishSortingMode()
	{
		switch (this.m_curState)
		{
		case LMHGameUI_NewBlacksmith.eBlacksmithMode.Enchant_Ready_Sorting:
			this.changeSmithMode(LMHGameUI_NewBlacksmith.eBlacksmithMode.Enchant_Ready, false);
			break;
		case LMHGameUI_NewBlacksmith.eBlacksmithMode.Enchant_Selection_Sorting:
			this.changeSmithMode(LMHGameUI_NewBlacksmith.eBlacksmithMode.Enchant_Selection, false);
			break;
		case LMHGameUI_NewBlacksmith.eBlacksmithMode.Sell_Selection_Sorting:
			this.changeSmithMode(LMHGameUI_NewBlacksmith.eBlacksmithMode.Sell_Selection, false);
			break;
		case LMHGameUI_NewBlacksmith.eBlacksmithMode.ItemList_Sorting:
			this.changeSmithMode(LMHGameUI_NewBlacksmith.eBlacksmithMode.ItemList, false);
			break;
		}
	}

	/// <summary>
	/// The state is stored before any panel changes, so CurrentState read during the switch already
	/// reports the new mode. A state with no case here still gets recorded.
	/// </summary>
	private void changeSmithMode(LMHGameUI_NewBlacksmith.eBlacksmithMode mode, bool bClear)
	{
		this.m_curState = mode;
		switch (mode)
		{
		// MainMenu closes every sub-panel and the inventory, then refreshes the crystal count.
		case LMHGameUI_NewBlacksmith.eBlacksmithMode.MainMenu:
			this.m_Label_Titile.text = PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "Tag_NewSmith_Title");
			this.m_Panel_MainMenu.gameObject.SetActive(true);
			this.m_SmithUI_Enchant.CloseUI();
			this.m_SmithUI_Sell.CloseUI();
			this.m_SmithUI_List.CloseUI();
			this.m_SmithUI_SortingMenu.CloseUI();
			LMHSubSceneGameUI.Instance.CloseInventory();
			this.setCrystalCount();
			break;
		// Enchant_Ready closes sell and list, opens enchant in its ready mode, opens the inventory
		// and sorting menu, signals the battle toast completion, and refreshes crystals.
		case LMHGameUI_NewBlacksmith.eBlacksmithMode.Enchant_Ready:
			this.m_Label_Titile.text = PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "Tag_NewSmith_Menu_Enchant");
			this.m_Panel_MainMenu.gameObject.SetActive(false);
			this.m_SmithUI_Sell.CloseUI();
			this.m_SmithUI_List.CloseUI();
			this.m_SmithUI_Enchant.OpenUI();
			this.m_SmithUI_Enchant.ChangeEnchantMode(LMHSmithUI_Enchant.eEnchantMode.Enchant_Ready, bClear);
			LMHSubSceneGameUI.Instance.OpenInventory();
			this.m_SmithUI_SortingMenu.OpenUI();
			LMHBattle.Instance.OnCompleteToastMessage();
			this.setCrystalCount();
			break;
		// Enchant_Selection neither opens nor closes the inventory, so it stays as the previous
		// state left it; the crystal label is not refreshed.
		case LMHGameUI_NewBlacksmith.eBlacksmithMode.Enchant_Selection:
			this.m_Label_Titile.text = PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "Tag_NewSmith_Menu_Enchant");
			this.m_Panel_MainMenu.gameObject.SetActive(false);
			this.m_SmithUI_Sell.CloseUI();
			this.m_SmithUI_List.CloseUI();
			this.m_SmithUI_SortingMenu.OpenUI();
			this.m_SmithUI_Enchant.OpenUI();
			this.m_SmithUI_Enchant.ChangeEnchantMode(LMHSmithUI_Enchant.eEnchantMode.Enchant_Selection, bClear);
			break;
		// Both enchant popups close the sorting menu, and Back from them reopens it through the
		// selection or ready state.
		case LMHGameUI_NewBlacksmith.eBlacksmithMode.Enchant_Popup_Confirm:
			this.m_Label_Titile.text = PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "Tag_NewSmith_Menu_Enchant");
			this.m_Panel_MainMenu.gameObject.SetActive(false);
			this.m_SmithUI_Sell.CloseUI();
			this.m_SmithUI_List.CloseUI();
			this.m_SmithUI_SortingMenu.CloseUI();
			this.m_SmithUI_Enchant.OpenUI();
			this.m_SmithUI_Enchant.ChangeEnchantMode(LMHSmithUI_Enchant.eEnchantMode.Enchant_Popup_Confirm, bClear);
			break;
		case LMHGameUI_NewBlacksmith.eBlacksmithMode.Enchant_Popup_Result:
			this.m_Label_Titile.text = PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "Tag_NewSmith_Menu_Enchant");
			this.m_Panel_MainMenu.gameObject.SetActive(false);
			this.m_SmithUI_Sell.CloseUI();
			this.m_SmithUI_List.CloseUI();
			this.m_SmithUI_SortingMenu.CloseUI();
			this.m_SmithUI_Enchant.OpenUI();
			this.m_SmithUI_Enchant.ChangeEnchantMode(LMHSmithUI_Enchant.eEnchantMode.Enchant_Popup_Result, bClear);
			break;
		case LMHGameUI_NewBlacksmith.eBlacksmithMode.Sell_Selection:
			this.m_Label_Titile.text = PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "Tag_NewSmith_Menu_Sell");
			this.m_Panel_MainMenu.gameObject.SetActive(false);
			this.m_SmithUI_Enchant.CloseUI();
			this.m_SmithUI_List.CloseUI();
			this.m_SmithUI_Sell.OpenUI();
			this.m_SmithUI_Sell.ChangeSellMode(RALTENORSmithUI_Sell.eSellMode.Sell_Selection, bClear);
			// The inventory is reopened only when bClear is true. Returning from a sort overlay or
			// confirm popup with false leaves it as it was.
			if (bClear)
			{
				LMHSubSceneGameUI.Instance.OpenInventory();
			}
			this.m_SmithUI_SortingMenu.OpenUI();
			this.setCrystalCount();
			break;
		// A sorting overlay changes only the sorting menu; the title and the panel beneath stay as
		// they were.
		case LMHGameUI_NewBlacksmith.eBlacksmithMode.Sell_Selection_Sorting:
			this.m_SmithUI_SortingMenu.OpenUI();
			this.m_SmithUI_SortingMenu.OpenMenu();
			break;
		case LMHGameUI_NewBlacksmith.eBlacksmithMode.Sell_Popup_Confirm:
			this.m_Label_Titile.text = PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "Tag_NewSmith_Menu_Sell");
			this.m_Panel_MainMenu.gameObject.SetActive(false);
			this.m_SmithUI_Enchant.CloseUI();
			this.m_SmithUI_List.CloseUI();
			this.m_SmithUI_SortingMenu.CloseUI();
			this.m_SmithUI_Sell.OpenUI();
			this.m_SmithUI_Sell.ChangeSellMode(RALTENORSmithUI_Sell.eSellMode.Sell_Popup_Confirm, bClear);
			break;
		case LMHGameUI_NewBlacksmith.eBlacksmithMode.Sell_Popup_Result:
			this.m_Label_Titile.text = PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "Tag_NewSmith_Menu_Sell");
			this.m_Panel_MainMenu.gameObject.SetActive(false);
			this.m_SmithUI_Enchant.CloseUI();
			this.m_SmithUI_List.CloseUI();
			this.m_SmithUI_SortingMenu.CloseUI();
			this.m_SmithUI_Sell.OpenUI();
			this.m_SmithUI_Sell.ChangeSellMode(RALTENORSmithUI_Sell.eSellMode.Sell_Popup_Result, bClear);
			break;
		// The sorting menu is closed and then opened again after the list and inventory open, so
		// it is active when this case ends.
		case LMHGameUI_NewBlacksmith.eBlacksmithMode.ItemList:
			this.m_Label_Titile.text = PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "Tag_NewSmith_Menu_List");
			this.m_Panel_MainMenu.gameObject.SetActive(false);
			this.m_SmithUI_Enchant.CloseUI();
			this.m_SmithUI_Sell.CloseUI();
			this.m_SmithUI_SortingMenu.CloseUI();
			this.m_SmithUI_List.OpenUI();
			LMHSubSceneGameUI.Instance.OpenInventory();
			this.m_SmithUI_SortingMenu.OpenUI();
			break;
		// These three overlays share the sell overlay's behaviour: they open the sorting menu and
		// expand its menu.
		case LMHGameUI_NewBlacksmith.eBlacksmithMode.Enchant_Ready_Sorting:
		case LMHGameUI_NewBlacksmith.eBlacksmithMode.Enchant_Selection_Sorting:
		case LMHGameUI_NewBlacksmith.eBlacksmithMode.ItemList_Sorting:
			this.m_SmithUI_SortingMenu.OpenUI();
			this.m_SmithUI_SortingMenu.OpenMenu();
			break;
		}
	}

	/// <summary>
	/// The label is optional; when it is null the count is skipped. "{0:n0}" adds group separators
	/// with no decimals, so 1234567 shows as 1,234,567 under a comma-grouping culture.
	/// </summary>
	private void setCrystalCount()
	{
		if (this.m_Label_CrystalCount != null)
		{
			this.m_Label_CrystalCount.text = string.Format("{0:n0}", PAGameDataManager.instance.GetCurrentAccount().AccountCrystal);
		}
	}

	/// <summary>
	/// The count goes to whichever panel owns the current state. MainMenu, ItemList and every
	/// sorting state drop it, so a count sent while a sort overlay is open is lost.
	/// </summary>
	public void SetItemTotalCount(int nCount)
	{
		switch (this.m_curState)
		{
		case LMHGameUI_NewBlacksmith.eBlacksmithMode.Enchant_Ready:
		case LMHGameUI_NewBlacksmith.eBlacksmithMode.Enchant_Selection:
		case LMHGameUI_NewBlacksmith.eBlacksmithMode.Enchant_Popup_Confirm:
		case LMHGameUI_NewBlacksmith.eBlacksmithMode.Enchant_Popup_Result:
			this.m_SmithUI_Enchant.SetItemTotalCount(nCount);
			break;
		case LMHGameUI_NewBlacksmith.eBlacksmithMode.Sell_Selection:
		case LMHGameUI_NewBlacksmith.eBlacksmithMode.Sell_Popup_Confirm:
		case LMHGameUI_NewBlacksmith.eBlacksmithMode.Sell_Popup_Result:
			this.m_SmithUI_Sell.SetItemTotalCount(nCount);
			break;
		}
	}
}
