// Stand-in Unity player (host): the scene builders. Each builds a scene's root objects with the game's
// components and the values the code needs; Placeholders fills the rest as an editor scene would.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

static class Scenes
{
	public const string Persistent = "v2Scene000_Persistent", Update = "v2Scene010_Update", GlobalUI = "v2Scene050_GlobalUI",
		Managers = "v2Scene060_Managers", Game = "v2Scene100_Game", GameUI = "v2Scene110_GameUI";

	// The scenes that come from asset bundles (the first two are in the build).
	public static readonly string[] BundleScenes = { GlobalUI, Managers, Game, GameUI };

	public static Action Builder(string scene)
	{
		switch (scene)
		{
			case Persistent: return BuildPersistent;
			case Update: return BuildUpdate;
			case GlobalUI: return BuildGlobalUI;
			case Managers: return BuildManagers;
			case Game: return BuildGame;
			case GameUI: return BuildGameUI;
		}
		return null;
	}

	static void BuildPersistent()
	{
		GameObject root = new GameObject("LMHPersistent");
		root.AddComponent<PADontDestroy>();
		root.AddComponent<PAPersistent>().m_TextAsset_BundleConfig = Data.Text("BundleConfig");
		root.AddComponent<PAGCM>();
		root.AddComponent<PASoundManager>();
		root.AddComponent<AudioListener>();
		root.AddComponent<Camera>();	// the UI camera
		root.AddComponent<UICamera>();
		Placeholders.FillTree(root);
	}

	static void BuildUpdate()
	{
		GameObject root = new GameObject(Update);
		PASceneUpdate update = root.AddComponent<PASceneUpdate>();
		update.m_TextAsset_String = Data.Text("UpdateString");
		update.m_UIPanel_Update = Add<UIPanel>(root, "Panel_Update");
		GameObject panel = update.m_UIPanel_Update.gameObject;
		update.m_UILabel_Progress = Add<UILabel>(panel, "Label_Progress");
		update.m_UISprite_Progress = Add<UISprite>(panel, "Sprite_Progress");
		update.m_UISprite_Progress.width = 532;
		update.m_UILabel_ClientVersion = Add<UILabel>(panel, "Label_ClientVersion");
		update.m_UILabel_UpdateProcessing = Add<UILabel>(panel, "Label_UpdateProcessing");
		update.m_UIPanel_Grade = Add<UIPanel>(root, "Panel_Grade");
		update.m_UIPanel_Title = Add<UIPanel>(root, "Panel_Title");
		update.m_MessagBox = Add<LMHMessageBox>(Add<UIPanel>(root, "Panel_MessageBox").gameObject, "MessageBox");
		MessageBox(update.m_MessagBox);
		update.m_PABanner = Add<PABanner>(root, "Banner");
		update.m_PABanner.m_UIPanel_Banner = Add<UIPanel>(update.m_PABanner.gameObject, "Panel_Banner");
		Buttons(update.m_PABanner, update.m_PABanner.m_UIPanel_Banner.gameObject, "Button_Close", "Button_NoMore");
		// The banner image: a tap opens its link.
		LMUIButtonMessage image = Button<LMUIButtonMessage>(update.m_PABanner, update.m_PABanner.m_UIPanel_Banner.gameObject, "Texture_Banner");
		image.functionName = "OnBannerClick";
		update.m_PABanner.m_UITexture_Banner = image.gameObject.AddComponent<UITexture>();
		update.m_PABanner.m_UIPanel_Banner.gameObject.SetActive(false);
		Placeholders.FillTree(root);
	}

	static void BuildGlobalUI()
	{
		GameObject root = new GameObject(GlobalUI);
		root.AddComponent<PADontDestroy>();
		root.AddComponent<PAGlobalUI>();
		Placeholders.FillTree(root);
	}

	static void BuildManagers()
	{
		GameObject root = new GameObject(Managers);
		root.AddComponent<PADontDestroy>();
		root.AddComponent<PADataManager>();
		RALTENORDataTableManager tables = root.AddComponent<RALTENORDataTableManager>();
		tables.m_TextAssetCharacterSpriteTable = Data.Text("CharacterSprite");
		tables.m_TextAssetPlayerTable = Data.Text("Player");
		tables.m_TextAssetEnemyTable = Data.Text("Enemy");
		tables.m_TextAssetSkillTable = Data.Text("Skill");
		tables.m_TextAssetItemTable = Data.Text("Item");
		tables.m_TextAssetEffectTable = Data.Text("Effect");
		Placeholders.FillTree(root);
	}

