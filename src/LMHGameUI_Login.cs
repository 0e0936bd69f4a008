/*
 * Runs a login screen: StartLMHGameUI resets the inputs, the account type toggle, the keyboard
 * panels and the captcha panel each time the screen opens. OnButtonClick routes every tap by the
 * sender GameObject's name. A login builds the account name from the typed ID and the account
 * type, then sends it through PANetwork. The result comes back to OnLoginComplete, and on success
 * a callback chain runs the GCM check, the battle network init and the SDK login before switching
 * to Battle_Normal. A CAPTCHA_REQUIRED result sets m_bCaptchaRequired and m_strCaptchaKey, which
 * OnLoginClick then sends back until HideCaptcha clears them.
 */
using UnityEngine;
using System.Collections;
using arca;

public class LMHGameUI_Login : LMHGameUI
{
	public LMUIButtonScale m_LMUIButtonScale_BackButton;
	
	public GameObject m_GO_Login;
	public GameObject m_GO_Kor;
	
	public UIInput m_UIInput_ID;
	public UIInput m_UIInput_Password;
	
	public GameObject m_GO_AccountType1_On;
	public GameObject m_GO_AccountType1_Off;
	
	public GameObject m_GO_AccountType2_On;
	public GameObject m_GO_AccountType2_Off;
	
	public GameObject m_GO_ShowKeyboard1_On;
	public GameObject m_GO_ShowKeyboard1_Off;
	
	public GameObject m_GO_ShowKeyboard2_On;
	public GameObject m_GO_ShowKeyboard2_Off;
	
	public GameObject m_GO_Keyboard1;
	public GameObject m_GO_Keyboard2;
	
	public GameObject m_GO_LoginTop;
	/// <summary>
	/// Local positions of the login top block: Up while no keyboard panel is open, Down while one
	/// is.
	/// </summary>
	public Vector3 m_vec_LoginTop_Up;
	public Vector3 m_vec_LoginTop_Down;
	
	public GameObject m_GO_Captcha;
	public UITexture m_UITexture_Captcha;
	public UIInput m_UIInput_Captcha;
	/// <summary>
	/// The captcha panel rests at Up while hidden and tweens to Down when the server asks for a
	/// captcha.
	/// </summary>
	public Vector3 m_vec_Captcha_Up;
	public Vector3 m_vec_Captcha_Down;
	
	/// <summary>
	/// Opened in the platform browser by the Button_FindID branch of OnButtonClick.
	/// </summary>
	public string m_StringAccountUrl;
	
	//-----------------------------------------------
	// Chn
	//-----------------------------------------------
	public GameObject m_GO_Chn;
	public UITexture m_UITexture_Title_Chn;
	
	public GameObject m_GO_Login_Chn;
	public UIInput m_UIInput_ID_Chn;
	public UIInput m_UIInput_Password_Chn;
	
	public GameObject m_GO_Captcha_Chn;
	public UITexture m_UITexture_Captcha_Chn;
	public UIInput m_UIInput_Captcha_Chn;
	public UILabel m_UILabel_CaptchaDesc_Chn;
	
	public LMUIButtonImage m_Button_CancelCaptcha;
	public LMUIButtonImage m_Button_GuestLogin;
	
	//-----------------------------------------------
	
	int m_nAccountType = 1;
	/// <summary>
	/// Changed only through Show_ShowKeyboard, which keeps the on/off sprites and keyboard objects
	/// in step with this value.
	/// </summary>
	int m_nShowKeyboard = 0; // 0=No, 1=UIInput1, 2=UIInput2
	
	/// <summary>
	/// While true, OnLoginClick also needs captcha text and calls DoLoginCaptcha, and the keyboard
	/// toggle buttons are ignored; set by SetCaptchaRequired, cleared by HideCaptcha and
	/// StartLMHGameUI.
	/// </summary>
	bool m_bCaptchaRequired = false;
	/// <summary>
	/// Key from the CAPTCHA_REQUIRED result; it goes into the image URL and is sent back with the
	/// typed answer.
	/// </summary>
	string m_strCaptchaKey = string.Empty;
	
