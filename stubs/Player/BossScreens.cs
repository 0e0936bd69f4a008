// Stand-in Unity player (host): the boss-stage parts of the game scenes — the boss-ready screen (boss
// list and its cells, skill set, weapon and its popup) and the boss battle HUD with its result popup.
using UnityEngine;

static class BossScreens
{
	public static void BuildReady(LMHGameUI_BossModeReady ready)
	{
		GameObject go = ready.gameObject;
		ready.m_GO_BossSelection = Placeholders.Child(go, "BossSelection");
		ready.m_Panel_BossUI = Scenes.Add<RALTENORBossUI>(ready.m_GO_BossSelection, "BossUI");
		LMHBossUI_List list = ready.m_Panel_BossUI.m_BossUIList = Scenes.Add<LMHBossUI_List>(ready.m_Panel_BossUI.gameObject, "BossList");
		// Cells are cloned from the template as "BossUI_Cell_<n>"; the selected boss is shown apart.
		list.m_MoleculeTemplate = Cell(ready, list.gameObject, "BossUI_Cell");
		list.m_GO_SelectedBossUICell = Cell(ready, ready.m_Panel_BossUI.gameObject, "Selected_Boss");
		ready.m_LMUIButtonImage_SelectedBoss = list.m_GO_SelectedBossUICell.GetComponent<LMUIButtonImage>();
		list.m_GO_SelectedBossUICell.gameObject.SetActive(false);

		ready.m_GO_SkillSelection = Placeholders.Child(go, "SkillSelection");
		LMHSkillUI_Set set = ready.m_SkillSet = Scenes.Add<LMHSkillUI_Set>(ready.m_GO_SkillSelection, "SkillSet");
		set.m_Button_SkillSet = new LMUIButtonImage[3];
		set.m_SkillCell = new LMHSkillUI_Cell[3];
		for (int i = 0; i < 3; i++)
		{
			set.m_Button_SkillSet[i] = Scenes.Button<LMUIButtonImage>(ready, set.gameObject, "Button_Set_" + i);
			set.m_SkillCell[i] = Touchable(ready, set.gameObject, "skill_cell_" + i).AddComponent<LMHSkillUI_Cell>();
		}
		// A touched cell's balloon, in a panel of its own that it fades in once laid out.
		set.m_ToolTip = Scenes.Add<LMHSkillUI_ToolTip>(Scenes.Add<UIPanel>(ready.m_GO_SkillSelection, "Panel_ToolTip").gameObject, "ToolTip");
		set.m_ToolTip.m_Sprite_Balloon = Scenes.Balloons(set.m_ToolTip.gameObject);
		set.m_ToolTip.m_Label_SkillInfo = Scenes.Add<PAUILabel>(set.m_ToolTip.gameObject, "Label_SkillInfo");

		ready.m_GO_WeaponSelection = Placeholders.Child(go, "WeaponSelection");
		ready.m_WeaponCell = Scenes.Add<LMHInvenUI_Cell>(ready.m_GO_WeaponSelection, "WeaponCell");
		Scenes.Button<LMUIButtonMessage>(ready, ready.m_GO_WeaponSelection, "Button_changeWeapon");

		ready.m_Panel_ChangeWeapon = Scenes.Add<UIPanel>(go, "Panel_ChangeWeapon");
		ready.m_GO_PopUp_Weapon = ready.m_Panel_ChangeWeapon.gameObject;
		ready.m_WeaponCell_InDetailWin = Scenes.Add<LMHInvenUI_Cell>(ready.m_GO_PopUp_Weapon, "WeaponCell_Detail");
		// As in the inventory, no cell has the test label.
		Placeholders.KeepNull(ready.m_WeaponCell, "m_Label_Test");
		Placeholders.KeepNull(ready.m_WeaponCell_InDetailWin, "m_Label_Test");
		Scenes.Button<LMUIButtonMessage>(ready, ready.m_GO_PopUp_Weapon, "Button_Change");
		ready.m_LMUIButtonImage_Close_SelectWeapon = Scenes.Button<LMUIButtonImage>(ready, ready.m_GO_PopUp_Weapon, "Button_Close");

		// The start button dims itself through its own sprite.
		ready.m_GO_Bottom = Placeholders.Child(go, "Bottom");
		ready.m_Button_Start = Scenes.Button<LMUIButtonImage>(ready, ready.m_GO_Bottom, "Button_StartBattle");
		ready.m_Button_Start.gameObject.AddComponent<UISprite>();

		ready.m_GO_GhostUserChance = Placeholders.Child(go, "GhostUserChance");
		ready.m_Label_GhostUserChance = Scenes.Add<UILabel>(ready.m_GO_GhostUserChance, "Label_GhostUserChance");
		ready.m_GO_Tip = Placeholders.Child(go, "Tip");
		ready.m_LMUIButtonMessage_CloseTip = Scenes.Button<LMUIButtonMessage>(ready, ready.m_GO_Tip, "Button_CloseTip");
		Scenes.Button<LMUIButtonMessage>(ready, go, "Button_Tip");
	}

