// Stand-in Unity player (host): the skill book, inventory and new blacksmith screens of v2Scene110_GameUI,
// with the parts their code looks up by name, by child order or by parent.
using UnityEngine;

static class SkillSmithScreens
{
	// The skill book: 20 skill entries (15 active, 5 passive), the three skill sets and the learn popup.
	public static void BuildSkillBook(LMHGameUI_SkillBook book)
	{
		GameObject go = book.gameObject;
		book.m_GO_Tip = Placeholders.Child(go, "Tip");
		book.m_LMUIButtonMessage_CloseTip = Scenes.Button<LMUIButtonMessage>(book, book.m_GO_Tip, "Button_CloseTip");
		book.m_Label_CrystalCount = Scenes.Add<PAUILabel>(go, "Label_CrystalCount");
		book.m_Label_TrainingBookCount = Scenes.Add<PAUILabel>(go, "Label_TrainingBookCount");
		book.m_Panel_SkillCellList = Scenes.Add<UIPanel>(go, "Panel_SkillCellList");
		for (int i = 0; i < 20; i++)
			SkillMolecule(book, book.m_Panel_SkillCellList.gameObject, "skill_mol_" + i);
		book.m_SkillSet = SkillSet(book, go);

		book.m_BlackBG_PopUp = Placeholders.Child(go, "BlackBG_PopUp");
		LMHSkillUI_PopUp popup = book.m_SkillEnchantPopUp = Scenes.Add<LMHSkillUI_PopUp>(go, "PopUp");
		popup.m_Button_Enchant = SpriteButton(book, popup.gameObject, "Button_PopUp_Enchant");
		Scenes.Add<PAUILabel>(popup.m_Button_Enchant.gameObject, "Label_Action");
		book.m_LMUIButtonImage_PopupCancel = popup.m_Button_Cancel = Scenes.Button<LMUIButtonImage>(book, popup.gameObject, "Button_PopUp_Cancel");
		popup.m_Toggle_Crystal = Toggle(popup.gameObject, "Toggle_Crystal", popup.OnChangePayment);
		popup.m_Toggle_Crystal.value = true;
		popup.m_Toggle_Book = Toggle(popup.gameObject, "Toggle_TrainingBook", popup.OnChangePayment);
		popup.m_SkillCell = SkillCell(popup.gameObject, "SkillCell");
	}

	// The new skill book: tabs (sets or enchanting, active or passive skills), the skill entries cloned from
	// one template ("skill_mol_N"), the skill sets under a holder of their own, and the learn popup.
	public static void BuildNewSkillBook(LMHGameUI_NewSkillBook book)
	{
		GameObject go = book.gameObject;
		book.m_Label_CrystalCount = Scenes.Add<PAUILabel>(go, "Label_CrystalCount");
		book.m_Label_TrainingBookCount = Scenes.Add<PAUILabel>(go, "Label_TrainingBookCount");
		book.m_Button_TabSubmit = Scenes.Button<LMUIButtonImage>(book, go, "Button_Tab_Submit");
		book.m_Button_TabEnchant = Scenes.Button<LMUIButtonImage>(book, go, "Button_Tab_Enchant");
		book.m_Button_TabActive = Scenes.Button<LMUIButtonImage>(book, go, "Button_Active");
		book.m_Button_TabPassive = Scenes.Button<LMUIButtonImage>(book, go, "Button_Passive");
		book.m_Panel_SkillCellList = Scenes.Add<UIPanel>(go, "Panel_SkillCellList");
		book.m_skillMolecule = SkillMolecule(book, book.m_Panel_SkillCellList.gameObject, "skill_mol");
		book.m_skillMolecule.gameObject.SetActive(false);
		book.m_SkillSet = SkillSet(book, Placeholders.Child(go, "SkillSets"));

		book.m_BlackBG_PopUp = Placeholders.Child(go, "BlackBG_PopUp");
		LMHSkillUI_NewPopUp popup = book.m_SkillEnchantPopUp = Scenes.Add<LMHSkillUI_NewPopUp>(go, "PopUp");
		popup.m_Button_Enchant = SpriteButton(book, popup.gameObject, "Button_PopUp_Enchant");
		Scenes.Add<PAUILabel>(popup.m_Button_Enchant.gameObject, "Label_Action");
		popup.m_Button_Cancel = Scenes.Button<LMUIButtonImage>(book, popup.gameObject, "Button_PopUp_Cancel");
		popup.m_Toggle_Crystal = Toggle(popup.gameObject, "Toggle_Crystal", popup.OnChangePayment);
		popup.m_Toggle_Crystal.value = true;
		popup.m_Toggle_Book = Toggle(popup.gameObject, "Toggle_TrainingBook", popup.OnChangePayment);
		popup.m_SkillCell = SkillCell(popup.gameObject, "SkillCell");
		popup.gameObject.SetActive(false);
		book.m_BlackBG_PopUp.SetActive(false);
	}