	static void BuildGame()
	{
		GameObject root = new GameObject(Game);
		LMHSceneGame game = root.AddComponent<LMHSceneGame>();
		Placeholders.KeepNull(game, "m_Login", "m_Option", "m_Account", "m_TamGame", "m_LuckyPaper", "m_BossModeReady",
			"m_SkillBook", "m_NewSkillBook", "m_Blacksmith", "m_NewBlacksmith", "m_Tutorial");
		game.m_GO_SubUI = Placeholders.Child(root, "SubUI");
		game.m_WebView = Add<LMHWebView>(root, "WebView");
		game.m_WebView.m_UIPanel_WebView = Add<UIPanel>(game.m_WebView.gameObject, "Panel_WebView");
		game.m_WebView.m_LMUIButtonScale_WebViewBackButton = Button<LMUIButtonScale>(game.m_WebView, game.m_WebView.m_UIPanel_WebView.gameObject, "Button_WebViewBack");

		LMHBattle battle = Add<LMHBattle>(root, "Battle");
		battle.m_BattleCamera = Add<Camera>(battle.gameObject, "BattleCamera");
		battle.m_GO_Battle = Placeholders.Child(battle.gameObject, "Field");
		battle.m_GO_Bg = Placeholders.Child(battle.m_GO_Battle, "Bg");
		battle.m_GO_Players = Placeholders.Child(battle.m_GO_Battle, "Players");
		battle.m_GO_Enemies = Placeholders.Child(battle.m_GO_Battle, "Enemies");
		battle.m_GO_UI = Placeholders.Child(battle.gameObject, "UI");
		battle.m_Rect_Map = new Rect(-800, -600, 1600, 1200);
		battle.m_EnemyCountOfNormalMode = 6;
		battle.m_listNormalModemonster = new List<LMHBattle.cNormalModeMonster>();
		// The hunting ground of stage 1: map 1 with the goblins and wolves of the Enemy table.
		LMHBattle.cNormalModeMonster hunt = new LMHBattle.cNormalModeMonster();
		hunt.m_StageID = 1;
		hunt.m_MapID = 1;
		hunt.m_MonsterIDs = new List<int> { 101, 102 };
		battle.m_listNormalModemonster.Add(hunt);
		LMHBattle.cInGameUI ui = battle.m_InGameUI = new LMHBattle.cInGameUI();
		ui.m_GO_MoveTargetMark = Placeholders.Child(battle.m_GO_Battle, "MoveTargetMark");
		Add<SpriteRenderer>(ui.m_GO_MoveTargetMark, "Sprite");	// BattleStart scales the mark's sprite
		// The boss fight's marks of the attack target and the last one, moved onto the monster they mark.
		ui.m_GO_AttackTargetMark = Caption(Add<SpriteRenderer>(battle.m_GO_Battle, "AttackTargetMark"), "target").gameObject;
		ui.m_GO_LastAttackTargetMark = Caption(Add<SpriteRenderer>(battle.m_GO_Battle, "LastAttackTargetMark"), "last target").gameObject;
		foreach (KeyValuePair<string, Type> e in Bundles.Effects)
			typeof(LMHBattle.cInGameUI).GetField("m_PrefName_" + e.Key).SetValue(ui, e.Key);
		BossScreens.BuildFloatingTexts(battle);

		battle.m_Panel_Debug = Add<UIPanel>(battle.gameObject, "Panel_Debug");
		Placeholders.FillUnder(battle, battle.m_Panel_Debug.gameObject, "m_UILabel_Debug", "m_UIInput_Debug");
		// The level-up popup, with the firework emitters as inactive templates.
		battle.m_UIPanel_LevelUP = Add<UIPanel>(battle.gameObject, "Panel_LevelUP");
		battle.m_GO_LevelUP = Placeholders.Child(battle.m_UIPanel_LevelUP.gameObject, "LevelUP");
		battle.m_ButtonMessage_CloseLevelUP = Button<LMUIButtonMessage>(battle, battle.m_GO_LevelUP, "Button_CloseLevelUp");
		battle.m_ButtonMessage_CloseLevelUP.functionName = "OnCloseLevelUp";
		battle.m_Emitter = Add<RALTENOREmitter>(battle.m_UIPanel_LevelUP.gameObject, "Emitter");
		battle.m_Emitter.m_GO_Particle = Add<SpriteRenderer>(battle.m_Emitter.gameObject, "Particle").gameObject;
		battle.m_Emitter.m_ColorList = new[] { Color.white };
		battle.m_Emitter.gameObject.SetActive(false);
		battle.m_Emitter2 = Add<RALTENOREmitter2>(battle.m_UIPanel_LevelUP.gameObject, "Emitter2");
		battle.m_Emitter2.m_GO_Particle = Add<SpriteRenderer>(battle.m_Emitter2.gameObject, "Particle").gameObject;
		battle.m_Emitter2.m_ColorList = new[] { Color.white };
		battle.m_Emitter2.gameObject.SetActive(false);
		Placeholders.FillUnder(battle, battle.m_GO_LevelUP, "m_UILabel_LevelUP_PrevLevel", "m_UILabel_LevelUP_PrevMP",
			"m_UILabel_LevelUP_NextLevel", "m_UILabel_LevelUP_NextMP");
		// The toast fades out, then hides itself; it shows over the menu screens too (blacksmith, skill book).
		battle.m_GO_ToastMessage = Placeholders.Child(battle.gameObject, "ToastMessage");
		battle.m_UILabel_ToastMessage = Add<UILabel>(battle.m_GO_ToastMessage, "Label_Toast");
		battle.m_TweenAlpha_ToastMessage = battle.m_GO_ToastMessage.AddComponent<TweenAlpha>();
		battle.m_TweenAlpha_ToastMessage.to = 0f;
		EventDelegate.Add(battle.m_TweenAlpha_ToastMessage.onFinished, battle.OnCompleteToastMessage, false);
		Placeholders.FillUnder(battle, battle.m_GO_UI, "m_UILabel_AccountRemainTime");

		battle.m_BattleUI_Normal = Add<LMHBattleUI_Normal>(battle.m_GO_UI, "BattleUI_Normal");
		Buttons(battle.m_BattleUI_Normal, battle.m_BattleUI_Normal.gameObject, "Button_Char_0", "Button_Char_1", "Button_Char_2",
			"Button_Char_3", "Button_Char_4", "Button_Menu_Account", "Button_Menu_Option", "Button_Menu_Boss", "Button_Menu_Blacksmith",
			"Button_Menu_NewBlacksmith", "Button_Menu_Skill", "Button_Menu_NewSkill", "Button_Menu_TamGame", "Button_Menu_LuckyPaper",
			"Button_Menu_Quest");
		NormalHud(battle.m_BattleUI_Normal);
		battle.m_BattleUI_Boss = Add<LMHBattleUI_Boss>(battle.m_GO_UI, "BattleUI_Boss");
		BossScreens.BuildBattleUI(battle.m_BattleUI_Boss);
		Placeholders.FillTree(root);
	}

