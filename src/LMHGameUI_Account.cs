/*
 * Runs an account-selection screen. On start it re-checks every stored account through a chain of
 * network callbacks, then builds one card per account from a hidden template, stacks the cards
 * vertically and highlights the current one. initialize queues the account indices. Each round of
 * OnLoginCheckFinished, OnCharacterListComplete and OnTamInfoComplete removes the head of the
 * queue and starts the next, so initDatas runs only after every check has passed. Clicks are
 * routed by GameObject name, and card indices are parsed from "Account_N" names, so m_listAccount,
 * the card names and the data manager's account indices must stay in the same order. Logout chains
 * device unregister, logout and a GCM check, then removes the card and selects or logs into
 * another account.
 */
using UnityEngine;

public class LMHGameUI_Account : LMHGameUI
{
	/// <summary>
	/// Vertical gap between the bottom of one card and the top of the next, used by
	/// calcAccountPosition.
	/// </summary>
	private const float	INTERVAL_ACCOUNT_CARD = 20f;
	/// <summary>
	/// At or above this count the login button is disabled and Button_AddAccount does nothing.
	/// </summary>
	private const int MAX_ACCOUNT_COUNT = 3;


	public LMUIButtonScale m_LMUIButtonScale_BackButton;
	public GameObject m_GO_Tip;
	public LMUIButtonMessage m_LMUIButtonMessage_CloseTip;

	/// <summary>
	/// Template card that stays inactive. addAccount clones it, and each clone takes its parent,
	/// rotation, scale and local position.
	/// </summary>
	public RALTENORAccount m_Account_0;
	public UISprite m_UISprite_ScrollArea;
	public UIScrollView m_UIScrollView_AccountList;
	public LMUIButtonImage m_UIButtonImage_Login;


	/// <summary>
	/// Cards kept in the same order as PAGameDataManager's account list, so a list index equals the
	/// number in the card's name.
	/// </summary>
	private System.Collections.Generic.List<RALTENORAccount> m_listAccount = new System.Collections.Generic.List<RALTENORAccount>();
	/// <summary>
	/// A value of -1 means no card is highlighted. selectAccount ignores a repeat of the same
	/// index, so callers reset this to -1 to force a refresh.
	/// </summary>
	private int m_nSelectedAccountIdx = -1;

	/// <summary>
	/// Account indices still waiting for a login check. The head is the one currently in flight.
	/// </summary>
	private System.Collections.Generic.List<int> m_listLoginIndex = new System.Collections.Generic.List<int>();

	/// <summary>
	/// Set when a logout button is pressed and read by the whole asynchronous logout callback
	/// chain.
	/// </summary>
	private int	m_nLogoutAccountIdx = -1;


// Game
	public override void StartLMHGameUI()
	{
		m_GO_Tip.SetActive(false);
		PASoundManager.Instance.StartDucking();
		initialize();
	}

	public override void StopLMHGameUI()
	{
		clearResources();
	}

	public override void StopLMHGameUI_Next(LMHSceneGame.eGameMode nextGameMode)
	{
		// Going to Login keeps ducking active; any other next mode ends it.
		if(nextGameMode == LMHSceneGame.eGameMode.Login)
		{
		}
		else
		{
			PASoundManager.Instance.FinishDucking();
		}
	}

	private void initialize()
	{
		m_Account_0.gameObject.SetActive(false);

		int nAccountCount = PAGameDataManager.instance.GetAccountCount();

		// With no stored accounts, the screen goes straight to Login and makes no network calls.
		if(nAccountCount == 0)
		{
			LMHSceneGame.Instance.ChangeGameMode(LMHSceneGame.eGameMode.Login);
			return;
		}

		if(nAccountCount >= MAX_ACCOUNT_COUNT)
		{
			m_UIButtonImage_Login.DisableButton();
		}

		int nCurrentAccountIdx = PAGameDataManager.instance.GetCurrentAccountIdx();

		m_listLoginIndex.Clear();

		// The current account is added last. For example, 3 accounts with current index 1 give the
		// queue [0, 2, 1].
		for(int i = 0; i < nAccountCount; ++i)
		{
			if(i != nCurrentAccountIdx)
			{
				m_listLoginIndex.Add(i);
			}
		}

		m_listLoginIndex.Add(nCurrentAccountIdx);


		// Only the head is checked here; OnTamInfoComplete continues with the rest.
		PANetwork.Instance.DoLoginCheck(m_listLoginIndex[0],OnLoginCheckFinished);
	}


