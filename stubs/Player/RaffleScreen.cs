// Stand-in Unity player (host): the lucky paper screen's parts — the ticket cells in the scroll panel
// (each with its Button_Draw two levels under the cell, e.g. "click Cell_1/Button_Draw"), the result
// popup over Black_Bg, the tip with the prize tiers and the empty message.
using UnityEngine;

static class RaffleScreen
{
	const int Cells = 5;

	public static void Build(LMHGameUI_LuckyPaper screen)
	{
		GameObject root = screen.gameObject;
		screen.m_ScrollPanel = Scenes.Add<UIPanel>(root, "ScrollPanel");
		for (int i = 0; i < Cells; i++)
		{
			LMHRaffleUI_Cell cell = Scenes.Add<LMHRaffleUI_Cell>(screen.m_ScrollPanel.gameObject, "Cell_" + i);
			GameObject paper = Placeholders.Child(cell.gameObject, "Paper");
			Scenes.Button<LMUIButtonMessage>(screen, paper, "Button_Draw");
			cell.m_Label_Id = Scenes.Add<PAUILabel>(paper, "Label_Id");
			cell.m_Label_Time = Scenes.Add<PAUILabel>(paper, "Label_Time");
			cell.m_GO_Current = Mark(cell.gameObject, "Current", "Open round");
			cell.m_GO_Ready = Mark(cell.gameObject, "Ready", "Drawn: claim it");
			cell.m_GO_Received = Placeholders.Child(cell.gameObject, "Received");
			cell.m_GO_Win = Mark(cell.m_GO_Received, "Win", "Won");
			cell.m_GO_Lose = Mark(cell.m_GO_Received, "Lose", "No prize");
			cell.m_Label_Tam = Scenes.Add<PAUILabel>(cell.m_GO_Received, "Label_Tam");
		}

		screen.m_GO_EmptyMessage = Placeholders.Child(root, "EmptyMessage");
		screen.m_Label_EmptyMessage = Scenes.Add<PAUILabel>(screen.m_GO_EmptyMessage, "Label_EmptyMessage");

		// The dark background under the result popup closes it when touched.
		screen.m_LMUIButtonMessage_ResultOk = Scenes.Button<LMUIButtonMessage>(screen, root, "Black_Bg");
		screen.m_GO_BlackBg = screen.m_LMUIButtonMessage_ResultOk.gameObject;
		screen.m_ResultPopUp = Scenes.Add<LMHRaffleUI_PopUp>(root, "ResultPopUp");
		Scenes.Add<UILabel>(screen.m_ResultPopUp.gameObject, "Label_Title").text = "You won";
		screen.m_ResultPopUp.m_Label_Tam = Scenes.Add<PAUILabel>(screen.m_ResultPopUp.gameObject, "Label_Tam");

		screen.m_GO_Tip = Placeholders.Child(root, "Tip");
		screen.m_LMUIButtonMessage_CloseTip = Scenes.Button<LMUIButtonMessage>(screen, screen.m_GO_Tip, "Button_CloseTip");
		Placeholders.FillUnder(screen, screen.m_GO_Tip, "m_Label_Tip_Title", "m_Label_Tip_Description", "m_Label_Tip_Prize_Grade1",
			"m_Label_Tip_Prize_Grade2", "m_Label_Tip_Prize_Grade3", "m_Label_Tip_Prize_Grade4", "m_UITexture_Banner", "m_UITexture_Event_Banner");
		screen.m_GO_2DSpriteTipEvent = Mark(screen.m_GO_Tip, "TipEvent", "Event");
		screen.m_GO_Tip.SetActive(false);
	}

	// A mark whose art is stood in for by a caption.
	static GameObject Mark(GameObject parent, string name, string caption)
	{
		GameObject go = Placeholders.Child(parent, name);
		Scenes.Add<UILabel>(go, "Label").text = caption;
		return go;
	}
}