	static void BuildGameUI()
	{
		GameObject root = new GameObject(GameUI);
		GameObject subUI = Placeholders.Child(root, "SubUI");
		LMHSubSceneGameUI ui = subUI.AddComponent<LMHSubSceneGameUI>();
		ui.m_GO_SubUI = subUI;
		ui.m_Login = MakeScreen<LMHGameUI_Login>(subUI, "Login", "Button_Login", "TextBox_ID", "TextBox_Password", "Button_AccountType1",
			"Button_AccountType2", "Button_ShowKeyboard1", "Button_ShowKeyboard2", "Button_FindID");
		GameObject login = ui.m_Login.gameObject;
		ui.m_Login.m_UIInput_ID = Add<UIInput>(Find(login, "TextBox_ID"), "Input_ID");
		EventDelegate.Add(ui.m_Login.m_UIInput_ID.onChange, ui.m_Login.OnIDInputChanged, false);
		ui.m_Login.m_UIInput_Password = Add<UIInput>(Find(login, "TextBox_Password"), "Input_Password");
		ui.m_Login.m_GO_Captcha = Placeholders.Child(login, "Captcha");
		Buttons(ui.m_Login, ui.m_Login.m_GO_Captcha, "TextBox_Captcha");
		ui.m_Login.m_UIInput_Captcha = Add<UIInput>(Find(ui.m_Login.m_GO_Captcha, "TextBox_Captcha"), "Input_Captcha");
		ui.m_Login.m_GO_Chn = Placeholders.Child(login, "Chn");
		Placeholders.FillUnder(ui.m_Login, ui.m_Login.m_GO_Chn, "m_UITexture_Title_Chn", "m_GO_Login_Chn", "m_UIInput_ID_Chn",
			"m_UIInput_Password_Chn", "m_GO_Captcha_Chn", "m_UITexture_Captcha_Chn", "m_UIInput_Captcha_Chn", "m_UILabel_CaptchaDesc_Chn");
		ui.m_Login.m_Button_GuestLogin = Button<LMUIButtonImage>(ui.m_Login, login, "Button_GuestLogin");
		ui.m_Login.m_Button_GuestLogin.m_OnClickFunctionName = "OnGuestLoginClick";
		ui.m_Login.m_StringAccountUrl = "http://www.game-service.example/account";
		ui.m_Option = MakeScreen<LMHGameUI_Option>(subUI, "Option");
		OptionTamScreens.BuildOption(ui.m_Option);
		ui.m_Account = MakeScreen<LMHGameUI_Account>(subUI, "Account", "Button_Tip");
		AccountScreen.Build(ui.m_Account);
		ui.m_TamGame = MakeScreen<LMHGameUI_TamGame>(subUI, "TamGame");
		OptionTamScreens.BuildTamGame(ui.m_TamGame);
		ui.m_LuckyPaper = MakeScreen<LMHGameUI_LuckyPaper>(subUI, "LuckyPaper", "Button_Tip");
		RaffleScreen.Build(ui.m_LuckyPaper);
		ui.m_BossModeReady = MakeScreen<LMHGameUI_BossModeReady>(subUI, "BossModeReady");
		BossScreens.BuildReady(ui.m_BossModeReady);
		ui.m_SkillBook = MakeScreen<LMHGameUI_SkillBook>(subUI, "SkillBook", "Button_Tip");
		SkillSmithScreens.BuildSkillBook(ui.m_SkillBook);
		ui.m_NewSkillBook = MakeScreen<LMHGameUI_NewSkillBook>(subUI, "NewSkillBook");
		SkillSmithScreens.BuildNewSkillBook(ui.m_NewSkillBook);
		ui.m_Blacksmith = MakeScreen<LMHGameUI_Blacksmith>(subUI, "Blacksmith", "Button_Tip");
		ui.m_NewBlacksmith = MakeScreen<LMHGameUI_NewBlacksmith>(subUI, "NewBlacksmith");
		SkillSmithScreens.BuildNewBlacksmith(ui.m_NewBlacksmith);
		ui.m_Tutorial = MakeScreen<LMHGameUI_Tutorial>(subUI, "Tutorial");
		OptionTamScreens.BuildTutorial(ui.m_Tutorial);
		ui.m_Panel_Inventory = Add<UIPanel>(subUI, "Panel_Inventory");
		ui.m_Inventory = Add<LMHGameUI_Inventory>(ui.m_Panel_Inventory.gameObject, "Inventory");
		SkillSmithScreens.BuildInventory(ui.m_Inventory);
		SkillSmithScreens.BuildBlacksmith(ui.m_Blacksmith, ui.m_Inventory);
		LMHGameUI_CharacterStatus status = ui.m_CharacterStatus = Add<LMHGameUI_CharacterStatus>(Add<UIPanel>(subUI, "Panel_CharacterStatus").gameObject, "CharacterStatus");
		// The character buttons, each with its selection mark; the selected character's button is disabled.
		status.m_CharacterSelectButton = new LMUIButtonImage[5];
		status.m_GO_Selection = new GameObject[5];
		for (int i = 0; i < 5; i++)
		{
			status.m_CharacterSelectButton[i] = Button<LMUIButtonImage>(status, status.gameObject, "Button_Char_" + i);
			status.m_GO_Selection[i] = Selected(status.m_CharacterSelectButton[i].gameObject).gameObject;
		}
		Buttons(status, status.gameObject, "Button_HomePage");
		Placeholders.FillTree(root);
	}