	#region Implementation of LMGameUI

	/// <summary>
	/// Resets the screen on every entry, so input or captcha state from an earlier visit does not
	/// carry over.
	/// </summary>
	public override void StartLMHGameUI ()
	{
		//-----------------------------------------------
		// UI Sound Ducking
		PASoundManager.Instance.StartDucking();
		
		// Immediate mode snaps the top block to Up with no tween on entry.
		Show_ShowKeyboard(0, true);
		m_GO_Captcha.transform.localPosition = m_vec_Captcha_Up;
		
		// The back button is shown only when an account already exists, matching the same check in
		// OnBackButtonPressed and the Button_Back branch.
		if( PAGameDataManager.instance.GetAccountCount() > 0 )
		{
			m_LMUIButtonScale_BackButton.gameObject.SetActive(true);
		}
		else
		{
			m_LMUIButtonScale_BackButton.gameObject.SetActive(false);
		}
		
		m_UIInput_ID.value = string.Empty;
		m_UIInput_Password.value = string.Empty;
		m_UIInput_Captcha.value = string.Empty;
		m_bCaptchaRequired = false;
		
		m_nAccountType = 1;
		
		m_GO_AccountType1_On.SetActive(true);
		m_GO_AccountType1_Off.SetActive(false);
		m_GO_AccountType2_On.SetActive(false);
		m_GO_AccountType2_Off.SetActive(true);
		
		m_GO_Kor.SetActive(true);
		m_GO_Chn.SetActive(false);
		
		// The scene is told the mode change is complete only after the UI has been reset.
		LMHSceneGame.Instance.OnCompleteBattleChangeGameMode();
	}

	public override void StopLMHGameUI ()
	{
	}
	
	/// <summary>
	/// Ducking started in StartLMHGameUI carries on into Account or Tutorial; it ends for any other
	/// next mode.
	/// </summary>
	public override void StopLMHGameUI_Next (LMHSceneGame.eGameMode nextGameMode)
	{
		if( !( nextGameMode == LMHSceneGame.eGameMode.Account ||
			  nextGameMode == LMHSceneGame.eGameMode.Tutorial ) )
		{
			PASoundManager.Instance.FinishDucking();
		}
	}

	/// <summary>
	/// Returns true (handled) only when an account exists, after firing the back button's own
	/// click; false leaves the press to the caller.
	/// </summary>
	public override bool OnBackButtonPressed ()
	{
		if( PAGameDataManager.instance.GetAccountCount() > 0 )
		{
			m_LMUIButtonScale_BackButton.OnClick();
			return true;
		}
		
		return false;  
	}
	
	#endregion

	#region - OnButtonClick -
	
	/// <summary>
	/// Each branch matches a scene object name exactly; a sender whose name matches no branch does
	/// nothing.
	/// </summary>
	void OnButtonClick(GameObject sender)
	{
		if (sender.name == "Button_Back")
		{
			if( PAGameDataManager.instance.GetAccountCount() > 0 )
			{
				LMHSceneGame.Instance.ChangeGameMode(LMHSceneGame.eGameMode.Account);
			}
		}
		else if ( sender.name == "Button_Login" )
		{
			OnLoginClick();
		}
		else if ( sender.name == "TextBox_ID" )
		{
			// Tapping the text box focuses the UIInput inside it.
			UIInput uiInput = sender.GetComponentInChildren<UIInput>();
			uiInput.isSelected = true;
		}
		else if ( sender.name == "TextBox_Password" )
		{
			UIInput uiInput = sender.GetComponentInChildren<UIInput>();
			uiInput.isSelected = true;
		}
		else if ( sender.name == "Button_AccountType1" )
		{
			m_nAccountType = 1;
				
			m_GO_AccountType1_On.SetActive(true);
			m_GO_AccountType1_Off.SetActive(false);
			m_GO_AccountType2_On.SetActive(false);
			m_GO_AccountType2_Off.SetActive(true);
		}
		else if ( sender.name == "Button_AccountType2" )
		{
			m_nAccountType = 2;
			
			m_GO_AccountType1_On.SetActive(false);
			m_GO_AccountType1_Off.SetActive(true);
			m_GO_AccountType2_On.SetActive(true);
			m_GO_AccountType2_Off.SetActive(false);
		}
		else if ( sender.name == "Button_ShowKeyboard1" )
		{
			// Pressing the button of the keyboard that is already open closes it (0); otherwise
			// that keyboard opens, so at most one is open at a time.
			if( !m_bCaptchaRequired )
			{
				if( m_nShowKeyboard == 1 )
				{
					Show_ShowKeyboard(0);
				}
				else
				{
					Show_ShowKeyboard(1);
				}
			}
		}
		else if ( sender.name == "Button_ShowKeyboard2" )
		{
			if( !m_bCaptchaRequired )
			{
				if( m_nShowKeyboard == 2 )
				{
					Show_ShowKeyboard(0);
				}
				else
				{
					Show_ShowKeyboard(2);
				}
			}
		}
		else if ( sender.name == "TextBox_Captcha" )
		{
			UIInput uiInput = sender.GetComponentInChildren<UIInput>();
			uiInput.isSelected = true;
		}
		else if ( sender.name == "Button_FindID" )
		{
			Application.OpenURL(m_StringAccountUrl);
		}
	}
	