	private void destroyAllResources()
	{
	}

	private void clearResources()
	{
		// Only clones are in the list, so the template card survives.
		foreach(RALTENORAccount account in m_listAccount)
		{
			DestroyImmediate(account.gameObject);
		}
		m_listAccount.Clear();
		m_nSelectedAccountIdx = -1;
	}

	public override bool OnBackButtonPressed()
	{
		// An open tip is closed first. Returning true reports the back press as handled in both
		// cases.
		if(m_GO_Tip.activeSelf == true)
		{
			m_LMUIButtonMessage_CloseTip.OnClick();
		}
		else
		{
			m_LMUIButtonScale_BackButton.OnClick();
		}

		return true;
	}

	private void OnButtonClick(GameObject sender)
	{
		if(sender.name == "Button_Back")
		{
			LMHSceneGame.Instance.AccountChanged();
		}
		else if(sender.name == "account_top" || sender.name.StartsWith("Character_"))
		{
			// The clicked object's grandparent is the card. Substring(8) drops "Account_", so
			// "Account_2" gives 2.
			int nAccountIdx = int.Parse(sender.gameObject.transform.parent.parent.name.Substring(8));

			if(sender.name.StartsWith("Character_"))
			{
				// Substring(10) drops "Character_", so "Character_3" gives 3.
				int nCharacterIdx = int.Parse(sender.name.Substring(10));

				PAGameDataManager.instance.GetAccountByIdx(nAccountIdx).SetLastSelectedCharIdx(nCharacterIdx);
			}

			// Clicking the already-selected account skips the network check and reports success
			// (code 0) directly.
			if(m_nSelectedAccountIdx != nAccountIdx)
			{
				PANetwork.Instance.DoLoginCheck(nAccountIdx,OnChangeLoginFinished);
			}
			else
			{
				OnChangeLoginFinished(0,string.Empty);
			}
		}
		else if(sender.name == "account_logout_btn")
		{
			// The logout button sits one level deeper, so the card is its great-grandparent.
			m_nLogoutAccountIdx = int.Parse(sender.gameObject.transform.parent.parent.parent.name.Substring(8));
			PAGlobalUI.Instance.m_Messagebox.ShowMessageBox();
			PAGlobalUI.Instance.m_Messagebox.SetMessage(string.Format(PADataManager.Instance.GetText(PADataManager.PADataType.CommonText,"Acccount_LogoutConfirm"),
				m_listAccount[m_nLogoutAccountIdx].LocalPortalName));
			// The cancel button has no callback; only the second button continues the logout.
			PAGlobalUI.Instance.m_Messagebox.SetTwoButtonMode(
				PADataManager.Instance.GetText(PADataManager.PADataType.CommonText,"Cancel"),
				PADataManager.Instance.GetText(PADataManager.PADataType.CommonText,"Tag_Logout"),
					null,
					OnMessageBox_Logout_ButtonOk
			);
		}
		else if(sender.name == "Button_AddAccount")
		{
			// The count is checked again here so a click can't go past the maximum.
			if(PAGameDataManager.instance.GetAccountCount() < MAX_ACCOUNT_COUNT)
			{
				LMHSceneGame.Instance.ChangeGameMode(LMHSceneGame.eGameMode.Login);
			}
		}
		else if(sender.name == "Button_Tip")
		{
			m_GO_Tip.SetActive(true);
		}
		else if(sender.name == "Button_CloseTip")
		{
			m_GO_Tip.SetActive(false);
		}
	}

