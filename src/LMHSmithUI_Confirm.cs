using UnityEngine;

/// <summary>
/// Confirm popup of the smith's enchant and sell panels. "Button_Confirm_Ok" runs the owner's
/// confirmed action; "Button_Confirm_Cancel" goes back to choosing items, as Back does.
/// </summary>
public class LMHSmithUI_Confirm : LMHGameUI_Popup
{
	private RALTENORSmithUI_Base m_owner;

	public void Open(RALTENORSmithUI_Base owner)
	{
		m_owner = owner;

		if (m_GO_BlackBg != null)
		{
			m_GO_BlackBg.SetActive(true);
		}

		gameObject.SetActive(true);
	}

	public override void Close()
	{
		base.Close();

		gameObject.SetActive(false);

		if (m_GO_BlackBg != null)
		{
			m_GO_BlackBg.SetActive(false);
		}
	}

	private void OnButtonClick(GameObject sender)
	{
		if (m_owner == null)
			return;

		if (string.Compare(sender.name, "Button_Confirm_Ok") == 0)
		{
			// The popup stays open; the owner closes it when the reply moves it to the result mode.
			m_owner.DoConfirmedAction();
		}
		else if (string.Compare(sender.name, "Button_Confirm_Cancel") == 0)
		{
			if (m_owner is LMHSmithUI_Enchant)
			{
				LMHSubSceneGameUI.Instance.m_NewBlacksmith.SetEnchantSelectionMode(false);
			}
			else
			{
				LMHSubSceneGameUI.Instance.m_NewBlacksmith.SetSellSelectionMode(false);
			}
		}
	}
}
