// Stand-in Unity player (host): the option screen (settings page, credits page, app links), the tutorial
// and the Tam game screen of the game UI scene. Captions stand in for art.
using UnityEngine;

static class OptionTamScreens
{
	// Settings on one page, credits on the other: the label and picture templates the roll is cloned from.
	public static void BuildOption(LMHGameUI_Option option)
	{
		GameObject page = option.m_GO_Option = Placeholders.Child(option.gameObject, "Options");
		option.m_LMUIButtonScale_BackButton.transform.parent = page.transform;
		option.m_UILabel_ClientVersion = Scenes.Add<UILabel>(page, "Label_ClientVersion");
		Scenes.Button<LMUIButtonMessage>(option, page, "Button_Tutorial");
		Scenes.Button<LMUIButtonMessage>(option, page, "Button_Credit");
		option.m_GO_Privacy = Placeholders.Child(page, "Privacy");
		Scenes.Button<LMUIButtonMessage>(option, option.m_GO_Privacy, "Button_Privacy");
		option.m_StringPrivacyUrl = "http://www.game-service.example/privacy";
		option.m_UISlider_BgmVol = Slider(page, "Slider_BgmVol", option.OnBgmVolChanged);
		option.m_UILabel_BgmVol = Scenes.Add<UILabel>(option.m_UISlider_BgmVol.gameObject, "Label_BgmVol");
		option.m_UISlider_FxVol = Slider(page, "Slider_FxVol", option.OnFxVolChanged);
		option.m_UILabel_FxVol = Scenes.Add<UILabel>(option.m_UISlider_FxVol.gameObject, "Label_FxVol");
		GameObject noty = Scenes.Button<LMUIButtonMessage>(option, page, "Button_NotySystem").gameObject;
		noty.GetComponent<LMUIButtonMessage>().functionName = "OnToggleButtonClick";
		option.m_GO_ButtonNotiSystem_On = Caption(noty, "NotySystem_On", "ON");
		option.m_GO_ButtonNotiSystem_Off = Caption(noty, "NotySystem_Off", "OFF");
		option.m_UILabel_NotifyDesc = Scenes.Add<PAUILabel>(page, "Label_NotifyDesc");
		// One linked app, by its package name.
		LMUIButtonScale link = Scenes.Button<LMUIButtonScale>(option, Placeholders.Child(page, "AppLinks"), "Button_AppLink_1");
		link.m_OnClickFunctionName = "OnAppIconClick";
		link.m_AdditionalDatas = new[] { "com.game-service.example.companion" };
		option.m_GO_AppLinkButtons = new[] { link.gameObject };

		GameObject credit = option.m_GO_Credit = Placeholders.Child(option.gameObject, "Credits");
		option.m_LMUIButtonScale_BackCreditButton = Scenes.Button<LMUIButtonScale>(option, credit, "Button_BackCredit");
		option.m_GO_CreditParent = Placeholders.Child(credit, "CreditRoll");
		option.m_TweenPositionCreditScroll = option.m_GO_CreditParent.AddComponent<TweenPosition>();
		option.m_TweenPositionCreditScroll.duration = 20f;
		option.m_TweenPositionCreditScroll.enabled = false;
		option.m_GO_LabelCredit_t = Scenes.Add<PAUILabel>(credit, "Credit_Title").gameObject;
		option.m_GO_LabelCredit_c = Scenes.Add<PAUILabel>(credit, "Credit_Category").gameObject;
		option.m_GO_LabelCredit_n = Scenes.Add<PAUILabel>(credit, "Credit_Name").gameObject;
		option.m_GO_LabelCredit_l = Scenes.Add<PAUILabel>(credit, "Credit_Line").gameObject;
		option.m_GO_TextureCredit = Scenes.Add<UITexture>(credit, "Credit_Picture").gameObject;
	}

	static UISlider Slider(GameObject parent, string name, EventDelegate.Callback changed)
	{
		UISlider slider = Scenes.Add<UISlider>(parent, name);
		EventDelegate.Add(slider.onChange, changed, false);
		return slider;
	}

	static GameObject Caption(GameObject parent, string name, string text)
	{
		GameObject go = Placeholders.Child(parent, name);
		Scenes.Add<UILabel>(go, "Label").text = text;
		return go;
	}

	// The page picture, the arrows (each one a button), the start button of the last page and Skip.
	public static void BuildTutorial(LMHGameUI_Tutorial tutorial)
	{
		GameObject go = tutorial.gameObject;
		tutorial.m_TextureAssetBundleNames = new[] { "Tutorial_01", "Tutorial_02", "Tutorial_03" };
		tutorial.m_UITexture_Tutorial = Scenes.Add<UITexture>(go, "Texture_Tutorial");
		tutorial.m_UISprite_LeftArrow = Scenes.Add<UISprite>(go, "LeftArrow");
		Scenes.Button<LMUIButtonMessage>(tutorial, tutorial.m_UISprite_LeftArrow.gameObject, "Button_Left").functionName = "OnButtonPress";
		tutorial.m_UISprite_RightArrow = Scenes.Add<UISprite>(go, "RightArrow");
		Scenes.Button<LMUIButtonMessage>(tutorial, tutorial.m_UISprite_RightArrow.gameObject, "Button_Right").functionName = "OnButtonPress";
		tutorial.m_TweenScale_Start = Scenes.Add<TweenScale>(go, "Start");
		LMUIButtonMessage start = Scenes.Button<LMUIButtonMessage>(tutorial, tutorial.m_TweenScale_Start.gameObject, "Button_Right");
		start.functionName = "OnButtonPress";
		start.GetComponentInChildren<UILabel>().text = "Start";
		tutorial.m_LMButtonScale_SkipButton = Scenes.Button<LMUIButtonScale>(tutorial, go, "Button_Skip");
	}