	// A skill entry ("skill_mol_N"): its learn, enchant and submit buttons are its own children (the books
	// read their parent).
	static LMHSkillUI_Molecule SkillMolecule(LMHGameUI book, GameObject parent, string name)
	{
		GameObject go = Placeholders.Child(parent, name);
		go.AddComponent<BoxCollider>();
		go.AddComponent<LMUIButtonMessage>().m_objButtonTarget = book.gameObject;
		LMHSkillUI_Molecule mol = go.AddComponent<LMHSkillUI_Molecule>();
		mol.m_SkillCell = SkillCell(go, "SkillCell");
		mol.m_Label_SkillName = Scenes.Add<PAUILabel>(go, "Label_SkillName");
		mol.m_Label_SkillDescription = Scenes.Add<PAUILabel>(go, "Label_SkillDescription");
		GameObject cost = Placeholders.Child(go, "Cost");
		mol.m_Label_RequiredCrystal = Scenes.Add<PAUILabel>(cost, "Label_RequiredCrystal");
		mol.m_Label_RequiredBook = Scenes.Add<PAUILabel>(cost, "Label_RequiredBook");
		mol.m_Button_Learn = Scenes.Button<LMUIButtonImage>(book, go, "button_learn");
		mol.m_Button_Enchant = Scenes.Button<LMUIButtonImage>(book, go, "button_enchant");
		mol.m_Button_Submit = Scenes.Button<LMUIButtonImage>(book, go, "button_submit");
		mol.m_Sprite_Bg = new UISprite[4];
		for (int k = 0; k < 4; k++)
			mol.m_Sprite_Bg[k] = Scenes.Add<UISprite>(go, "Sprite_Bg" + k);
		mol.m_GO_Equipped = Scenes.Add<UISprite>(go, "Equipped").gameObject;
		Scenes.Add<UISprite>(mol.m_GO_Equipped, "Mark");
		Scenes.Add<UILabel>(mol.m_GO_Equipped, "Label").text = "Equipped";
		return mol;
	}

	// The three sets ("Button_Set_N") and the current set's cells ("set_cell_N", each with its "button_remover").
	static LMHSkillUI_Set SkillSet(LMHGameUI book, GameObject parent)
	{
		LMHSkillUI_Set set = Scenes.Add<LMHSkillUI_Set>(parent, "SkillSet");
		set.m_Button_SkillSet = new LMUIButtonImage[3];
		set.m_SkillCell = new LMHSkillUI_Cell[3];
		for (int i = 0; i < 3; i++)
		{
			set.m_Button_SkillSet[i] = Scenes.Button<LMUIButtonImage>(book, set.gameObject, "Button_Set_" + i);
			LMHSkillUI_Cell cell = set.m_SkillCell[i] = SkillCell(set.gameObject, "set_cell_" + i);
			cell.gameObject.AddComponent<BoxCollider>();
			cell.gameObject.AddComponent<LMUIButtonMessage>().m_objButtonTarget = book.gameObject;
			cell.m_Button_Remover = Scenes.Button<LMUIButtonScale>(book, cell.gameObject, "button_remover");
		}
		return set;
	}

