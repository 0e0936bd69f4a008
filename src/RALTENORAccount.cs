/*
 * Shows one account's summary panel above a vertical stack of character cards cloned from a hidden
 * template card. InitializeAccount fills the header labels and hides the template. AddCharacter
 * then clones the template once per character, placing each clone one card height below the
 * previous one and growing the outline sprite so GetHeight matches the stack. ClearResources
 * destroys the clones and empties the list, so later cards start again at the template's position.
 */
using UnityEngine;
using System.Collections.Generic;


public class RALTENORAccount : MonoBehaviour
{
	// Account Head Height = AccountHead + Margin
	const int ACCOUNT_HEAD_HEIGHT				= 230;
	const int CHARRACTER_CARD_HEIGHT			= 120;

	public UILabel			m_UILabel_AccountLevel			= null;
	public UILabel			m_UILabel_AccountName			= null;
	public UILabel			m_UILabel_AccountExp			= null;
	public UILabel			m_UILabel_AccountCrystal		= null;
	public UILabel			m_UILabel_AccountTam			= null;

	public RALTENORAccount_Character m_Character_0;

	public GameObject		m_GO_TopCenter = null;
	public UISprite			m_UISprite_Outline	= null;

	string					m_strPortalName = string.Empty;
	public string LocalPortalName { get { return m_strPortalName; } }


	List<RALTENORAccount_Character> m_listCharacters = new List<RALTENORAccount_Character>();

	/// <summary>
	/// Hides m_Character_0 because it serves only as the source for clones; every visible card
	/// comes from AddCharacter.
	/// </summary>
	public void InitializeAccount( PAGameData_Account gamedataAccount )
	{
		m_strPortalName = GetStrLocalPortalName( gamedataAccount );
		m_UILabel_AccountName.text = m_strPortalName;
		m_UILabel_AccountLevel.text = gamedataAccount.AccountGrade.grade.ToString();

		string strExp = string.Format("{0} / {1}", gamedataAccount.AccountGrade.exp.ToString(), gamedataAccount.AccountGrade.exp_for_next_grade.ToString());
		m_UILabel_AccountExp.text = strExp;

		// The n0 format adds group separators and drops decimals, so 1234567 shows as 1,234,567
		// under a culture that groups with commas.
		m_UILabel_AccountCrystal.text = string.Format("{0:n0}",gamedataAccount.AccountCrystal);
		m_UILabel_AccountTam.text = string.Format("{0:n0}", gamedataAccount.GetTam() );

		m_Character_0.gameObject.SetActive( false );
	}

	string GetStrLocalPortalName( PAGameData_Account gamedataAccount )
	{
 		return gamedataAccount.PortalName;
	}

	public void ClearResources()
	{
		foreach( RALTENORAccount_Character account_Character in m_listCharacters )
		{
			account_Character.ClearResources();
			DestroyImmediate(account_Character.gameObject);
		}
		m_listCharacters.Clear();
	}

	public void AddCharacter( arca.ArcaCharacter arcaCharacter )
	{
		GameObject go = Object.Instantiate (m_Character_0.gameObject) as GameObject;

		go.transform.parent = m_Character_0.transform.parent;
		go.transform.localRotation = m_Character_0.transform.localRotation;
		go.transform.localScale = m_Character_0.transform.localScale;

		// The list count before Add is the new card's slot index; with two cards already present,
		// the third card sits 240 below the template's local y.
		Vector3 vPos = m_Character_0.transform.localPosition;
		vPos.y -= CHARRACTER_CARD_HEIGHT * m_listCharacters.Count;
		go.transform.localPosition = vPos;
		go.SetActive(true);

		go.name = "Character_" + m_listCharacters.Count;

		RALTENORAccount_Character account_Character = go.GetComponent<RALTENORAccount_Character>();
		account_Character.InitializeCharacter( arcaCharacter );
		m_listCharacters.Add(account_Character);

		calcOutline();
	}

	public int GetHeight()
	{
		return m_UISprite_Outline.height;
	}

	public void SetSelected( bool bSelected )
	{
		if( bSelected )
		{
			m_UILabel_AccountName.color	= new Color(0.5f,0.5f,1.0f);
		}
		else
		{
			m_UILabel_AccountName.color	= Color.white;
		}
	}
	void calcOutline()
	{
		// Height is the head, plus one card height per character, plus a fixed 55; two characters
		// give 230 + 240 + 55 = 525.
		int nheight = ACCOUNT_HEAD_HEIGHT + CHARRACTER_CARD_HEIGHT * m_listCharacters.Count + 55;

		m_UISprite_Outline.height = nheight;
	}


}