	// Character slots with MP gauges, the ball count and GO button, the drum of physics balls (one template
	// of each kind: the item ball's distance from the Tam ball is the drum's radius), the drop slots, the
	// dragon, the tip and the result popup.
	public static void BuildTamGame(LMHGameUI_TamGame tam)
	{
		GameObject go = tam.gameObject;
		go.AddComponent<AudioSource>();
		tam.m_Characters = new LMHGameUI_TamGame.cCharacter[5];
		for (int i = 0; i < tam.m_Characters.Length; i++)
		{
			LMHGameUI_TamGame.cCharacter c = tam.m_Characters[i] = new LMHGameUI_TamGame.cCharacter();
			c.m_CharacterSelectButton = Scenes.Button<LMUIButtonImage>(tam, go, "Button_Char_" + i);
			GameObject slot = c.m_CharacterSelectButton.gameObject;
			c.m_UISprite_Character = Scenes.Add<UISprite>(slot, "Character");
			c.m_UISprite_Selected = Scenes.Add<UISprite>(slot, "Selected");
			Scenes.Add<UILabel>(c.m_UISprite_Selected.gameObject, "Label").text = "selected";
			c.m_GO_MP = Placeholders.Child(slot, "MP");
			c.m_UISprite_GaugeMP = Scenes.Add<UISprite>(c.m_GO_MP, "GaugeMP");
			c.m_UILabel_MP = Scenes.Add<UILabel>(c.m_GO_MP, "Label_MP");
		}
		tam.m_UILabel_GameCount = Scenes.Add<UILabel>(go, "Label_GameCount");
		tam.m_UILabel_GameCountMana = Scenes.Add<UILabel>(go, "Label_GameCountMana");
		Scenes.Button<LMUIButtonMessage>(tam, go, "Button_BetOne");
		tam.m_ButtonImage_Start = Scenes.Button<LMUIButtonImage>(tam, go, "Button_Start");
		tam.m_Tween_Dragon = Scenes.Add<TweenPosition>(go, "Dragon");

		tam.m_GO_Balls = Placeholders.Child(go, "Balls");
		tam.m_GO_Ball_TAM = Ball(tam.m_GO_Balls, "Ball_TAM", new Vector3(0f, 0f, 0f));
		tam.m_GO_Ball_EXP = Ball(tam.m_GO_Balls, "Ball_EXP", new Vector3(-40f, -60f, 0f));
		tam.m_GO_Ball_ITEM = Ball(tam.m_GO_Balls, "Ball_ITEM", new Vector3(40f, -90f, 0f));
		tam.m_GO_DropBallStartPosition = Placeholders.Child(go, "DropBallStart");
		tam.m_GO_DropBallStartPosition.transform.localPosition = new Vector3(0f, -150f, 0f);
		tam.m_GO_DropBalls = new GameObject[5];
		for (int i = 0; i < tam.m_GO_DropBalls.Length; i++)
		{
			tam.m_GO_DropBalls[i] = Scenes.Add<UISprite>(go, "DropBall_" + i).gameObject;
			tam.m_GO_DropBalls[i].transform.localPosition = new Vector3(-200f + 100f * i, -300f, 0f);
		}

		tam.m_GO_Tip = Placeholders.Child(go, "Tip");
		Scenes.Add<UILabel>(tam.m_GO_Tip, "Label").text = "Tam game tips";
		tam.m_LMUIButtonMessage_CloseTip = Scenes.Button<LMUIButtonMessage>(tam, tam.m_GO_Tip, "Button_CloseTip");
		Scenes.Button<LMUIButtonMessage>(tam, go, "Button_Tip");

		LMHBattleUI_BattleReward result = Scenes.Add<LMHBattleUI_BattleReward>(go, "Popup_Result");
		tam.m_GO_Popup_Result = result.gameObject;
		result.m_GO_Motion = Placeholders.Child(result.gameObject, "Motion");
		result.m_GO_Content = Placeholders.Child(result.gameObject, "Content");
		result.m_GO_RewardCell = Scenes.Add<LMHBattleUI_RewardCell>(result.m_GO_Content, "RewardCell").gameObject;
		result.m_GO_RewardCell.AddComponent<BoxCollider>().size = new Vector3(400f, 60f, 0f);
		result.m_UILabel_TotalTam = Scenes.Add<UILabel>(result.gameObject, "Label_TotalTam");
		tam.m_LMUIButtonImage_ResultOk = Scenes.Button<LMUIButtonImage>(tam, result.gameObject, "Button_Result_Ok");
	}

	static GameObject Ball(GameObject parent, string name, Vector3 position)
	{
		GameObject ball = Placeholders.Child(parent, name);
		ball.transform.localPosition = position;
		ball.AddComponent<Rigidbody2D>();
		Scenes.Add<UISprite>(ball, "Sprite");
		return ball;
	}
}