	static LMHSkillUI_Cell SkillCell(GameObject parent, string name)
	{
		LMHSkillUI_Cell cell = Scenes.Add<LMHSkillUI_Cell>(parent, name);
		cell.gameObject.AddComponent<UIWidget>();
		// The level shows on the icon, and hides with it.
		cell.m_Skill_Icon = Scenes.Add<UISprite>(cell.gameObject, "Skill_Icon");
		cell.m_Label_SkillLevel = Scenes.Add<PAUILabel>(cell.m_Skill_Icon.gameObject, "Label_SkillLevel");
		return cell;
	}

	static void Buttons(Component target, GameObject parent, params string[] names)
	{
		foreach (string name in names) Scenes.Button<LMUIButtonMessage>(target, parent, name);
	}

	static UIToggle Toggle(GameObject parent, string name, EventDelegate.Callback onChange)
	{
		UIToggle toggle = Scenes.Add<UIToggle>(parent, name);
		toggle.group = 1;
		toggle.gameObject.AddComponent<BoxCollider>();
		Scenes.Add<UILabel>(toggle.gameObject, "Label").text = name.Substring(7);
		EventDelegate.Add(toggle.onChange, onChange, false);
		return toggle;
	}

	// The shared inventory: its first child is the scrolling panel, which holds the rows ("Row_N") of five
	// cells ("item_cell_0..4"); rows must cover the panel's height, or the scrolling moves them.
	public static void BuildInventory(LMHGameUI_Inventory inv)
	{
		GameObject scroll = Scenes.Add<UIPanel>(inv.gameObject, "Panel_Scroll").gameObject;
		scroll.AddComponent<UIScrollView>();
		LMHInvenUI invenUI = inv.m_InvenUI = Scenes.Add<LMHInvenUI>(scroll, "InvenUI");
		invenUI.m_OwnerGameUI = inv;
		invenUI.m_ParentPanel = scroll.GetComponent<UIPanel>();
		for (int row = 0; row < 7; row++)
		{
			GameObject mol = Scenes.Add<LMHInvenUI_Molecule>(invenUI.gameObject, "Row_" + row).gameObject;
			for (int i = 0; i < 5; i++)
				InvenCell(mol, "item_cell_" + i, inv);
		}
		// The marks the chosen materials get over their cells, one for each material cell.
		inv.m_SubSelectedMark = new UISprite[5];
		for (int i = 0; i < 5; i++)
			inv.m_SubSelectedMark[i] = Scenes.Add<UISprite>(invenUI.gameObject, "SubSelectedMark_" + i);
		// The old blacksmith's popups: sale, enchant confirmation (materials and price), enchant result.
		inv.m_GO_BlackBg = Scenes.Button<LMUIButtonMessage>(inv, inv.gameObject, "black_bg").gameObject;
		LMHInvenUI_PopUp sell = inv.m_PopUp_Sell = Scenes.Add<LMHInvenUI_PopUp>(inv.gameObject, "PopUp_Sell");
		sell.m_ItemCells = new[] { InvenCell(sell.gameObject, "ItemCell", null) };
		Buttons(inv, sell.gameObject, "Button_Sell_Ok", "Button_Sell_Cancel");
		LMHInvenUI_EncConfirm confirm = inv.m_PopUp_Enchant = Scenes.Add<LMHInvenUI_EncConfirm>(inv.gameObject, "PopUp_Enchant");
		confirm.m_EncCell = new LMHInvenUI_EncConfirm.EncCell[5];
		for (int i = 0; i < 5; i++)
		{
			LMHInvenUI_EncConfirm.EncCell encCell = confirm.m_EncCell[i] = new LMHInvenUI_EncConfirm.EncCell();
			encCell.m_ItemCell = InvenCell(confirm.gameObject, "enc_cell_" + i, null);
			Placeholders.KeepNull(encCell.m_ItemCell, "m_Label_ItemOption", "m_Label_Exp", "m_ProgressBar", "m_PrevProgressBar");
			encCell.m_Label_Type = Scenes.Add<PAUILabel>(encCell.m_ItemCell.gameObject, "Label_Type");
		}
		Buttons(inv, confirm.gameObject, "Button_Enc_Popup_Ok", "Button_Enc_Popup_Cancel");
		LMHInvenUI_PopUp result = inv.m_PopUp_EnchantResult = Scenes.Add<LMHInvenUI_PopUp>(inv.gameObject, "PopUp_EnchantResult");
		result.m_ItemCells = new[] { InvenCell(result.gameObject, "ItemCell", null) };
		inv.m_ToolTip = Scenes.Add<LMHInvenUI_ToolTip>(inv.gameObject, "ToolTip");
		inv.m_ToolTip.m_Sprite_Balloon = Scenes.Balloons(inv.m_ToolTip.gameObject);
	}