	// The idle hunting HUD's marks (captions stand in for their art) and its quest and achievement book:
	// tabs, the cell templates with the claim button two levels under its cell, and the result popup.
	static void NormalHud(LMHBattleUI_Normal hud)
	{
		hud.m_nGaugeMP_MinWidth = hud.m_nGaugeHuntingPoint_MinWidth = 10;
		hud.m_nGaugeMP_MaxWidth = hud.m_nGaugeHuntingPoint_MaxWidth = 300;
		hud.m_CharacterButtons = new LMHBattleUI_Normal.cCharacterButton[5];
		for (int i = 0; i < 5; i++)
		{
			GameObject button = Find(hud.gameObject, "Button_Char_" + i);
			hud.m_CharacterButtons[i] = new LMHBattleUI_Normal.cCharacterButton();
			hud.m_CharacterButtons[i].m_UISprite_Character = Add<UISprite>(button, "Character");
			hud.m_CharacterButtons[i].m_UISprite_Selected = Selected(button);
		}
		hud.m_UISprite_QuestOn = Caption(Add<UISprite>(hud.gameObject, "QuestOn"), "Quest reward ready");
		hud.m_UISprite_QuestOff = Add<UISprite>(hud.gameObject, "QuestOff");
		hud.m_GO_Event_Boss = Caption(Add<UISprite>(hud.gameObject, "Event_Boss"), "Boss event").gameObject;
		hud.m_GO_Event_Boss.SetActive(false);
		hud.m_GO_Event_Raffle = Caption(Add<UISprite>(hud.gameObject, "Event_Raffle"), "Lucky paper event").gameObject;
		hud.m_GO_Event_Raffle.SetActive(false);

		LMHUI_QuestAchievement book = hud.m_QuestAchievement = Add<LMHUI_QuestAchievement>(hud.gameObject, "QuestAchievement");
		book.m_BlackBg = Placeholders.Child(book.gameObject, "BlackBg");
		GameObject bg = book.m_GO_BookBg = Placeholders.Child(book.gameObject, "BookBg");
		book.m_Label_Title = Add<PAUILabel>(bg, "Label_Title");
		book.m_Button_Quest = Button<LMUIButtonImage>(book, bg, "Button_Quest");
		book.m_Button_Achievement = Button<LMUIButtonImage>(book, bg, "Button_Achievement");
		hud.m_LMUIButtonImage_CloseQuest = Button<LMUIButtonImage>(book, bg, "Button_Close");
		book.m_QuestBook = Add<LMHBattleUI_NewQuest>(bg, "QuestBook");
		book.m_QuestBook.m_QuestCell = QuestCell(book.m_QuestBook.gameObject, "QuestCell");
		Button<LMUIButtonMessage>(book.m_QuestBook, book.m_QuestBook.m_QuestCell.m_GO_ProgressComplete, "Button_Complete");
		LMHQuestUI_Result result = book.m_QuestBook.m_Panel_QuestResult = Add<LMHQuestUI_Result>(book.m_QuestBook.gameObject, "QuestResult");
		result.m_UILabel_ResultName = Add<UILabel>(result.gameObject, "Label_ResultName");
		result.m_UILabel_ResultDesc = Add<UILabel>(result.gameObject, "Label_ResultDesc");
		hud.m_LMUIButtonMessage_CloseQuestResult = Button<LMUIButtonMessage>(book, result.gameObject, "Button_CloseQuestResult");
		book.m_AchievementBook = Add<LMHBattleUI_Achievement>(bg, "AchievementBook");
		book.m_AchievementBook.m_AchievementCell = QuestCell(book.m_AchievementBook.gameObject, "AchievementCell");
		book.gameObject.SetActive(false);
	}

