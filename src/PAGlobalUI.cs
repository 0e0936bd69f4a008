/*
 * Drives a persistent UI layer: a full-screen fade with a touch-blocking collider, a timed network
 * wait indicator, and four message boxes for errors, retry and quit. Instance stays null until
 * Update sees the data manager exist; onDataManagerLoaded then publishes it and hooks settings and
 * the connection callback. A network wait goes from ShowNetworkIndicator storing a retry callback,
 * to LateUpdate counting down to a forced disconnect, to OnNetworkDisconnected calling
 * CheckPMPage, to a retry box whose Retry button runs the stored callback once. Fades advance per
 * frame in Update and fire their completion callback once. Pause and resume save settings, forward
 * the pause state to the SDK network and, after a long absence, reset the account.
 */
using UnityEngine;
using System;
using System.Text;		// for StringBuilder

using UnityEngine.SceneManagement;

public class PAGlobalUI : MonoBehaviour
{
	public delegate void OnFadeCompleteDelegate();
	public delegate void OnNetworkRetryDelegate();

	/// <summary>
	/// Assigned only in onDataManagerLoaded, so other code sees null here until
	/// PADataManager.Instance exists and one Update has run.
	/// </summary>
	public static PAGlobalUI Instance							= null;

	public UISprite				m_UISprite_Fade					= null;
	public UISprite				m_UISprite_Fade_LoadingIcon		= null;
	public GameObject			m_GO_FadeCollider				= null;

	public LMHMessageBox		m_Messagebox					= null;
	public LMHMessageBox		m_Messagebox_Network			= null;
	public LMHMessageBox		m_Messagebox_NetworkRetry		= null;
	public LMHMessageBox		m_Messagebox_Quit				= null;
	
	public UIPanel				m_UIPanel_Indicator				= null;
	public UISprite				m_UISprite_IndicatorBackground	= null;
	public UILabel				m_UILabel_ConnectTCP			= null;
	
	public enum eFadeInOut
	{
		None,
		FadeIn,
		FadeOut,
	}
	
	eFadeInOut					m_CurrentFadeMode;
	/// <summary>
	/// Fade progress from 0 (transparent) to 1 (opaque); Update maps it through a sine curve to the
	/// sprite alpha.
	/// </summary>
	float						m_fFadeValue;
	
	/// <summary>
	/// Set by ShowNetworkIndicator and cleared by every hide or prompt path; it gates the
	/// LateUpdate countdown and the disconnect handling.
	/// </summary>
	bool						m_bShowNetworkIndicator			= false;
	/// <summary>
	/// Seconds left before LateUpdate forces a disconnect; it keeps decreasing below zero, so
	/// ForceDisconnect is called every frame until the flag is cleared.
	/// </summary>
	float						m_fNetworkIndicatorTimer		= 0f;
	float						m_fNetworkIndicatorTimer_BG		= 0f;
	
	OnFadeCompleteDelegate 		m_OnFadeCompleteDelegate		= null;
	OnNetworkRetryDelegate 		m_OnNetworkRetryDelegate		= null;
	
	/// <summary>
	/// Set by CheckUpdateVersionFailed and consumed in Update, so the quit box appears on the next
	/// frame rather than inside the caller.
	/// </summary>
	bool						m_bCheckUpdateVersionFailed		= false;

	/// <summary>
	/// Frames to hold the current fade value before it starts moving; FadeIn uses 5, FadeOut 0.
	/// </summary>
	int							m_nFadeWaitTick;

	/// <summary>
	/// UTC time of the last pause, compared on resume against BACK_GROUND_WATING_TIME seconds.
	/// </summary>
	DateTime					m_PausedTime					= DateTime.UtcNow;
	private static int BACK_GROUND_WATING_TIME      = 300;							// 5분
	
	void Awake()
	{
		m_bShowNetworkIndicator		= false;

		// The indicator is shown and hidden by toggling its GameObject; the background alpha
		// separately carries the delayed dimming.
		m_UIPanel_Indicator.alpha	= 1f;
		m_UIPanel_Indicator.gameObject.SetActive(false);

		m_UISprite_IndicatorBackground.alpha	= 0f;

		m_CurrentFadeMode			= eFadeInOut.None;
		m_fFadeValue				= 0f;
		
		// Fill stays full and only alpha animates, starting transparent with the collider off so
		// touches pass through.
		m_UISprite_Fade.fillAmount	= 1f;
		m_UISprite_Fade.alpha		= 0f;

		m_GO_FadeCollider.SetActive( false );
		
		m_OnFadeCompleteDelegate	= null;

		m_bCheckUpdateVersionFailed = false;
	}