	/// <summary>
	/// Sets m_nShowKeyboard and makes both panels match it. For example, nKeyboard 2 turns keyboard
	/// 2 on, turns keyboard 1 off and tweens the top block to Down over 0.1s. A value of 0 closes
	/// both panels and moves the top to Up. bImmediate sets the position directly instead of
	/// tweening.
	/// </summary>
	void Show_ShowKeyboard(int nKeyboard, bool bImmediate = false)
	{
		bool bShowKeyboard1 = false;
		bool bShowKeyboard2 = false;
		
		m_nShowKeyboard = nKeyboard;
		
		if( m_nShowKeyboard == 1 )
			bShowKeyboard1 = true;
		if( m_nShowKeyboard == 2 )
			bShowKeyboard2 = true;
		
		if( !bShowKeyboard1 )
		{
			m_GO_ShowKeyboard1_On.SetActive(false);
			m_GO_ShowKeyboard1_Off.SetActive(true);
			m_GO_Keyboard1.SetActive(false);
		}
		else
		{
			m_GO_ShowKeyboard1_On.SetActive(true);
			m_GO_ShowKeyboard1_Off.SetActive(false);
			m_GO_Keyboard1.SetActive(true);
		}
		
		if( !bShowKeyboard2 )
		{
			m_GO_ShowKeyboard2_On.SetActive(false);
			m_GO_ShowKeyboard2_Off.SetActive(true);
			m_GO_Keyboard2.SetActive(false);
		}
		else
		{
			m_GO_ShowKeyboard2_On.SetActive(true);
			m_GO_ShowKeyboard2_Off.SetActive(false);
			m_GO_Keyboard2.SetActive(true);
		}
		
		// Only 0 puts the top block Up; any other value, even one that opened no panel, moves it
		// Down.
		if( m_nShowKeyboard == 0 )
		{
			if( bImmediate )
			{
				m_GO_LoginTop.transform.localPosition = m_vec_LoginTop_Up;
			}
			else
			{
				TweenPosition.Begin( m_GO_LoginTop, 0.1f, m_vec_LoginTop_Up );
			}
		}
		else
		{
			if( bImmediate )
			{
				m_GO_LoginTop.transform.localPosition = m_vec_LoginTop_Down;
			}
			else
			{
				TweenPosition.Begin( m_GO_LoginTop, 0.1f, m_vec_LoginTop_Down );
			}
		}
	}
	
	#endregion
	
	#region - Login -
	