	// The old blacksmith over the shared inventory: the chosen item, its buttons, and the enchant materials
	// (cells of the materials panel, each with its remove button).
	public static void BuildBlacksmith(LMHGameUI_Blacksmith smith, LMHGameUI_Inventory inv)
	{
		GameObject go = smith.gameObject;
		smith.m_Inventory = inv;
		smith.m_GO_Tip = Placeholders.Child(go, "Tip");
		smith.m_LMUIButtonMessage_CloseTip = Scenes.Button<LMUIButtonMessage>(smith, smith.m_GO_Tip, "Button_CloseTip");
		smith.m_Label_CrystalCount = Scenes.Add<PAUILabel>(go, "Label_CrystalCount");
		smith.m_Label_ItemCount = Scenes.Add<PAUILabel>(go, "Label_ItemCount");
		smith.m_ItemCell = InvenCell(go, "ItemCell", null);
		smith.m_GO_smith_normal = Placeholders.Child(go, "smith_normal");
		smith.m_Button_Sell = SpriteButton(smith, smith.m_GO_smith_normal, "Button_Sell");
		smith.m_Button_Enchant = SpriteButton(smith, smith.m_GO_smith_normal, "Button_Enchant");
		smith.m_Button_Equip = SpriteButton(smith, smith.m_GO_smith_normal, "Button_Equip");
		smith.m_GO_smith_enchant = Placeholders.Child(go, "smith_enchant");
		smith.m_Button_Enchant_Ok = SpriteButton(smith, smith.m_GO_smith_enchant, "Button_Enchant_Ok");
		Buttons(smith, smith.m_GO_smith_enchant, "Button_Enchant_Cancel");
		smith.m_MaterialsEnchant = Scenes.Add<LMHInvenUI_Materials>(smith.m_GO_smith_enchant, "Materials");
		smith.m_MaterialsEnchant.m_MaterialCells = MaterialCells(smith, smith.m_MaterialsEnchant.gameObject);
		smith.m_MaterialsEnchant.m_Label_RequiredCrystal = Scenes.Add<PAUILabel>(smith.m_GO_smith_enchant, "Label_RequiredCrystal");
	}

	static LMUIButtonImage SpriteButton(Component target, GameObject parent, string name)
	{
		LMUIButtonImage button = Scenes.Button<LMUIButtonImage>(target, parent, name);
		button.gameObject.AddComponent<UISprite>();
		return button;
	}