	static LMHQuestUI_Cell QuestCell(GameObject parent, string name)
	{
		LMHQuestUI_Cell cell = Add<LMHQuestUI_Cell>(parent, name);
		cell.m_Label_QuestDescription = Add<PAUILabel>(cell.gameObject, "Label_Description");
		cell.m_Label_Reward = Add<PAUILabel>(cell.gameObject, "Label_Reward");
		cell.m_Label_Counting = Add<PAUILabel>(cell.gameObject, "Label_Counting");
		cell.m_Gauge_Counting = Add<UIProgressBar>(cell.gameObject, "Gauge_Counting");
		cell.m_Gauge_Counting.foregroundWidget = Add<UISprite>(cell.m_Gauge_Counting.gameObject, "Foreground");
		cell.m_GO_ProgressComplete = Placeholders.Child(cell.gameObject, "ProgressComplete");
		cell.m_GO_RewardComplete = Caption(Add<UISprite>(cell.gameObject, "RewardComplete"), "Claimed").gameObject;
		cell.m_GO_ProgressComplete.SetActive(false);
		cell.m_GO_RewardComplete.SetActive(false);
		return cell;
	}

	public static T Caption<T>(T widget, string text) where T : Component
	{
		Add<UILabel>(widget.gameObject, widget.name).text = text;
		return widget;
	}