	/// <summary>
	/// An empty ID or password is ignored without a message, and so is an empty captcha answer
	/// while a captcha is required.
	/// </summary>
	void OnLoginClick()
	{
		if( m_UIInput_ID.value.Length == 0 ||
		   m_UIInput_Password.value.Length == 0 )
		{
			return;
		}
		
		if( m_bCaptchaRequired && m_UIInput_Captcha.value.Length == 0 )
		{
			return;
		}
		
		// In the single test version no request is sent; the failure path runs with ID_NOT_EXIST
		// and shows the IdNotExist message.
		if( !PAPersistent.Instance.m_SingleVersionForTest )
		{
			string strAccount = m_UIInput_ID.value;

			if( m_nAccountType == 2 )
			{
				strAccount += "@sub.login.example";
			}
			else
			{
				if( !strAccount.Contains("@") )
				{
					strAccount += "@login.example";
				}
			}
			
			// Both request forms report back to OnLoginComplete.
			if( !m_bCaptchaRequired )
			{	
				PANetwork.Instance.DoLogin( strAccount,
				                          m_UIInput_Password.value,
						                  OnLoginComplete );
			}
			else
			{
				PANetwork.Instance.DoLoginCaptcha( strAccount,
						                         m_UIInput_Password.value,
				                                 m_strCaptchaKey,
						                         m_UIInput_Captcha.value,
						                         OnLoginComplete );
			}
		}
		else
		{
			OnLoginComplete((int)ARCACLIENT_LOGIN_ACK_PACKET.eResult.ID_NOT_EXIST, string.Empty, string.Empty);
		}
	}
	
	#endregion
	
	#region - Guest login -
	
	/// <summary>
	/// Shows a confirmation box first; only OK sends the guest request, because Cancel has a null
	/// callback.
	/// </summary>
	void OnGuestLoginClick()
	{
		PAGlobalUI.Instance.m_Messagebox.ShowMessageBox();
		PAGlobalUI.Instance.m_Messagebox.SetMessage( PADataManager.Instance.GetText( PADataManager.PADataType.LocalText, "LOCAL_Login_GuestLogin_Desc" ) );
		PAGlobalUI.Instance.m_Messagebox.SetTwoButtonMode( PADataManager.Instance.GetText( PADataManager.PADataType.CommonText, "Cancel" ),
			PADataManager.Instance.GetText( PADataManager.PADataType.CommonText, "Ok" ),
			null,
			OnGuestLoginClick_Ok );
	}

	public void OnGuestLoginClick_Ok()
	{
		PANetwork.Instance.DoGuestLogin( OnGuestLoginComplete );
	}

	#endregion
	
	#region - Token login -
	
	/// <summary>
	/// Logs in with a supplied login info string, using the same test-version fallback and the same
	/// completion handler as password login.
	/// </summary>
	public void OnTokenLoginClick(string strLoginInfo)
	{
		Debug.Log("OnTokenLoginClick");
		
		if( !PAPersistent.Instance.m_SingleVersionForTest )
		{
			PANetwork.Instance.DoLoginToken( strLoginInfo,
				OnLoginComplete );
		}
		else
		{
			OnLoginComplete((int)ARCACLIENT_LOGIN_ACK_PACKET.eResult.ID_NOT_EXIST, string.Empty, string.Empty);
		}
	}
	
	#endregion
	
	#region - Login result -
	