	void Start()
	{
		// Loads the manager scene additively when no data manager exists; Update later notices its
		// instance and finishes setup.
		if ( PADataManager.Instance == null )
		{
			PAPersistent.PALoadLevelAdditive( PAPersistent.eGameSceneType.v2Scene060_Managers );
		}
	}
	
	void onDataManagerLoaded()
	{
		Instance = this;
		
		PALocalSettings.instance.InitializeLocalSettings();

		// Replaces any previous handler on the network manager with one whose body is empty.
		LMNetworkManager.instance.m_ConnectionChangedDelegate = OnNetworkConnectionChanged;
	}
	
	void OnApplicationQuit()
	{
		// Settings are saved only when the persistent object exists; logout has its own null check
		// and Disconnect runs in every case.
		if ( PAPersistent.Instance != null )
		{
			PALocalSettings.instance.SaveLocalSettings();
			PALocalSettings.instance.MakeLocalPush_Mana();
		}

        if(PANetwork.Instance != null && PANetwork.Instance.GetModSdkNetwork() != null)
        {
            PANetwork.Instance.GetModSdkNetwork().ProcessLogout();
        }
        LMNetworkManager.instance.Disconnect();
    }
	
	void OnApplicationPause( bool bPause )
	{
		if ( bPause == true )			// to pause state
		{
			PALocalSettings.instance.SaveLocalSettings();
			PALocalSettings.instance.MakeLocalPush_Mana();

			// Recorded before forwarding the pause so the resume branch can measure the time spent
			// in background.
			m_PausedTime = DateTime.UtcNow;
            PANetwork.Instance.GetModSdkNetwork().OnPause(bPause);
        }
		else							// to resume state
		{
            // The version check runs one second after resume; a failure reported through
            // CheckUpdateVersionFailed surfaces in Update.
            Invoke("checkUpdateVersion", 1f);

            bool bResumComplete = false;

            if ( LMHBattle.Instance != null && LMHSceneGame.Instance != null )
            {
                // Example: paused 400 s outside the login mode with at least one account, 400 >
                // 300, so AccountChanged runs; after 200 s nothing is reset.
                if (LMHSceneGame.Instance.CurrentGameMode != LMHSceneGame.eGameMode.Login && PAGameDataManager.instance.GetAccountCount() > 0)
                {
                    TimeSpan diff = DateTime.UtcNow - m_PausedTime;

                    if (diff.TotalSeconds > BACK_GROUND_WATING_TIME)
                    {
                        LMHSceneGame.Instance.AccountChanged();
                    }
                }
            }

            if (!bResumComplete)
            {
                PANetwork.Instance.GetModSdkNetwork().OnPause(bPause);
            }
        }
    }

        private void checkUpdateVersion()
	{
		// Clears any earlier failure before starting a new check so a stale flag cannot pop the
		// quit box.
		m_bCheckUpdateVersionFailed			= false;
		
		LMUpdateCheck.instance.CheckUpdateVersion();
	}
	
	public void	CheckUpdateVersionFailed()
	{
		m_bCheckUpdateVersionFailed			= true;
	}
	
	void showUpdateVersionFailed()
	{
		m_Messagebox_Quit.ShowMessageBox();
		m_Messagebox_Quit.SetMessage( PADataManager.Instance.GetText( PADataManager.PADataType.CommonText, "NetworkError_ServerVersionDiff" ) );
		m_Messagebox_Quit.SetOneButtonMode(	PADataManager.Instance.GetText( PADataManager.PADataType.CommonText, "Quit" ),
											new LMHMessageBox.OnMessageBoxButtonClickDelegate( OnNetworkDiffServerVersion_Quit ) );
	}
	
	public void OnStartNewScene()
	{	
	}
	
	public void ShowNetworkIndicator_OnlyIndicator()
	{
		m_UIPanel_Indicator.gameObject.SetActive( true );
	}
	
	/// <summary>
	/// Leaves the panel visible while the timed indicator is active, so this only undoes
	/// ShowNetworkIndicator_OnlyIndicator.
	/// </summary>
	public void HideNetworkIndicator_OnlyIndicator()
	{
		if ( m_bShowNetworkIndicator == false )
		{
			m_UIPanel_Indicator.gameObject.SetActive( false );
		}
	}
	