	// A character button's selection mark, hidden until its character is chosen.
	static UISprite Selected(GameObject button)
	{
		UISprite mark = Caption(Add<UISprite>(button, "Selected"), "selected");
		mark.gameObject.SetActive(false);
		return mark;
	}

	// A tooltip's two balloons: pointing from the left and from the right.
	public static UISprite[] Balloons(GameObject tip)
	{
		return new[] { Add<UISprite>(tip, "Balloon_Left"), Add<UISprite>(tip, "Balloon_Right") };
	}

	// A screen under its own panel, with its buttons; "Button_Back" is the screen's back button when it has one.
	static T MakeScreen<T>(GameObject parent, string name, params string[] buttons) where T : LMHGameUI
	{
		T screen = Add<T>(Add<UIPanel>(parent, "Panel_" + name).gameObject, name);
		FieldInfo back = typeof(T).GetField("m_LMUIButtonScale_BackButton");
		if (back != null) back.SetValue(screen, Button<LMUIButtonScale>(screen, screen.gameObject, "Button_Back"));
		Buttons(screen, screen.gameObject, buttons);
		return screen;
	}

	static void Buttons(Component target, GameObject parent, params string[] names)
	{
		foreach (string name in names) Button<LMUIButtonMessage>(target, parent, name);
	}

	// A touchable button that sends its click to target, with a caption made from its name.
	public static T Button<T>(Component target, GameObject parent, string name) where T : MonoBehaviour
	{
		T button = Add<T>(parent, name);
		button.gameObject.AddComponent<BoxCollider>();
		if (button is LMUIButtonMessage) ((LMUIButtonMessage)(object)button).m_objButtonTarget = target.gameObject;
		if (button is LMUIButtonImage) ((LMUIButtonImage)(object)button).m_ButtonMessageTarget = target.gameObject;
		if (button is LMUIButtonScale) ((LMUIButtonScale)(object)button).m_ButtonMessageTarget = target.gameObject;
		string caption = name;
		foreach (string prefix in new[] { "Button_", "button_", "btn_", "TextBox_" })
			if (caption.StartsWith(prefix)) caption = caption.Substring(prefix.Length);
		Add<UILabel>(button.gameObject, "Label").text = caption.Replace('_', ' ');
		return button;
	}

	// A message box: the dialog with its text and the two buttons it tells apart by name, and the log line.
	public static void MessageBox(LMHMessageBox box)
	{
		box.m_GO_Box = Placeholders.Child(box.gameObject, "Box");
		box.m_UILabel_Message = Add<UILabel>(box.m_GO_Box, "Label_Message");
		box.m_GO_Button_1 = Button<LMUIButtonMessage>(box, box.m_GO_Box, "Button_MessageBox_1").gameObject;
		box.m_UILabel_Button_1 = box.m_GO_Button_1.GetComponentInChildren<UILabel>();
		box.m_GO_Button_2 = Button<LMUIButtonMessage>(box, box.m_GO_Box, "Button_MessageBox_2").gameObject;
		box.m_UILabel_Button_2 = box.m_GO_Button_2.GetComponentInChildren<UILabel>();
		box.m_UILabel_Log = Add<UILabel>(box.gameObject, "Label_Log");
	}

	public static T Add<T>(GameObject parent, string name) where T : Component
	{
		return Placeholders.Child(parent, name).AddComponent<T>();
	}

	static GameObject Find(GameObject parent, string name)
	{
		for (int i = 0; i < parent.transform.childCount; i++)
			if (parent.transform.GetChild(i).name == name) return parent.transform.GetChild(i).gameObject;
		return null;
	}
}