	private void OnLoginCheckFinished(int nResultCode, string strErrorNo)
	{
		// On failure the current account is deleted and the error is shown, e.g. "(5)" or
		// "(5:E12)". The screen then reloads Account mode, or goes to Login if no accounts remain.
		// The queue is not continued.
		if(nResultCode != 0)
		{
			PAGameDataManager.instance.DeleteCurrentAccount();
			// but update login info on local
			PALocalSettings.instance.OnLoginDatasChanged();

			if(string.IsNullOrEmpty(strErrorNo))
			{
				PAGlobalUI.Instance.NetworkError(PADataManager.Instance.GetText(PADataManager.PADataType.CommonText,"LoginFail")
				                                 +"("+nResultCode.ToString()+")");
			}
			else
			{
				PAGlobalUI.Instance.NetworkError(PADataManager.Instance.GetText(PADataManager.PADataType.CommonText,"LoginFail")
				                                 +"("+nResultCode.ToString()+":"+strErrorNo+")");
			}

			if(PAGameDataManager.instance.GetAccountCount() > 0)
			{
				LMHSceneGame.Instance.ChangeGameMode(LMHSceneGame.eGameMode.Account);
			}
			else
			{
				LMHSceneGame.Instance.ChangeGameMode(LMHSceneGame.eGameMode.Login);
			}
			return;
		}

		Debug.Log("!!!!!!!!!!!! Login ("+nResultCode.ToString()+") : " + PAGameDataManager.instance.GetCurrentAccount().UserId);
		// On success the character list is fetched next, followed by tam info.
		PANetwork.Instance.DoRequestCharacterList(OnCharacterListComplete);
	}
	
	private void OnCharacterListComplete(System.Collections.Generic.List<arca.ArcaCharacter> listCharacter, arca.ArcaAccountGrade accountGrade, ulong ulCrystal)
	{
		PAGameDataManager.instance.GetCurrentAccount().SetAccountGrade(accountGrade);
		PAGameDataManager.instance.GetCurrentAccount().SetAccountCrystal(ulCrystal);
		
		Debug.Log("!!!!!!!!!!!! Characters : " + listCharacter.Count);

		PAGameDataManager.instance.GetCurrentAccount().InitCharacters(listCharacter);
		PANetwork.Instance.DoRequestTamInfo(OnTamInfoComplete);

	}
	
	private void OnTamInfoComplete(ulong ulTam)
	{
		PAGameDataManager.instance.GetCurrentAccount().SetTam(ulTam);
		// Removes the finished index. The next check starts, or the cards are built once the queue
		// is empty.
		m_listLoginIndex.RemoveAt(0);
		if(m_listLoginIndex.Count > 0)
		{
			PANetwork.Instance.DoLoginCheck(m_listLoginIndex[0],OnLoginCheckFinished);
		}
		else
		{
			initDatas();
		}
	}

	private void OnMessageBox_Logout_ButtonOk()
	{
		// Only a registered device is unregistered. Otherwise the next step is called at once with
		// a null packet, which it ignores.
		if(PAGameDataManager.instance.GetAccountByIdx(m_nLogoutAccountIdx).GcmRegistered == true)
		{
			PANetwork.Instance.DoRequestUnregisterDevice(PAGameDataManager.instance.GetAccountByIdx(m_nLogoutAccountIdx), OnUnregisterDeviceComplete);
		}
		else
		{
			OnUnregisterDeviceComplete(null);
		}
	}

	private void OnUnregisterDeviceComplete(arca.ARCACLIENT_UNREGISTER_DEVICE_ACK_PACKET ackPacket)
	{
		PANetwork.Instance.DoRequestLogout(PAGameDataManager.instance.GetAccountByIdx(m_nLogoutAccountIdx).Session, OnLogoutComplete);
	}

	private void OnLogoutComplete()
	{
		// Deleting shifts every later data index down by one. The matching card is removed in
		// OnCheckAccountGCMComplete.
		PAGameDataManager.instance.DeleteAccountByIdx(m_nLogoutAccountIdx);
		PALocalSettings.instance.OnLoginDatasChanged();

		if(PAGameDataManager.instance.GetAccountCount() >= MAX_ACCOUNT_COUNT)
		{
			m_UIButtonImage_Login.DisableButton();
		}
		else
		{
			m_UIButtonImage_Login.EnableButton();
		}

		PAGCM.Instance.CheckAccountGCM(OnCheckAccountGCMComplete);
	}