	/// <summary>
	/// Calling again before hiding restarts both timers and replaces the previous retry callback.
	/// </summary>
	public void ShowNetworkIndicator( OnNetworkRetryDelegate onNetworkRetryDelegate )
	{
		m_OnNetworkRetryDelegate			= onNetworkRetryDelegate;
		
		m_bShowNetworkIndicator				= true;
		m_UIPanel_Indicator.gameObject.SetActive( true );
		
		m_fNetworkIndicatorTimer			= 30f;		// 30초
		// The background stays transparent for the first 3 seconds; LateUpdate then dims it.
		m_fNetworkIndicatorTimer_BG			= 3f;
		m_UISprite_IndicatorBackground.alpha= 0f;
	}
	
	public void HideNetworkIndicator()
	{
		m_bShowNetworkIndicator				= false;
		m_UIPanel_Indicator.gameObject.SetActive( false );
		
		m_fNetworkIndicatorTimer			= 0f;
		m_fNetworkIndicatorTimer_BG			= 0f;
		
		// With the callback dropped, a later Retry press does nothing until another
		// ShowNetworkIndicator call.
		m_OnNetworkRetryDelegate			= null;
	}
	
	public bool IsShowingNetworkIndicator()
	{
		return m_bShowNetworkIndicator;
	}
	
	public void OnNetworkDisconnected()
	{
		// Acts only while waiting on a reply; a disconnect with no indicator shown opens no
		// prompt.
		if ( IsShowingNetworkIndicator() )
		{
			PAPersistent.Instance.CheckPMPage( OnCheckPmPageComplete );
		}
	}
	
	void OnCheckPmPageComplete( bool bChecked, int nFlag, string strMsg )
	{
		// bChecked picks which message is shown and nFlag is not read; both boxes route Retry to
		// the stored callback.
		if ( bChecked == true )
		{
			showPMPage( strMsg );
		}
		else
		{
			showRetryMessageBox();
		}
	}

	void showRetryMessageBox()
	{
		// Clearing the flag first stops the LateUpdate countdown, so no further disconnect is
		// forced while the box is open.
		m_bShowNetworkIndicator			= false;
		m_UIPanel_Indicator.gameObject.SetActive( false );

		m_Messagebox_NetworkRetry.ShowMessageBox();
		m_Messagebox_NetworkRetry.SetMessage( PADataManager.Instance.GetText( PADataManager.PADataType.CommonText, "NetworkError_Common" ) );
		m_Messagebox_NetworkRetry.SetTwoButtonMode( PADataManager.Instance.GetText( PADataManager.PADataType.CommonText, "Quit" ), PADataManager.Instance.GetText( PADataManager.PADataType.CommonText, "Retry" ), 
													OnNetworkRetry_Quit, OnNetworkRetry_Retry );
	}
	
	public void ShowLoginDuplicationFail()
	{
		m_bShowNetworkIndicator = false;
		m_UIPanel_Indicator.gameObject.SetActive( false );

        m_Messagebox_NetworkRetry.ShowMessageBox();
		m_Messagebox_NetworkRetry.SetMessage( PADataManager.Instance.GetText( PADataManager.PADataType.CommonText, "NetworkError_Duplication_Fail" ) );
		// The single OK button still routes to the retry handler, so the stored callback runs if
		// one is set.
		m_Messagebox_NetworkRetry.SetOneButtonMode( PADataManager.Instance.GetText( PADataManager.PADataType.CommonText, "Ok" ), OnNetworkRetry_Retry);
	}
	
	void showPMPage( string strPMMsg )
	{
		m_bShowNetworkIndicator			= false;
		m_UIPanel_Indicator.gameObject.SetActive( false );

		m_Messagebox_NetworkRetry.ShowMessageBox();
		// Shows the string returned by CheckPMPage as is, not a localized text key.
		m_Messagebox_NetworkRetry.SetMessage( strPMMsg );
		m_Messagebox_NetworkRetry.SetTwoButtonMode( PADataManager.Instance.GetText( PADataManager.PADataType.CommonText, "Quit" ), PADataManager.Instance.GetText( PADataManager.PADataType.CommonText, "Retry" ), 
													OnNetworkRetry_Quit, OnNetworkRetry_Retry );
	}
	