	// A boss cell: touching it selects its stage. Its cost labels sit in the groups the cell shows and hides.
	static LMHBossUI_Cell Cell(LMHGameUI_BossModeReady ready, GameObject parent, string name)
	{
		GameObject go = Placeholders.Child(parent, name);
		go.AddComponent<BoxCollider>();
		go.AddComponent<LMUIButtonImage>().m_ButtonMessageTarget = ready.gameObject;
		LMHBossUI_Cell cell = go.AddComponent<LMHBossUI_Cell>();
		cell.m_Sprite_Bg = new UISprite[4];
		for (int i = 0; i < 4; i++) cell.m_Sprite_Bg[i] = Scenes.Add<UISprite>(go, "Sprite_Bg_" + i);
		cell.m_Label_BossName = Scenes.Add<UILabel>(go, "Label_BossName");
		cell.m_GO_ModeMP = Scenes.Add<UISprite>(go, "ModeMP").gameObject;
		cell.m_GO_BasicMpUI = Placeholders.Child(cell.m_GO_ModeMP, "BasicMpUI");
		cell.m_Label_Basic_MpUI_NeededMP = Scenes.Add<UILabel>(cell.m_GO_BasicMpUI, "Label_NeededMP");
		cell.m_GO_Event_MpUI = Placeholders.Child(cell.m_GO_ModeMP, "Event_MpUI");
		cell.m_Label_EventMpUI_BasicNeededMp = Scenes.Add<UILabel>(cell.m_GO_Event_MpUI, "Label_BasicNeededMP");
		cell.m_Label_EventMpUI_EventNeededMp = Scenes.Add<UILabel>(cell.m_GO_Event_MpUI, "Label_EventNeededMP");
		cell.m_GO_ModeGhost = Scenes.Add<UISprite>(go, "ModeGhost").gameObject;
		cell.m_Label_NeededChanceForGhostUser = Scenes.Add<UILabel>(cell.m_GO_ModeGhost, "Label_NeededChance");
		cell.m_Label_NeededSoul = Scenes.Add<UILabel>(cell.m_GO_ModeGhost, "Label_NeededSoul");
		cell.m_Label_MpDesc = Scenes.Add<UILabel>(go, "Label_MpDesc");
		return cell;
	}

	// A touchable object that reports its clicks to target by its own name, with no caption.
	static GameObject Touchable(Component target, GameObject parent, string name)
	{
		GameObject go = Placeholders.Child(parent, name);
		go.AddComponent<BoxCollider>();
		go.AddComponent<LMUIButtonMessage>().m_objButtonTarget = target.gameObject;
		return go;
	}

