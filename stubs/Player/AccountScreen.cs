// Stand-in Unity player (host): the account screen's parts — the account card template the screen
// clones per saved account ("Account_N"), with its buttons at the depths the screen's handler counts
// up from (card/Top/account_top, card/Top/Logout/account_logout_btn, card/Characters/Character_N;
// e.g. "click Account_1/account_top"), the add-account button and the tip.
using UnityEngine;

static class AccountScreen
{
	public static void Build(LMHGameUI_Account screen)
	{
		GameObject root = screen.gameObject;
		screen.m_UIButtonImage_Login = Scenes.Button<LMUIButtonImage>(screen, root, "Button_AddAccount");
		screen.m_UISprite_ScrollArea = Scenes.Add<UISprite>(root, "ScrollArea");
		screen.m_UISprite_ScrollArea.gameObject.AddComponent<BoxCollider>();

		RALTENORAccount card = screen.m_Account_0 = Scenes.Add<RALTENORAccount>(root, "Account_0");
		GameObject top = Placeholders.Child(card.gameObject, "Top");
		Scenes.Button<LMUIButtonMessage>(screen, top, "account_top");
		Scenes.Button<LMUIButtonMessage>(screen, Placeholders.Child(top, "Logout"), "account_logout_btn");
		Placeholders.FillUnder(card, top, "m_UILabel_AccountName", "m_UILabel_AccountLevel", "m_UILabel_AccountExp",
			"m_UILabel_AccountCrystal", "m_UILabel_AccountTam");

		GameObject character = Scenes.Button<LMUIButtonMessage>(screen, Placeholders.Child(card.gameObject, "Characters"), "Character_0").gameObject;
		character.GetComponentInChildren<UILabel>().text = "";	// the card's own labels say what it is
		card.m_Character_0 = character.AddComponent<RALTENORAccount_Character>();
		Placeholders.FillUnder(card.m_Character_0, character, "m_GO_Character", "m_GO_NoCharacter");
		Placeholders.FillUnder(card.m_Character_0, card.m_Character_0.m_GO_Character, "m_UILabel_CharacterName", "m_UILabel_CharacterDesc",
			"m_UILabel_CharacterServer", "m_UILabel_RemainTime", "m_UILabel_RemainNext", "m_UISprite_CharacterIcon");

		screen.m_GO_Tip = Placeholders.Child(root, "Tip");
		screen.m_LMUIButtonMessage_CloseTip = Scenes.Button<LMUIButtonMessage>(screen, screen.m_GO_Tip, "Button_CloseTip");
	}
}