	//--------------------------------------------------<
	//	touch 가 눌린 상태에서 pause 가 됬다가 BG 로 온 경우
	//--------------------------------------------------<
	public void OnNetworkWasNotConnected()
	{
		// Skips any prompt: hides the indicator and runs the stored callback directly.
		if ( IsShowingNetworkIndicator() )
		{
			m_bShowNetworkIndicator			= false;
			m_UIPanel_Indicator.gameObject.SetActive( false );
			
			OnNetworkRetry_Retry();
		}
	}
	
	public void OnNetworkConnectFailed()
	{
		OnNetworkDisconnected();
	}

	void OnNetworkRetry_Quit()
	{
		m_OnNetworkRetryDelegate			= null;
		
		PAPersistent.Instance.QuitApplication();
	}
	
	void OnNetworkRetry_Retry()
	{
		if ( m_OnNetworkRetryDelegate != null )
		{
			// Cleared before invoking so a callback that calls ShowNetworkIndicator keeps its new
			// delegate, and a second Retry press does nothing.
			OnNetworkRetryDelegate delegateRetry = m_OnNetworkRetryDelegate; 
			m_OnNetworkRetryDelegate		= null;

			delegateRetry();
		}
	}
	
	public void NetworkError( string strError )
	{
		m_Messagebox_Network.AddLogMessage( strError );
	}
	
	public void NetworkError_ReadSize0()
	{
		// Shortens the countdown so LateUpdate forces a disconnect about one second later, but
		// only while the indicator is shown.
		m_fNetworkIndicatorTimer = 1f;
	}
	
	public bool IsDifferentServerVersion( uint uiServerVersion )
	{
		// Any other value hides the indicator, opens the quit-only box and returns true, so the
		// box is already up when the caller sees the result.
		if ( uiServerVersion == 5u )
		{
			return false;
		}
		
		Debug.Log( "Server Version Not Matched..." );
		Debug.Log( "Server Version = " + uiServerVersion.ToString() );
		Debug.Log( "Client Version = " + 5u.ToString() );

		HideNetworkIndicator();

		m_Messagebox_Quit.ShowMessageBox();
		m_Messagebox_Quit.SetMessage( PADataManager.Instance.GetText( PADataManager.PADataType.CommonText, "NetworkError_ServerVersionDiff" ) );
		m_Messagebox_Quit.SetOneButtonMode(	PADataManager.Instance.GetText( PADataManager.PADataType.CommonText, "Quit" ),
											new LMHMessageBox.OnMessageBoxButtonClickDelegate( OnNetworkDiffServerVersion_Quit ) );
		return true;
	}

	void OnNetworkDiffServerVersion_Quit()
	{
		HideMessageBox_Quit();
		
		PAPersistent.Instance.QuitApplication();
	}

	public void CloseAllMessageBox()
	{
		// Force-hides all four boxes; the stored retry callback is left in place.
		m_Messagebox.ForceHideMessageBox();
		m_Messagebox_Network.ForceHideMessageBox();
		m_Messagebox_NetworkRetry.ForceHideMessageBox();
		m_Messagebox_Quit.ForceHideMessageBox();
	}
	
	public bool IsInFadeMode()
	{
		// True during a fade; Update resets the mode to None on the frame the value reaches its
		// end.
		return ( m_CurrentFadeMode == eFadeInOut.None ) ? false : true;
	}
	
	public void FadeIn( OnFadeCompleteDelegate fadeCompleteDel )
	{
		// Starts opaque and reveals the screen; touches stay blocked until the fade completes.
		m_CurrentFadeMode					= eFadeInOut.FadeIn;
		m_fFadeValue						= 1f;
		
		DisableAllTouches();
		
		m_OnFadeCompleteDelegate			= fadeCompleteDel;
		// The first 5 Update calls only count down this tick, so the screen stays fully covered
		// for those frames.
		m_nFadeWaitTick						= 5;
	}
	
	public void FadeOut( OnFadeCompleteDelegate fadeCompleteDel, bool bShowLoadingIcon )
	{
		// Visibility is set on every call, so passing false hides an icon left on by an earlier
		// fade.
		m_UISprite_Fade_LoadingIcon.gameObject.SetActive( bShowLoadingIcon );
				
		m_CurrentFadeMode					= eFadeInOut.FadeOut;
		m_fFadeValue						= 0f;
		
		DisableAllTouches();
		
		m_OnFadeCompleteDelegate			= fadeCompleteDel;
		// Starts moving on its first frame; on completion it leaves the collider active, so
		// touches stay blocked until a later fade-in ends.
		m_nFadeWaitTick						= 0;
	}
	