	private void OnCheckAccountGCMComplete()
	{
		// Removing the card at the same index keeps the lists aligned. Renaming then fixes the
		// parsed indices: removing 0 of 3 turns Account_1 and Account_2 into Account_0 and
		// Account_1.
		DestroyImmediate(m_listAccount[m_nLogoutAccountIdx].gameObject);
		m_listAccount.RemoveAt(m_nLogoutAccountIdx);

		renameAccountGameObjects();

		if(PAGameDataManager.instance.GetAccountCount() <= 0)
		{
			PAGameDataManager.instance.SetCurrentAccount(-1);
			LMHSceneGame.Instance.ChangeGameMode(LMHSceneGame.eGameMode.Login);
			return;
		}

		calcAccountPosition();
		
		// If no current account remains, the code logs into the account now at the selected index,
		// or the last one if that index is past the end. For example, with selected index 2 and a
		// count that drops to 2, nIdx becomes 1.
		if(PAGameDataManager.instance.GetCurrentAccount() == null)
		{
			
			
			int nIdx = 0;
			if(m_nSelectedAccountIdx >= PAGameDataManager.instance.GetAccountCount())
			{
				nIdx = PAGameDataManager.instance.GetAccountCount()-1;
			}
			else
			{
				nIdx = m_nSelectedAccountIdx;
			}
			
			m_nSelectedAccountIdx = -1;
			PANetwork.Instance.DoLoginCheck(nIdx,OnChangeLoginFinished);
		}
		else
		{
			// The old index may point to a shifted card, so it is cleared to make selectAccount
			// re-highlight.
			m_nSelectedAccountIdx = -1;
			
			selectAccount(PAGameDataManager.instance.GetCurrentAccountIdx());
			// but update login info on local
			PALocalSettings.instance.OnLoginDatasChanged();
		}
		
		m_UIScrollView_AccountList.ResetPosition();
		m_UIScrollView_AccountList.UpdateScrollbars(true);
		m_UIScrollView_AccountList.RestrictWithinBounds(false);
	}

	/// <summary>
	/// Failure handling matches OnLoginCheckFinished. Success saves the login data and runs the SDK
	/// login, which ends in AccountChanged.
	/// </summary>
	private void OnChangeLoginFinished(int nResultCode, string strErrorNo)
	{
		if(nResultCode != 0)
		{
			PAGameDataManager.instance.DeleteCurrentAccount();
			// but update login info on local
			PALocalSettings.instance.OnLoginDatasChanged();
			
			if(string.IsNullOrEmpty(strErrorNo))
			{
				PAGlobalUI.Instance.NetworkError(PADataManager.Instance.GetText(PADataManager.PADataType.CommonText,"LoginFail")
				                                 +"("+nResultCode.ToString()+")");
			}
			else
			{
				PAGlobalUI.Instance.NetworkError(PADataManager.Instance.GetText(PADataManager.PADataType.CommonText,"LoginFail")
				                                 +"("+nResultCode.ToString()+":"+strErrorNo+")");
			}
			
			if(PAGameDataManager.instance.GetAccountCount() > 0)
			{
				LMHSceneGame.Instance.ChangeGameMode(LMHSceneGame.eGameMode.Account);
			}
			else
			{
				LMHSceneGame.Instance.ChangeGameMode(LMHSceneGame.eGameMode.Login);
			}
			return;
		}

		PALocalSettings.instance.OnLoginDatasChanged();
		PANetwork.Instance.GetModSdkNetwork ().ProcessLogin (OnComplete_MobSdk_Login);
	}

	private void OnComplete_MobSdk_Login ()
	{
		LMHSceneGame.Instance.AccountChanged ();
	}