	public static void BuildBattleUI(LMHBattleUI_Boss boss)
	{
		GameObject go = boss.gameObject;
		boss.m_Button_Quit = Scenes.Button<LMUIButtonImage>(boss, go, "Button_Exit");
		// Each skill button: its own sprite, the skill's icon and level, the mark while aiming it, and the cooldown's fill.
		boss.m_SkillButtons = new LMHBattleUI_Boss.cSkillButton[3];
		for (int i = 0; i < 3; i++)
		{
			GameObject button = Scenes.Button<LMUIButtonMessage>(boss, go, "Button_Skill_" + (i + 1)).gameObject;
			LMHBattleUI_Boss.cSkillButton skill = boss.m_SkillButtons[i] = new LMHBattleUI_Boss.cSkillButton();
			skill.m_UISprite_Button = button.AddComponent<UISprite>();
			skill.m_UISprite_Icon = Scenes.Add<UISprite>(button, "Icon");
			skill.m_UILabel_Count = Scenes.Add<UILabel>(skill.m_UISprite_Icon.gameObject, "Label_Level");
			skill.m_UISprite_Select = Scenes.Caption(Scenes.Add<UISprite>(button, "Select"), "aiming");
			skill.m_UISprite_CoolTime = Scenes.Add<UISprite>(button, "CoolTime");
		}
		// The auto mode's mark on its button; the attack target is marked on the field.
		boss.m_GO_AutoModeOn = Scenes.Caption(Scenes.Add<UISprite>(Scenes.Button<LMUIButtonMessage>(boss, go, "Button_Auto").gameObject, "AutoModeOn"), "on").gameObject;
		Scenes.Button<LMUIButtonMessage>(boss, go, "Button_Target");
		// The fever button's glow once the gauge is full, shown as a caption.
		GameObject fever = Scenes.Button<LMUIButtonMessage>(boss, go, "Button_Fever").gameObject;
		boss.m_GO_FeverActivation = Placeholders.Child(fever, "FeverActivation");
		Scenes.Add<UILabel>(boss.m_GO_FeverActivation, "Label").text = "Ready";
		boss.m_Color_TimeRemain_Normal = Color.white;
		boss.m_Color_TimeRemain_HurryUp = new Color(1f, 0f, 0f, 1f);

		// The mission banners end by calling the HUD back, as the scene's tweens do.
		boss.m_Tween_MissionStart = Banner(go, "Tween_MissionStart", boss.OnFinishedStartMission);
		boss.m_Tween_MissionClear = Banner(go, "Tween_MissionClear", boss.OnFinishedMissionClear);
		boss.m_Tween_MissionFail = Banner(go, "Tween_MissionFail", boss.OnFinishedMissionFail);
		boss.m_Tween_FeverText = Banner(go, "Tween_FeverText", null);
		Scenes.Add<UILabel>(boss.m_Tween_FeverText.gameObject, "Label_Fever").text = "FEVER";

		boss.m_BlackBg = Placeholders.Child(go, "BlackBg");
		LMHBattleUI_BattleReward reward = Scenes.Add<LMHBattleUI_BattleReward>(boss.m_BlackBg, "PopUp_Result");
		boss.m_GO_PopUp_Result = reward.gameObject;
		reward.m_GO_Content = Placeholders.Child(reward.gameObject, "Content");
		reward.m_GO_RewardCell = Scenes.Add<LMHBattleUI_RewardCell>(reward.m_GO_Content, "RewardCell").gameObject;
		reward.m_GO_RewardCell.AddComponent<BoxCollider>();
		boss.m_LMUIButtonImage_ResultOk = Scenes.Button<LMUIButtonImage>(boss, reward.gameObject, "Button_Result_Ok");
		Scenes.Button<LMUIButtonMessage>(boss, reward.gameObject, "Button_Result_Retry");
		Scenes.Button<LMUIButtonMessage>(boss, reward.gameObject, "Button_BossModeExit");
	}

	// The templates of the numbers a boss-stage hit shows and of the drops a kill throws (Tam, crystal, item).
	public static void BuildFloatingTexts(LMHBattle battle)
	{
		RALTENORDamageText damage = battle.m_InGameUI.m_GO_DamageText = Scenes.Add<RALTENORDamageText>(battle.m_GO_Battle, "DamageText");
		damage.m_DamageColor = Color.white;
		damage.m_DamageCriticalColor = new Color(1f, 0.8f, 0f, 1f);
		damage.m_HealColor = new Color(0f, 1f, 0f, 1f);
		damage.m_SpriteRenderer_Numbers = new SpriteRenderer[6];
		for (int i = 0; i < 6; i++) damage.m_SpriteRenderer_Numbers[i] = Scenes.Add<SpriteRenderer>(damage.gameObject, "Number_" + i);
		damage.m_SpriteNumbers = new Sprite[10];
		for (int i = 0; i < 10; i++) damage.m_SpriteNumbers[i] = new Sprite("Number_" + i, new Rect(0, 0, 20, 28));
		// The pickup draws with its own SpriteRenderer; an item's sprite is found by its id in five digits.
		RALTENORGetItem getItem = battle.m_InGameUI.m_GO_GetItem = Scenes.Add<SpriteRenderer>(battle.m_GO_Battle, "GetItem").gameObject.AddComponent<RALTENORGetItem>();
		getItem.m_Sprite_ItemList = Data.Rows("Item", 0).ConvertAll(e => new Sprite(string.Format("Item_{0:00000}", e.Key), new Rect(0, 0, 32, 32))).ToArray();
	}

	static UITweener Banner(GameObject parent, string name, EventDelegate.Callback onFinished)
	{
		TweenScale tween = Scenes.Add<TweenScale>(parent, name);
		tween.duration = 1.5f;
		if (onFinished != null) EventDelegate.Add(tween.onFinished, onFinished, false);
		return tween;
	}
}