	public void ShowLoadingIcon()
	{
		m_UISprite_Fade_LoadingIcon.gameObject.SetActive( true );
	}
	
	public void HideLoadingIcon()
	{
		m_UISprite_Fade_LoadingIcon.gameObject.SetActive( false );
	}
	
	private void DisableAllTouches()
	{
		m_GO_FadeCollider.SetActive( true );
	}
	
	private void EnableAllTouches()
	{
		// Does nothing while a fade is running, so the collider is never removed mid-fade.
		if ( m_CurrentFadeMode == eFadeInOut.None )
		{
			m_GO_FadeCollider.SetActive( false );
		}
	}
	
	void Update()
	{
		switch ( m_CurrentFadeMode )
		{
			case eFadeInOut.FadeIn:
				{
					if ( m_nFadeWaitTick <= 0 )
					{
						// Rate is 10 per second: at 60 fps each frame removes about 0.167, so
						// after the 5 wait frames the fade ends in roughly 6 frames (0.1 s).
						m_fFadeValue		-= ( Time.deltaTime * 10f );
					}
					else
					{
						m_nFadeWaitTick		--;
					}

					if ( m_fFadeValue <= 0f )
					{
						m_fFadeValue		= 0f;
					
						m_CurrentFadeMode	= eFadeInOut.None;
						EnableAllTouches();
						
						m_UISprite_Fade.alpha		= m_fFadeValue;
						
						if ( m_OnFadeCompleteDelegate != null )
						{
							// Copied and cleared before the call, so a fade started inside the
							// callback keeps its own callback.
							OnFadeCompleteDelegate delegateFade = m_OnFadeCompleteDelegate;
						
							m_OnFadeCompleteDelegate = null;
							delegateFade();
						}
					}
					// Sine easing: a value of 0.5 gives alpha about 0.707; on the completing frame
					// this overwrites the earlier assignment with sin(0) = 0.
					m_UISprite_Fade.alpha		= Mathf.Sin( m_fFadeValue * Mathf.PI * 0.5f );
				}
				break;
				
			case eFadeInOut.FadeOut:
				{
					if ( m_nFadeWaitTick <= 0 )
					{
						m_fFadeValue		+= ( Time.deltaTime * 10f );
					}
					else
					{
						m_nFadeWaitTick		--;
					}

					if ( m_fFadeValue >= 1f )
					{
						m_fFadeValue		= 1f;

						// EnableAllTouches is not called here, so the collider stays on while the
						// screen is covered.
						m_CurrentFadeMode	= eFadeInOut.None;
						
						m_UISprite_Fade.alpha		= m_fFadeValue;

						if ( m_OnFadeCompleteDelegate != null )
						{
							OnFadeCompleteDelegate delegateFade = m_OnFadeCompleteDelegate;

							m_OnFadeCompleteDelegate = null;
							delegateFade();
						}
					}

					// At value 1, sin(pi/2) = 1 gives full opacity.
					m_UISprite_Fade.alpha		= Mathf.Sin( m_fFadeValue * Mathf.PI * 0.5f );
				}
				break;
		}

		//----------------------------------------
		//	Data Manager Loading 체크
		//----------------------------------------
		if ( Instance == null )
		{
			// Polled every frame until the data manager appears; onDataManagerLoaded sets
			// Instance, so this block runs once.
			if ( PADataManager.Instance != null )
			{
				onDataManagerLoaded();
			}
		}

		if ( m_bCheckUpdateVersionFailed )
		{
			m_bCheckUpdateVersionFailed			= false;
			
			showUpdateVersionFailed();
		}
	}
	
	void LateUpdate()
	{
		// 일정 시간동안 network 로부터 reply 를 받지 못한 경우 network indicator 를 보여준다.
		if ( IsShowingNetworkIndicator() == true )
		{
			// Example: an indicator shown at t = 0 dims its background at t = 3 and forces a
			// disconnect at t = 30 unless something hides it first.
			if ( m_fNetworkIndicatorTimer_BG > 0f )
			{
				m_fNetworkIndicatorTimer_BG		-= Time.deltaTime;

				if ( m_fNetworkIndicatorTimer_BG <= 0f )
				{
					m_fNetworkIndicatorTimer_BG = 0f;
					
					m_UISprite_IndicatorBackground.alpha = 0.3f;
				}
			}
			
			m_fNetworkIndicatorTimer			-= Time.deltaTime;

			if ( m_fNetworkIndicatorTimer <= 0f )
			{
                // Repeats on every frame after expiry while the flag stays set; the retry and PM
                // prompts clear it.
                PANetwork.Instance.ForceDisconnect();
            }
        }
	}
	