	private void initDatas()
	{
		// This stays -1 when the current account isn't in the list, which leaves no card
		// highlighted.
		int nSelectedAccountIdx = -1;
		int nCurrentAccountIdx = 0;
		
		foreach(PAGameData_Account gamedataAccount in PAGameDataManager.instance.GetAccountList())
		{
			addAccount(gamedataAccount);
			
			if(PAGameDataManager.instance.GetCurrentAccount() == gamedataAccount)
			{
				nSelectedAccountIdx = nCurrentAccountIdx;
			}
			
			++nCurrentAccountIdx;
		}
		
		calcAccountPosition();
		
		selectAccount(nSelectedAccountIdx);

		LMHSceneGame.Instance.OnCompleteBattleChangeGameMode();
	}

	private void addAccount(PAGameData_Account gamedataAccount)
	{
		RALTENORAccount account;

		GameObject goNewAccount = Instantiate(m_Account_0.gameObject)as GameObject;
		goNewAccount.transform.parent = m_Account_0.transform.parent;
		goNewAccount.transform.localRotation = m_Account_0.transform.localRotation;
		goNewAccount.transform.localScale = m_Account_0.transform.localScale;
		goNewAccount.transform.localPosition = m_Account_0.transform.localPosition;

		goNewAccount.SetActive(true);
		// The card is named before being added, so Count equals its new index.
		goNewAccount.name = "Account_"+m_listAccount.Count.ToString();

		account = goNewAccount.GetComponent<RALTENORAccount>();
		account.InitializeAccount(gamedataAccount);
		m_listAccount.Add(account);

		// Ghost users and accounts with no characters get a single null character slot.
		if(gamedataAccount.IsGhostUser() == false)
		{
			if(gamedataAccount.GetCharacterCount() == 0)
			{
				account.AddCharacter(null);
			}
			else
			{
				for(int i = 0; i < gamedataAccount.GetCharacterCount(); ++i)
				{
					PAGameData_Character characterCurrent = gamedataAccount.GetCharacter(i);
					
					account.AddCharacter(characterCurrent.arcaCharacter);
				}
			}
		}
		else
		{
			account.AddCharacter(null);
		}

		m_UIScrollView_AccountList.ResetPosition();
	}

	private void renameAccountGameObjects()
	{
		for(int i = 0; i < m_listAccount.Count; ++i)
		{
			m_listAccount[i].gameObject.name = "Account_"+i.ToString();
		}
	}
	
	private void calcAccountPosition()
	{
		// The first card keeps the template position, and each later card is placed below the
		// previous one. For example, card 0 at y=0 with height 300 puts card 1 at y=-320.
		for(int i = 1; i < m_listAccount.Count; ++i)
		{
			Vector3 posPrev = m_listAccount[i-1].gameObject.transform.localPosition;
			posPrev.y = posPrev.y - m_listAccount[i-1].GetHeight() - INTERVAL_ACCOUNT_CARD;
			m_listAccount[i].gameObject.transform.localPosition = posPrev;

			Debug.Log("["+i+"] = "+posPrev.y);
		}




		// Starts at -50 and subtracts every card height. For example, two 300-high cards give
		// -650, so the collider center y is (1200-650)/2=275 and its size y is 650.
		float fHeight = -50f;
		for(int i = 0; i < m_listAccount.Count; ++i)
		{
			fHeight -= m_listAccount[i].GetHeight();
		}


		BoxCollider bcollider_ScrollArea = m_UISprite_ScrollArea.collider as BoxCollider;
		Vector3 posCollider = bcollider_ScrollArea.center;
		Vector3 sizeCollider = bcollider_ScrollArea.size;
		posCollider.y = (1200f + fHeight) /2f;
		sizeCollider.y = -fHeight;
		bcollider_ScrollArea.center = posCollider;
		bcollider_ScrollArea.size = sizeCollider;
	}

	private void selectAccount(int nIdx)
	{
		// A repeat of the current index does nothing, so no card is toggled twice.
		if(m_nSelectedAccountIdx == nIdx)
		{
			return;
		}
		
		if(m_nSelectedAccountIdx >= 0)
		{
			m_listAccount[m_nSelectedAccountIdx].SetSelected(false);
		}
		
		m_nSelectedAccountIdx = nIdx;
		
		if(m_nSelectedAccountIdx >= 0)
		{
			m_listAccount[m_nSelectedAccountIdx].SetSelected(true);
		}
	}
}