	/// <summary>
	/// On success, starts the GCM step of the entry chain. On failure, shows a one-button message
	/// whose text is looked up in CommonText under strDesc. A matching error number is checked
	/// before the result code and overrides it. Result codes missing from the switch keep the
	/// default IdPwdIncorrect text.
	/// </summary>
	public void OnLoginComplete(int nResultCode , string strCaptchaKey, string strErrorNo)
	{
		ARCACLIENT_LOGIN_ACK_PACKET.eResult result = (ARCACLIENT_LOGIN_ACK_PACKET.eResult)nResultCode;
		
		if( result == ARCACLIENT_LOGIN_ACK_PACKET.eResult.SUCCESS )
		{
			DoRegisterGCM();
		}
		else
		{
			string strDesc = "IdPwdIncorrect";
			PAGlobalUI.Instance.m_Messagebox.ShowMessageBox();
			if( !string.IsNullOrEmpty(strErrorNo) && strErrorNo == "3721" )
			{
				strDesc = "BlockedIP";
			}
			else if( !string.IsNullOrEmpty(strErrorNo) && strErrorNo == "3766" )
			{
				strDesc = "DormantUser";
			}
			else
			{
				switch(result)
				{
				case ARCACLIENT_LOGIN_ACK_PACKET.eResult.ID_NOT_EXIST: strDesc = "IdNotExist"; break;
				case ARCACLIENT_LOGIN_ACK_PACKET.eResult.ID_PWD_INCORRECT: strDesc = "IdPwdIncorrect"; break;
				case ARCACLIENT_LOGIN_ACK_PACKET.eResult.PWD_INCORRECT: strDesc = "PwdIncorrect"; break;
				case ARCACLIENT_LOGIN_ACK_PACKET.eResult.RESTRICTED_ACCOUNT: strDesc = "RestrictedAccount"; break;
				// This is the only failure that changes screen state: it reveals the captcha panel
				// for the returned key, and the message is still shown.
				case ARCACLIENT_LOGIN_ACK_PACKET.eResult.CAPTCHA_REQUIRED: strDesc = "CapchaRequired"; SetCaptchaRequired(strCaptchaKey); break;
				case ARCACLIENT_LOGIN_ACK_PACKET.eResult.CAPTCHA_INVALID: strDesc = "CapchaInvalid"; break;
				case ARCACLIENT_LOGIN_ACK_PACKET.eResult.SERVER_CONNECTION_ERROR: strDesc = "LoginFail"; break;
				case ARCACLIENT_LOGIN_ACK_PACKET.eResult.ALREADY_LOGIN: strDesc = "LoginFail"; break;
				}
			}
			
			PAGlobalUI.Instance.m_Messagebox.SetMessage( PADataManager.Instance.GetText( PADataManager.PADataType.CommonText, strDesc ) );
			PAGlobalUI.Instance.m_Messagebox.SetOneButtonMode( PADataManager.Instance.GetText( PADataManager.PADataType.CommonText, "Ok" ), onLoginErrorOk );
		}
	}
	
	/// <summary>
	/// Uses the same error mapping as OnLoginComplete, but success skips the GCM check and goes
	/// straight to OnRegisterDeviceComplete.
	/// </summary>
	void OnGuestLoginComplete(int nResultCode , string strCaptchaKey, string strErrorNo)
	{
		ARCACLIENT_LOGIN_ACK_PACKET.eResult result = (ARCACLIENT_LOGIN_ACK_PACKET.eResult)nResultCode;

		if( result == ARCACLIENT_LOGIN_ACK_PACKET.eResult.SUCCESS )
		{
			OnRegisterDeviceComplete();
		}
		else
		{
			string strDesc = "IdPwdIncorrect";
			PAGlobalUI.Instance.m_Messagebox.ShowMessageBox();
			if( !string.IsNullOrEmpty(strErrorNo) && strErrorNo == "3721" )
			{
				strDesc = "BlockedIP";
			}
			else if( !string.IsNullOrEmpty(strErrorNo) && strErrorNo == "3766" )
			{
				strDesc = "DormantUser";
			}
			else
			{
				switch(result)
				{
				case ARCACLIENT_LOGIN_ACK_PACKET.eResult.ID_NOT_EXIST: strDesc = "IdNotExist"; break;
				case ARCACLIENT_LOGIN_ACK_PACKET.eResult.ID_PWD_INCORRECT: strDesc = "IdPwdIncorrect"; break;
				case ARCACLIENT_LOGIN_ACK_PACKET.eResult.PWD_INCORRECT: strDesc = "PwdIncorrect"; break;
				case ARCACLIENT_LOGIN_ACK_PACKET.eResult.RESTRICTED_ACCOUNT: strDesc = "RestrictedAccount"; break;
				case ARCACLIENT_LOGIN_ACK_PACKET.eResult.CAPTCHA_REQUIRED: strDesc = "CapchaRequired"; SetCaptchaRequired(strCaptchaKey); break;
				case ARCACLIENT_LOGIN_ACK_PACKET.eResult.CAPTCHA_INVALID: strDesc = "CapchaInvalid"; break;
				case ARCACLIENT_LOGIN_ACK_PACKET.eResult.SERVER_CONNECTION_ERROR: strDesc = "LoginFail"; break;
				case ARCACLIENT_LOGIN_ACK_PACKET.eResult.ALREADY_LOGIN: strDesc = "LoginFail"; break;
				}
			}
			
			PAGlobalUI.Instance.m_Messagebox.SetMessage( PADataManager.Instance.GetText( PADataManager.PADataType.CommonText, strDesc ) );
			PAGlobalUI.Instance.m_Messagebox.SetOneButtonMode( PADataManager.Instance.GetText( PADataManager.PADataType.CommonText, "Ok" ), onLoginErrorOk );
		}
	}
	