	// An item cell; with a target it is an inventory cell (a button sending its clicks there, without the
	// detail cell's option, exp and gauges). No cell has the test label.
	static LMHInvenUI_Cell InvenCell(GameObject parent, string name, Component target)
	{
		LMHInvenUI_Cell cell = Scenes.Add<LMHInvenUI_Cell>(parent, name);
		Placeholders.KeepNull(cell, "m_Label_Test");
		if (target != null)
		{
			cell.gameObject.AddComponent<BoxCollider>();
			cell.gameObject.AddComponent<LMUIButtonMessage>().m_objButtonTarget = target.gameObject;
			Placeholders.KeepNull(cell, "m_Label_ItemOption", "m_Label_Exp", "m_ProgressBar", "m_PrevProgressBar");
		}
		cell.m_Label_ItemName = Scenes.Add<PAUILabel>(cell.gameObject, "Label_ItemName");
		cell.m_Label_ItemCount = Scenes.Add<PAUILabel>(cell.gameObject, "Label_ItemCount");
		cell.m_Sprite_LockIcon = Scenes.Add<UISprite>(cell.gameObject, "Sprite_LockIcon");
		Scenes.Add<UILabel>(cell.m_Sprite_LockIcon.gameObject, "Label").text = "Locked";
		return cell;
	}

	// Material or sale cells, each with its remove button ("Button_AddRemove_N", a child of the cell).
	static LMHInvenUI_Cell[] MaterialCells(Component owner, GameObject parent)
	{
		LMHInvenUI_Cell[] cells = new LMHInvenUI_Cell[5];
		for (int i = 0; i < 5; i++)
		{
			cells[i] = InvenCell(parent, "mat_cell_" + i, null);
			Placeholders.KeepNull(cells[i], "m_Label_ItemOption", "m_Label_Exp", "m_ProgressBar", "m_PrevProgressBar");
			cells[i].m_GO_AddRemove_0 = Scenes.Button<LMUIButtonImage>(owner, cells[i].gameObject, "Button_AddRemove_" + i).gameObject;
			cells[i].m_GO_AddRemove_0.AddComponent<UISprite>();
		}
		return cells;
	}

	static LMHSmithUI_Confirm Confirm(GameObject parent, string name, out LMUIButtonImage ok)
	{
		LMHSmithUI_Confirm confirm = Scenes.Add<LMHSmithUI_Confirm>(parent, name);
		ok = Scenes.Button<LMUIButtonImage>(confirm, confirm.gameObject, "Button_Confirm_Ok");
		Scenes.Button<LMUIButtonImage>(confirm, confirm.gameObject, "Button_Confirm_Cancel");
		confirm.gameObject.SetActive(false);
		return confirm;
	}