	void OnButtonClick( GameObject sender )
	{
	}

	public void OnBackButtonPressed()
	{
		// Back closes only the highest-priority open box, in the order quit, network, retry,
		// general, then returns.
		if (m_Messagebox_Quit.IsShow)
		{
			m_Messagebox_Quit.CancelMessageBox();
			return;
		}
		
		if (m_Messagebox_Network.IsShow)
		{
			m_Messagebox_Network.CancelMessageBox();
			return;
		}
		
		if (m_Messagebox_NetworkRetry.IsShow)
		{
			m_Messagebox_NetworkRetry.CancelMessageBox();
			return;
		}
		
		if (m_Messagebox.IsShow)
		{
			m_Messagebox.CancelMessageBox();
			return;
		}
		
		// Scene types up to the update scene go straight to the quit prompt; the game scene gets the first
		// chance to handle Back.
		if ( PAPersistent.Instance.CurrentSceneType <= PAPersistent.eGameSceneType.v2Scene010_Update )
		{
			ShowMessageBox_Quit();
		}
		else if ( PAPersistent.Instance.CurrentSceneType == PAPersistent.eGameSceneType.v2Scene100_Game )
		{
			// A false result from the game scene falls through to the quit prompt; other scene
			// types after the update scene ignore Back here.
			if ( LMHSceneGame.Instance.OnBackButtonPressed() == false )
			{
				ShowMessageBox_Quit();
			}
		}
}

	void OnNetworkConnectionChanged( bool bIsConnected )
	{
	}

	void ShowMessageBox_Quit()
	{
        // The end log is sent only after token login; cancelling the box sends the matching start
        // log under the same check.
        if (PANetwork.Instance.GetModSdkNetwork().IsTokenLoginCompleted())
        {
            NcLogger.instance.sendEndLog();
            Debug.Log("NcLogger.instance.sendEndLog() - ShowMessageBox_Quit");
        }
		
		m_Messagebox_Quit.ShowMessageBox();
		m_Messagebox_Quit.SetMessage( PADataManager.Instance.GetText( PADataManager.PADataType.CommonText, "QuitConfirm" ) );
		m_Messagebox_Quit.SetTwoButtonMode(	PADataManager.Instance.GetText( PADataManager.PADataType.CommonText, "Cancel" ),
											PADataManager.Instance.GetText( PADataManager.PADataType.CommonText, "Quit" ),
											OnMessageBox_Quit_ButtonCancel, OnMessageBox_Quit_ButtonOk );
	}
	
	void HideMessageBox_Quit()
	{
		m_Messagebox_Quit.HideMessageBox();
	}
	
	void OnMessageBox_Quit_ButtonCancel()
	{
		Debug.Log("OnMessageBox_Quit_ButtonCancel()");

        HideMessageBox_Quit();
		
        if(PANetwork.Instance.GetModSdkNetwork().IsTokenLoginCompleted())
        {
            NcLogger.instance.sendStartLog();
            Debug.Log("NcLogger.instance.sendStartLog() - OnMessageBox_Quit_ButtonCancel");
        }
	}

	void OnMessageBox_Quit_ButtonOk()
	{
		Debug.Log("OnMessageBox_Quit_ButtonOk()");

        HideMessageBox_Quit();
        
		PAPersistent.Instance.QuitApplication();
	}
	
	/// <summary>
	/// Shows a caller-supplied message with a single Quit button that quits through
	/// OnMessageBox_Quit_ButtonOk.
	/// </summary>
	public void ShowQuitMessageBox( string strMsg )
	{
		m_Messagebox_Quit.ShowMessageBox();
		m_Messagebox_Quit.SetMessage( strMsg );
		m_Messagebox_Quit.SetOneButtonMode(	PADataManager.Instance.GetText( PADataManager.PADataType.CommonText, "Quit" ),
											OnMessageBox_Quit_ButtonOk );
	}
}