	void onLoginErrorOk()
	{
	}
		
	#endregion
	
	#region - GCM -
	
	/// <summary>
	/// When the GCM check completes, its callback continues the chain at OnRegisterDeviceComplete.
	/// </summary>
	void DoRegisterGCM()
	{
		PAGCM.Instance.CheckAccountGCM( OnRegisterDeviceComplete );
	}
	
	#endregion
	
	#region - RegisterDevice -
	
	/// <summary>
	/// Each step starts inside the callback of the one before it, so the order is fixed: battle
	/// network init, then SDK login, then the change to Battle_Normal.
	/// </summary>
	void OnRegisterDeviceComplete()
	{
		LMHSceneGame.Instance.ProcessBattleNetworkInit(OnComplete_ProcessBattleNetworkInit);
	}
	
	void OnComplete_ProcessBattleNetworkInit()
	{
		PANetwork.Instance.GetModSdkNetwork().ProcessLogin(OnComplete_MobSdk_Login);
	}
	
	void OnComplete_MobSdk_Login()
	{
		LMHSceneGame.Instance.ChangeGameMode( LMHSceneGame.eGameMode.Battle_Normal );
	}
	
	#endregion
	
	#region - Captcha -
	
	/// <summary>
	/// Editing the ID while a captcha is shown drops the captcha and its key, so the next login
	/// goes through plain DoLogin.
	/// </summary>
	public void OnIDInputChanged()
	{
		if( m_bCaptchaRequired )
		{
			HideCaptcha();
		}
	}
	
	/// <summary>
	/// Closes any keyboard at once, then clears the old image and answer before the download
	/// starts, so a stale captcha is not shown while the new one loads.
	/// </summary>
	void SetCaptchaRequired(string strCaptchaKey)
	{
		m_bCaptchaRequired = true;
		m_strCaptchaKey = strCaptchaKey;
		
		Debug.Log("Captcha Required. Key = " + m_strCaptchaKey);
		
		Show_ShowKeyboard(0, true);
		TweenPosition.Begin( m_GO_Captcha, 0.1f, m_vec_Captcha_Down );
		
		m_UITexture_Captcha.mainTexture = null;
		m_UIInput_Captcha.value = string.Empty;
		
		// The request URL is CAPTCHA_URL with the key and lang=en as query parameters.
		wwwGetImg(PAPersistent.Instance.CAPTCHA_URL + "?key=" + m_strCaptchaKey + "&lang=en");
	}
	
	void wwwGetImg(string strUrl)
	{
		WWW www = new WWW(strUrl);
		StartCoroutine(WaitForImg(www));
	}
	
	/// <summary>
	/// Waits for the download. On success the texture is applied; on error it is logged and the
	/// texture stays null from SetCaptchaRequired. The WWW is disposed in both cases.
	/// </summary>
	IEnumerator WaitForImg( WWW www )
	{
		yield return www;
		
		if( www.error == null )
		{
			Debug.Log( "WWW img ok"  );
			m_UITexture_Captcha.mainTexture = www.texture;
		}
		else
		{
			Debug.Log( "WWW img error : " + www.error );
		}
		
		www.Dispose();
	}
	
	/// <summary>
	/// Clears the captcha state, closes the keyboards with a tween and slides the panel back to Up.
	/// </summary>
	void HideCaptcha()
	{
		m_bCaptchaRequired = false;
		m_strCaptchaKey = string.Empty;
		
		Show_ShowKeyboard(0, false);
		TweenPosition.Begin( m_GO_Captcha, 0.1f, m_vec_Captcha_Up );
	}
	
	#endregion
}