	// The new blacksmith: main menu, enchant panel (target cell with its lock button, materials, confirm and
	// result popups), sale panel, item list and the sorting menu.
	public static void BuildNewBlacksmith(LMHGameUI_NewBlacksmith smith)
	{
		GameObject go = smith.gameObject;
		smith.m_Label_Titile = Scenes.Add<PAUILabel>(go, "Label_Title");
		smith.m_Label_CrystalCount = Scenes.Add<PAUILabel>(go, "Label_CrystalCount");
		smith.m_Panel_MainMenu = Scenes.Add<UIPanel>(go, "Panel_MainMenu");
		Buttons(smith, smith.m_Panel_MainMenu.gameObject, "btn_menu_list", "btn_menu_enchant", "btn_menu_sell");

		LMHSmithUI_Enchant enc = smith.m_SmithUI_Enchant = Scenes.Add<LMHSmithUI_Enchant>(go, "SmithUI_Enchant");
		GameObject encGo = enc.gameObject;
		enc.m_ItemCell = InvenCell(encGo, "ItemCell", null);
		LMUIButtonScale lockButton = Scenes.Button<LMUIButtonScale>(enc, enc.m_ItemCell.gameObject, "btn_lock");
		enc.m_ItemCell.m_Sprite_LockButton = lockButton.gameObject.AddComponent<UISprite>();
		enc.m_Label_ItemCount = Scenes.Add<PAUILabel>(encGo, "Label_ItemCount");
		enc.m_Button_Enchant = Scenes.Button<LMUIButtonImage>(enc, encGo, "Button_Enchant");
		enc.m_Button_Enchant.gameObject.AddComponent<UISprite>();
		enc.m_Button_Equip = Scenes.Button<LMUIButtonImage>(enc, encGo, "Button_Equip");
		enc.m_Button_Equip.gameObject.AddComponent<UISprite>();
		enc.m_GO_Enchant = Placeholders.Child(encGo, "Enchant");
		enc.m_Button_Cancel = Scenes.Button<LMUIButtonImage>(enc, enc.m_GO_Enchant, "Button_Cancel");
		enc.m_MaterialCells = MaterialCells(enc, enc.m_GO_Enchant);
		enc.m_Label_RequiredCrystal = Scenes.Add<PAUILabel>(enc.m_GO_Enchant, "Label_RequiredCrystal");
		enc.m_PopUp_EnchantConfirm = Confirm(encGo, "PopUp_EnchantConfirm", out enc.m_Button_EnchantOk);
		LMHSmithUI_EnchantResult result = enc.m_PopUp_EnchantResult = Scenes.Add<LMHSmithUI_EnchantResult>(encGo, "PopUp_EnchantResult");
		result.m_ItemCell = InvenCell(result.gameObject, "ItemCell", null);
		result.m_Label_Description = Scenes.Add<PAUILabel>(result.gameObject, "Label_Description");
		result.m_GO_BlackBg = Scenes.Button<LMUIButtonMessage>(enc, encGo, "black_bg").gameObject;
		result.m_GO_BlackBg.SetActive(false);
		result.gameObject.SetActive(false);
		encGo.SetActive(false);

		RALTENORSmithUI_Sell sell = smith.m_SmithUI_Sell = Scenes.Add<RALTENORSmithUI_Sell>(go, "SmithUI_Sell");
		sell.m_Label_ItemsToSellCount = Scenes.Add<PAUILabel>(sell.gameObject, "Label_ItemsToSellCount");
		sell.m_Label_AcquiredCrystal = Scenes.Add<PAUILabel>(sell.gameObject, "Label_AcquiredCrystal");
		sell.m_Label_ItemCount = Scenes.Add<PAUILabel>(sell.gameObject, "Label_ItemCount");
		sell.m_Button_Sell = Scenes.Button<LMUIButtonImage>(sell, sell.gameObject, "Button_Sell");
		sell.m_Button_Cancel = Scenes.Button<LMUIButtonImage>(sell, sell.gameObject, "Button_Cancel");
		sell.m_MaterialCells = MaterialCells(sell, sell.gameObject);
		sell.m_PopUp_SellConfirm = Confirm(sell.gameObject, "PopUp_SellConfirm", out _);
		sell.gameObject.SetActive(false);

		smith.m_SmithUI_List = Scenes.Add<LMHSmithUI_List>(go, "SmithUI_List");
		smith.m_SmithUI_List.gameObject.SetActive(false);

		RALTENORSmithUI_SortingMenu sort = smith.m_SmithUI_SortingMenu = Scenes.Add<RALTENORSmithUI_SortingMenu>(go, "SortingMenu");
		sort.m_ButtonMessage_Sorting = Scenes.Button<LMUIButtonMessage>(sort, sort.gameObject, "btn_sorting");
		sort.m_Label_Sorting = Scenes.Add<PAUILabel>(sort.gameObject, "Label_Sorting");
		sort.m_BlackBg = Scenes.Add<LMUIButtonMessage>(sort.gameObject, "BlackBg");
		sort.m_MenuWindow = Placeholders.Child(sort.gameObject, "MenuWindow");
		Buttons(sort, sort.m_MenuWindow, "btn_sorting_0", "btn_sorting_1", "btn_sorting_2", "btn_sorting_3");
		sort.gameObject.SetActive(false);
	}
}
