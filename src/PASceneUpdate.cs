/*
 * Runs the startup screen: an age-grade fade, then a patch check through UCUpdater, then loading
 * the global UI, a banner and server notices before switching to the game scene. PATick works as a
 * state machine over flags: m_bShowGrade runs the fade, mPause separates polling the updater from
 * the global-UI and notice path, and m_bLoadGloalUI and m_bWaitGlobalUI step through that path.
 * Static fields connect the updater callbacks to the scene: a nonzero patch size raises a download
 * prompt, and the prompt's buttons set the flags that CheckBeforePatch waits on. Finishing,
 * cancelling or failing the update each pause polling and hand over to the next step or to a
 * message box.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UCUpdater;

using OnMessageBoxButtonClickDelegate = LMHMessageBox.OnMessageBoxButtonClickDelegate;


// PASceneUpdate

public class PASceneUpdate : PAScene {
	/// <summary>
	/// Set in Awake and cleared in PADestroyAllResources, so it is null before the scene wakes and
	/// after its resources are destroyed.
	/// </summary>
	public static PASceneUpdate Instance = null;

	public TextAsset m_TextAsset_String;
	public UILabel m_UILabel_Progress;
	public UISprite m_UISprite_Progress;
	public UILabel m_UILabel_ClientVersion;
	public UIPanel m_UIPanel_Title;
	public UIPanel m_UIPanel_Grade;
	public UIPanel m_UIPanel_Update;
	public PABanner m_PABanner;
	public LMHMessageBox m_MessagBox;
	public UILabel m_UILabel_UpdateProcessing;
	/// <summary>
	/// Only a default; Awake replaces it with the progress sprite's width from the scene, which is
	/// the bar's full width.
	/// </summary>
	int m_nProgressBarMaxWidth = 532;

	/// <summary>
	/// While true, PATick stops reading updater progress and state and instead advances the global
	/// UI loading steps.
	/// </summary>
	bool mPause = false;
	Updater mUpdater = null;
	/// <summary>
	/// Asks for the global UI to be loaded on the next paused tick; m_bWaitGlobalUI then holds
	/// until that UI and its managers are ready.
	/// </summary>
	bool m_bLoadGloalUI;
	bool m_bWaitGlobalUI = false;
	List<arca.Notice> m_listNotice;
	string m_strNoticeUrl = string.Empty;

	public string String_UpdateError { get; private set; }
	public string String_NewVersion { get; private set; }
	public string String_WaitUpdate { get; private set; }
	public string String_QuitConfirm { get; private set; }
	public string String_Quit { get; private set; }
	public string String_Retry { get; private set; }
	public string String_Update { get; private set; }
	public string String_Download { get; private set; }
	public string String_Cancel { get; private set; }
	public string String_CheckUpdate { get; private set; }
	public string String_UpdateDownloading { get; private set; }
	public string String_UpdateConfirm { get; private set; }

	bool m_bShowGrade = false;
	float m_fShowGradeTime = 0f;
	string m_strUpdateProcessing;
	/// <summary>
	/// Negative means the animated processing label is off; zero or more is the elapsed time,
	/// doubled, that drives the dot animation.
	/// </summary>
	float m_fUpdateProcessingLabelChangeTime = -1f;

	void Awake ()
	{
		Instance = this;

		m_bShowGrade = false;

		// Everything starts hidden; PAInitializeScene decides whether the grade fade runs or the
		// update panel appears at once.
		m_UIPanel_Update.alpha = 0;
		if(m_UIPanel_Grade != null) {
			m_UIPanel_Grade.alpha = 0;
		}
		if(m_UIPanel_Title != null) {
			m_UIPanel_Title.alpha = 0;
		}

		// Captures the full bar width before shrinking the bar to zero, so progress can be scaled
		// against it.
		m_nProgressBarMaxWidth = m_UISprite_Progress.width;
		m_UILabel_Progress.text = "0 / 100";
		m_UISprite_Progress.width = 0;

		HideUpdateProcessingLabel();
	}

	public override void PAInitializeScene()
	{
		// A scene without a grade panel marks the grade as already shown, so Tick_Grade, which
		// uses the panel without a null check, is never entered.
		if(m_UIPanel_Grade == null) {
			PAPersistent.Instance.GradeShowFinished = true;
		}
		initString();

		// Live servers show only the client version; other server types also show the type and the
		// build date.
		if (PAPersistent.Instance.SERVER_TYPE.StartsWith("Live"))
		{
			m_UILabel_ClientVersion.text = PAPersistent.Instance.ClientVersion;
		}
		else
		{
			m_UILabel_ClientVersion.text = PAPersistent.Instance.SERVER_TYPE + " " + PAPersistent.Instance.ClientVersion + "\n" + PAVersion.builddate;
		}

		// When the grade was already shown, jump straight to the fade's end state at 3.7 seconds
		// and start the update check now.
		if(PAPersistent.Instance.GradeShowFinished) {
			m_bShowGrade = false;
			m_fShowGradeTime = 3.7f;
			m_UIPanel_Update.alpha = 1;
			if(m_UIPanel_Grade != null) {
				m_UIPanel_Grade.alpha = 0;
			}
			if(m_UIPanel_Title != null) {
				m_UIPanel_Title.alpha = 1;
			}

			ShowGradeFinished();
		}
		else {
			m_bShowGrade = true;
			m_fShowGradeTime = 0;
			m_UIPanel_Update.alpha = 0;
			if(m_UIPanel_Grade != null) {
				m_UIPanel_Grade.alpha = 0;
			}
			if(m_UIPanel_Title != null) {
				m_UIPanel_Title.alpha = 0;
			}
		}

		BaseFinishInitialize();
	}

	private void initString()
	{
		// Each key below must exist in the string asset; a missing key makes the Dictionary
		// indexer throw KeyNotFoundException.
		ByteReader br = new ByteReader(m_TextAsset_String);
		Dictionary<string,string> restored = br.ReadDictionary();
		this.String_UpdateError = restored["UpdateError"];
		this.String_NewVersion = restored["NewVersion"];
		this.String_WaitUpdate = restored["WaitUpdate"];
		this.String_QuitConfirm = restored["QuitConfirm"];
		this.String_Quit = restored["Quit"];
		this.String_Retry = restored["Retry"];
		this.String_Update = restored["Update"];
		this.String_Download = restored["Download"];
		this.String_Cancel = restored["Cancel"];
		this.String_CheckUpdate = restored["CheckUpdate"];
		this.String_UpdateDownloading = restored["UpdateDownloading"];
		this.String_UpdateConfirm = restored["UpdateConfirm"];
	}

	public override void PACloseScene()
	{
		BaseFinishCloseScene();
	}

	public override void PADestroyAllResources()
	{
		Instance = null;
	}

	void RetryUpdate()
	{
		// Clearing the pause lets PATick poll the new updater; the old one is released first so
		// only one instance stays alive.
		mPause = false;
		if (mUpdater != null)
		{
			mUpdater.Release();
			mUpdater = null;
		}
		startUpdater();
	}

	/// <summary>
	/// Static so the nested callback classes, which hold no reference to the scene, can read and
	/// write them; startUpdater resets them before each run.
	/// </summary>
	static long s_lPatchSize = 0;
	static long s_lDownloadBytes = 0;
	static bool s_bStartPatch = false;
	static bool s_bCancelPatch = false;
	/// <summary>
	/// Makes sure the download prompt is raised once per updater run, even though PATick sees
	/// s_lPatchSize above zero on every frame.
	/// </summary>
	bool m_bShowConfirmDownload = false;

	class CheckBeforePatchCallback : Updater.IBeforePatch
	{
		public CheckBeforePatchCallback()
		{
		}

		/// <summary>
		/// Records the patch size for PATick, then blocks until the user answers the download
		/// prompt: it returns true once OnConfirmDownload sets s_bStartPatch, and false once
		/// OnCancelDownload sets s_bCancelPatch.
		/// </summary>
		bool Updater.IBeforePatch.CheckBeforePatch(long patchSize, Queue<FileInfo> patchFiles)
		{
			s_lPatchSize = patchSize;
			Debug.Log("patch size: " + patchSize);
			// An empty patch gets no prompt, because PATick only prompts when the size is above
			// zero, so waiting here would never end.
			if (patchSize == 0)
			{
				return true;
			}

			while(s_bStartPatch == false)
			{
				if(s_bCancelPatch == true)
				{
					return false;
				}
			}

			return true;
		}
	}

	class DownloadStateCallback : Updater.IDownloadState
	{
		public DownloadStateCallback()
		{
		}


		void Updater.IDownloadState.StartDownload()
		{
		}

		void Updater.IDownloadState.Downloading(long downloadBytes)
		{
			// Adds each reported chunk to a running total that startUpdater clears on every run.
			s_lDownloadBytes += downloadBytes;
		}

		void Updater.IDownloadState.StartDeCompress()
		{
		}

		void Updater.IDownloadState.EndDownloadProcess()
		{
		}
	}

	void startUpdater()
	{
		s_lPatchSize = 0;
		s_lDownloadBytes = 0;
		s_bStartPatch = false;
		s_bCancelPatch = false;
		m_bShowConfirmDownload = false;

		UCPath.CommonPath = Application.persistentDataPath + "/UCUpdater/";
		UCPath.FileInfoPath = UCPath.CommonPath + "FileInfoMap/";
		// Eight values are joined with semicolons in a fixed order for Updater.CreateUpdaterInfo;
		// the version-check switch is sent as 2 when enabled and 0 otherwise.
		string serverInfo = string.Format("{0};{1};{2};{3};{4};{5};{6};{7}", 
			PAPersistent.Instance.UPDATE_SERVER_ADDR,
			PAPersistent.Instance.UPDATE_SERVER_PORT,
			PAPersistent.Instance.UPDATE_COMPANY_ID,
			PAPersistent.Instance.UPDATE_GAME_ID,
			PAPersistent.Instance.ClientVersion,
			PAPersistent.Instance.UPDATE_VERSION_CHECK_ENABLE ? 2 : 0,
			PAPersistent.Instance.UPDATE_VERSION_CHECK_SEQUENCE,
			PAPersistent.Instance.UPDATE_UpdateLogSrvAddr
		);
		UpdaterInfo updaterInfo = Updater.CreateUpdaterInfo(serverInfo);

		Updater.Config config = new Updater.Config();
		// Connection attempts get a ten-second timeout, and downloads get a retry count of three.
		config.UpdateServerConnectTimeoutMs = 10000;
		config.UpdaterInfo = updaterInfo;
		config.ExternLogFunc = msg => { Debug.Log(msg); };
		config.ExternErrorLogFunc = msg => { Debug.LogError(msg); };
		config.AllowGetCurrentTotalDownloadedBytes = true;
		config.DownloadRetryCount = 3;
		config.DownloadStateCb = new DownloadStateCallback();
		config.CheckBeforePatchCallback = new CheckBeforePatchCallback();

		mUpdater = new Updater();
		// On failure the updater is never started, so the scene pauses and offers Quit or Retry.
		bool config_result = mUpdater.Init(config);
		if (config_result == false)
		{
			Debug.LogError("mUpdater.Init(config) Faield!!!!!!!!!!!!!!!!!!!");
			// Paused with no load flag set, so PATick only waits here for the Quit or Retry
			// answer.
			mPause = true;
			showRetryMessageBox();
		}
		else
		{
			mUpdater.Start();
			ShowUpdateCheckProcessingLabel();
		}
	}

	void OnApplicationQuit()
	{
		// Releases the updater if the app quits in the middle of an update, as exit and retry also
		// do.
		if (mUpdater != null)
		{
			mUpdater.Release();
			mUpdater = null;
		}
	}

	void ShowGradeFinished()
	{
		// Marks the grade as shown, so PAInitializeScene skips the fade if this scene is entered
		// again while the flag is kept.
		PAPersistent.Instance.GradeShowFinished = true;

		UCPath.CommonPath = Application.persistentDataPath + "/UCUpdater/";
		UCPath.FileInfoPath = UCPath.CommonPath + "FileInfoMap/";
		setNoBackupFlags();

		// Without an update server, or in single-version test mode, the updater is skipped and the
		// pause flags send PATick straight to loading the global UI.
		if (PAPersistent.Instance.UseUpdateServer && (PAPersistent.Instance.m_SingleVersionForTest == false) )
		{
			startUpdater();
		}
		else
		{
			mPause = true;

			m_bLoadGloalUI = true;
		}
	}

	void setNoBackupFlags()
	{
	}

	void Tick_Grade()
	{
		m_fShowGradeTime += Time.deltaTime;
		// Timeline in seconds: the grade fades in until 0.2, holds until 2.8 and fades out until
		// 3.0, then a blank gap lasts until 3.5, then the update panel fades in until 3.7.
		if (m_fShowGradeTime >= 3.7f) {
			// 3.7초 후에는 Grade Finish로 간다.
			m_bShowGrade = false;
			m_fShowGradeTime = 3.7f;
			m_UIPanel_Update.alpha = 1;
			m_UIPanel_Grade.alpha = 0;
			if(m_UIPanel_Title != null) {
				m_UIPanel_Title.alpha = 1;
			}

			ShowGradeFinished();
		}
		else if (m_fShowGradeTime < 0.2f) {
			// 0 ~ 0.2초까지는 Grade의 Alpha를 0 -> 1로
			m_UIPanel_Grade.alpha = 5f * m_fShowGradeTime;
			m_UIPanel_Update.alpha = 0;
			if(m_UIPanel_Title != null) {
				m_UIPanel_Title.alpha = 5f * m_fShowGradeTime;
			}
		}
		else if (m_fShowGradeTime < 2.8f) {
			// 0.2 ~ 2.8초 까지는 Grade Alpha는 1
			m_UIPanel_Grade.alpha = 1;
			m_UIPanel_Update.alpha = 0;
			if(m_UIPanel_Title != null) {
				m_UIPanel_Title.alpha = 1;
			}
		}
		else if (m_fShowGradeTime < 3f) {
			// 2.8 ~ 3초까지는 Grade Alpha를 1 -> 0으로
			m_UIPanel_Grade.alpha = 5f * (3f - m_fShowGradeTime);
			m_UIPanel_Update.alpha = 0;
			if(m_UIPanel_Title != null) {
				m_UIPanel_Title.alpha = 1;
			}
		}
		else if (m_fShowGradeTime < 3.5f) {
			// 3.0 ~ 3.5초까지는 Update Alpha는 0
			m_UIPanel_Grade.alpha = 0;
			m_UIPanel_Update.alpha = 0;
			if(m_UIPanel_Title != null) {
				m_UIPanel_Title.alpha = 1;
			}
		}
		else if (m_fShowGradeTime < 3.7f) {
			// 3.5 ~ 3.7초까지는 Update Alpha를 0 -> 1으로
			m_UIPanel_Grade.alpha = 0;
			// At 3.6 seconds this gives 1 - 0.1 * 5 = 0.5, and it reaches 1 at 3.7.
			m_UIPanel_Update.alpha = 1f - (3.7f - m_fShowGradeTime) * 5f;
			if(m_UIPanel_Title != null) {
				m_UIPanel_Title.alpha = 1;
			}
		}
	}

	void ShowUpdateCheckProcessingLabel()
	{
		// Resetting the time to 0 starts the trailing-dot animation and makes PATick run it.
		m_strUpdateProcessing = String_CheckUpdate;
		m_UILabel_UpdateProcessing.text = m_strUpdateProcessing;
		m_fUpdateProcessingLabelChangeTime = 0f;
	}

	void ShowUpdateProcessingLabel()
	{
		m_strUpdateProcessing = String_UpdateDownloading;
		m_UILabel_UpdateProcessing.text = m_strUpdateProcessing;
		m_fUpdateProcessingLabelChangeTime = 0f;
	}

	void HideUpdateProcessingLabel()
	{
		m_UILabel_UpdateProcessing.text = string.Empty;
		// Setting -1 stops PATick from animating the label, which would otherwise write text back
		// into it.
		m_fUpdateProcessingLabelChangeTime = -1f;
	}

	void Tick_UpdateProcessingLabel()
	{
		string displayUpdateProcessing = m_strUpdateProcessing;
		// Time is doubled and wrapped into the range 0 to 5, giving zero to four dots that change
		// twice a second; after 1.6 seconds the value is 3.2, so three dots are shown.
		m_fUpdateProcessingLabelChangeTime += Time.deltaTime * 2f;
		int dotCount = (int)Mathf.Repeat(m_fUpdateProcessingLabelChangeTime, 5f);
		for(int i = 0; i < dotCount; i++)
		{
			displayUpdateProcessing += ".";
		}
		m_UILabel_UpdateProcessing.text = displayUpdateProcessing;
	}

	protected override void PATick()
	{
		// The grade fade takes over every frame until it finishes, and nothing else runs
		// meanwhile.
		if(m_bShowGrade) {
			Tick_Grade();
			return;
		}
		if (m_fUpdateProcessingLabelChangeTime >= 0f)
		{
			Tick_UpdateProcessingLabel();
		}

		if (mPause)
		{
			if (m_bLoadGloalUI)
			{
				// An open message box is closed first, so loading the global UI waits at least one
				// more tick.
				if (m_MessagBox.IsShow == true)
				{
					m_MessagBox.CancelMessageBox();
				}
				else
				{
					// Loads the global UI scene additively only if no instance exists yet, then
					// waits for it to be ready.
					if (PAGlobalUI.Instance == null)
					{
						PAPersistent.PALoadLevelAdditive(PAPersistent.eGameSceneType.v2Scene050_GlobalUI);
					}
					m_bLoadGloalUI = false;
					m_bWaitGlobalUI = true;
				}
			}
			else if (m_bWaitGlobalUI == true && PAGlobalUI.Instance != null && PASoundManager.Instance != null && PALocalSettings.instance.IsInitialized == true)
			{
				// Reached once the global UI, sound manager and local settings are ready; the
				// banner runs only outside single-version test mode and when one is assigned,
				// otherwise the flow goes directly to OnBannerFinished.
				if (PAPersistent.Instance.m_SingleVersionForTest == false)
				{
					if (m_PABanner != null)
					{
						m_PABanner.ShowBanner(OnBannerStarted, OnBannerFinished);
					}
					else
					{
						OnBannerFinished();
					}
				}
				else
				{
					OnBannerFinished();
				}

				// Cleared so the banner or notice flow starts only once.
				m_bWaitGlobalUI = false;
			}
			return;
		}

		// Progress is treated as a fraction: 0.42 shows "42 / 100" and draws the bar at 42% of the
		// captured maximum width.
		m_UILabel_Progress.text = ((int)(mUpdater.Progress * 100)).ToString() + " / 100";
		m_UISprite_Progress.width = (int)(mUpdater.Progress * m_nProgressBarMaxWidth);

		// A nonzero patch size means CheckBeforePatch is waiting for an answer, so the download
		// prompt is shown.
		if (m_bShowConfirmDownload == false && s_lPatchSize > 0)
		{
			m_bShowConfirmDownload = true;

			HideUpdateProcessingLabel();

			ShowMessageBox_ConfirmDownload();
		}

		if (mUpdater != null)
		{
			ProcessState(mUpdater.StateCode);
		}
	}

	void OnBannerStarted()
	{
		// Starts the config login and SDK initialization while the banner is on screen, so
		// OnBannerFinished may find the SDK already ready.
		PANetwork.Instance.DoLoginForOnlyGameConfig(OnLoginForOnlyGameConfig);
	}

	void OnLoginForOnlyGameConfig()
	{
		PANetwork.Instance.GetInitMobSdkNetwork().ProcessInit(OnProcessInitMobSdk);
	}

	void OnProcessInitMobSdk()
	{
	}

	void OnBannerFinished()
	{
		// If the SDK finished during the banner, notices start at once; otherwise login and SDK
		// initialization run first, then the notices.
		if (PANetwork.Instance.GetInitMobSdkNetwork().IsInitialized() == true)
		{
			StartNotice();
		}
		else
		{
			PANetwork.Instance.DoLoginForOnlyGameConfig(OnLoginForInitMOBAndStartNotice);
		}
	}

	void OnLoginForInitMOBAndStartNotice()
	{
		PANetwork.Instance.GetInitMobSdkNetwork().ProcessInit(OnProcessInitMobSdkForStartNotice);
	}

	void OnProcessInitMobSdkForStartNotice()
	{
		StartNotice();
	}

	void StartNotice()
	{
		PANetwork.Instance.DoRequestNotice(OnNoticeComplete);
	}

	void OnNoticeComplete(List<arca.Notice> listNotice)
	{
		// A null list skips straight to the game scene; an empty list reaches the same end through
		// OnNoticeShowNext.
		m_listNotice = listNotice;
		if (m_listNotice != null)
		{
			Debug.Log("OnNoticeComplete..  m_listNotice.Count = " + m_listNotice.Count);
			foreach(arca.Notice notice in m_listNotice)
			{
				Debug.Log("m_listNotice[" + notice.notice_id + "].text = " + notice.text);
				Debug.Log("m_listNotice[" + notice.notice_id + "].url = " + notice.url);
				Debug.Log("m_listNotice[" + notice.notice_id + "].notice_end_time = " + notice.notice_end_time);
			}
		}

		if (m_listNotice == null)
		{
			OnNoticeFinished();
		}
		else
		{
			OnNoticeShowNext();
		}
	}

	void OnNoticeShowNext()
	{
		// Shows one notice per call and removes it; its buttons call back here, so the list is
		// used up one box at a time until it is empty and the game scene is chosen.
		if (m_listNotice.Count == 0)
		{
			OnNoticeFinished();
			return;
		}

		PAGlobalUI.Instance.m_Messagebox.ShowMessageBox();
		PAGlobalUI.Instance.m_Messagebox.SetMessage(m_listNotice[0].text);

		if (m_listNotice[0].url.Length > 0)
		{
			// Stored in a field because the button callback takes no arguments; OnNoticeLinkUrl
			// opens it and then shows the next notice.
			m_strNoticeUrl = m_listNotice[0].url;
			PAGlobalUI.Instance.m_Messagebox.SetTwoButtonMode(PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "Ok"), PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "NoticeLinkUrl"), OnNoticeShowNext, OnNoticeLinkUrl);
		}
		else
		{
			PAGlobalUI.Instance.m_Messagebox.SetOneButtonMode(PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "Ok"), OnNoticeShowNext);
		}

		// Removed after the box is set up, so the next callback finds the following notice at
		// index 0.
		m_listNotice.RemoveAt(0);
	}

	void OnNoticeLinkUrl()
	{
		Application.OpenURL(m_strNoticeUrl);

		OnNoticeShowNext();
	}

	void OnNoticeFinished()
	{
		PAPersistent.Instance.SetNextSceneType(PAPersistent.eGameSceneType.v2Scene100_Game );
	}
	
	void OnButtonClick(GameObject sender)
	{
		if( sender.name == "Button_Login" ) 
		{
			PAPersistent.Instance.SetNextSceneType( PAPersistent.eGameSceneType.v2Scene100_Game );
			return;
		}

		if (sender.name == "Button_Tour")
		{
			// Tour goes to the game directly when a game config is already held; otherwise it
			// first logs in to get the config.
			if(PANetwork.Instance.HaveConfig())
			{
				PAPersistent.Instance.SetNextSceneType( PAPersistent.eGameSceneType.v2Scene100_Game );
				return;
			}

			PANetwork.Instance.DoLoginForOnlyGameConfig(OnLoginForGameConfigFinished);

			return;
		}
	}

	void OnLoginForGameConfigFinished()
	{
		PAPersistent.Instance.SetNextSceneType(PAPersistent.eGameSceneType.v2Scene100_Game);
	}

	void OnLoginCheckFinished(int nResultCode)
	{
		// Both outcomes go to the game scene; a failure first deletes the current account,
		// refreshes the login settings and shows the error with its code.
		if (nResultCode == 0)
		{
			//게임 화면으로 이동
			PAPersistent.Instance.SetNextSceneType( PAPersistent.eGameSceneType.v2Scene100_Game );
		}
		else
		{
			// Login했다관 실패한 경우
			PAGameDataManager.instance.DeleteCurrentAccount();
			PALocalSettings.instance.OnLoginDatasChanged();
			PAGlobalUI.Instance.NetworkError(PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "LoginFail") + "(" + nResultCode + ")");
			//게임 화면으로 이동
			PAPersistent.Instance.SetNextSceneType( PAPersistent.eGameSceneType.v2Scene100_Game );
			return;
		}
	}

	void ProcessState(UC_STATE_CODE _code)
	{
		// Idle and connecting states need no action, and the scene keeps polling each tick.
		if (_code == UC_STATE_CODE.UCUC_IDLE)
		{
		}
		else if (_code == UC_STATE_CODE.UCUC_UPDATE_SERVER_CONNECTING)
		{
		}
		else if (_code == UC_STATE_CODE.UCUC_UPDATE_SERVER_CONNECTED)
		{
		}
		else if (_code == UC_STATE_CODE.UCUC_UPDATE_FINISHED)
		{
			// A cancelled download ends with the app quitting; otherwise polling stops and the
			// global UI path begins.
			if (s_bCancelPatch == true)
			{
				OnExitClick();
			}
			else
			{
				mPause = true;
				m_bLoadGloalUI = true;
				HideUpdateProcessingLabel();

				setNoBackupFlags();
			}
		}
		else if (_code == UC_STATE_CODE.UCUC_ERROR)
		{
			mPause = true;

			Debug.Log("State : error Error Code : " + mUpdater.ErrCode);
			if (mUpdater.NetworkExceptionCode != 0)
			{
				Debug.Log("State : error Exception Code : " + mUpdater.NetworkExceptionCode);
			}
			// The callback shows either the returned message or the generic update error, and both
			// boxes offer Quit and Retry.
			PAPersistent.Instance.CheckPMPage(OnCheckPmPageComplete);

			setNoBackupFlags();
		}
		else if (_code == UC_STATE_CODE.UCUC_UPDATE_CLIENT_VERSION_CHECK)
		{
			mPause = true;

			Debug.LogError("State : clent version check : local version : " + mUpdater.ClientLocalVersion + " : release version : " + mUpdater.ClientReleaseVersion);

			int nLocalVersionCode = PAPersistent.GetVersionCode(mUpdater.ClientLocalVersion);
			int nReleaseVersionCode = PAPersistent.GetVersionCode(mUpdater.ClientReleaseVersion);

			// Play continues only when the release code is strictly below the local code; equal
			// codes, like a newer release, show the update prompt whose buttons quit or open the
			// store.
			if (nReleaseVersionCode < nLocalVersionCode)
			{
				Debug.Log("client version is higher than release version...");
				Debug.Log("but you can play game.");

				mPause = true;
				m_bLoadGloalUI = true;

				HideUpdateProcessingLabel();

				setNoBackupFlags();
			}
			else
			{
				m_MessagBox.ShowMessageBox();
				m_MessagBox.SetMessage(String_NewVersion);
				m_MessagBox.SetTwoButtonMode(String_Quit, String_Update, OnExitClick, OnAppstoreClick);
			}

			HideUpdateProcessingLabel();

			setNoBackupFlags();
		}
		else
		{
			Debug.Log("State Code was not founds.");
		}
	}

	void OnExitClick()
	{
		if (mUpdater != null)
		{
			mUpdater.Release();
			mUpdater = null;
		}

		PAPersistent.Instance.QuitApplication();
	}

	void OnRetryClick()
	{
		RetryUpdate();
	}

	void OnAppstoreClick()
	{
		// Reads the download URL before quitting, so the updater must still exist at this point.
		Application.OpenURL(mUpdater.ClientDownloadURL);
		PAPersistent.Instance.QuitApplication();
	}

	public void ShowMessageBox_Quit()
	{
		// Works as a toggle: a second request closes the open box, and the Cancel button has no
		// callback.
		if (m_MessagBox.IsShow == true)
		{		 
			m_MessagBox.CancelMessageBox();
		}
		else
		{
			m_MessagBox.ShowMessageBox();
			m_MessagBox.SetMessage(String_QuitConfirm);
			m_MessagBox.SetTwoButtonMode(String_Cancel, String_Quit, null, OnExitClick);
		}
	}

	public void ShowQuitMessageBox(string strMsg)
	{
		m_MessagBox.ShowMessageBox();
		m_MessagBox.SetMessage(strMsg);
		m_MessagBox.SetOneButtonMode(String_Quit, OnExitClick);
	}

	void ShowMessageBox_ConfirmDownload()
	{
		m_MessagBox.ShowMessageBox();

		// Converts bytes to megabytes with a floor of 0.01, so a tiny patch never shows as zero:
		// 5,242,880 bytes gives 5.0, and 2,000 bytes gives about 0.0019, shown as 0.01.
		double downloadSizeAsMB = s_lPatchSize / (1024d * 1024d);
		if (downloadSizeAsMB < 0.01)
		{
			downloadSizeAsMB = 0.01;
		}

		m_MessagBox.SetMessage(string.Format(String_UpdateConfirm, downloadSizeAsMB));
		m_MessagBox.SetTwoButtonMode(String_Quit, String_Download, OnCancelDownload, OnConfirmDownload);
	}

	void OnConfirmDownload()
	{
		ShowUpdateProcessingLabel();

		// Releases CheckBeforePatch, which then returns true and lets the patch go ahead.
		s_bStartPatch = true;
		s_bCancelPatch = false;
	}

	void OnCancelDownload()
	{
		s_bStartPatch = false;
		// Makes CheckBeforePatch return false; when the updater then reports finished,
		// ProcessState sees this flag and quits.
		s_bCancelPatch = true;
	}

	void OnCheckPmPageComplete(bool bChecked, int nFlag, string strMsg)
	{
		if (bChecked)
		{
			showPMPage(strMsg);
		}
		else
		{
			showRetryMessageBox();
		}
	}

	void showRetryMessageBox()
	{
		m_MessagBox.ShowMessageBox();
		m_MessagBox.SetMessage(String_UpdateError);
		m_MessagBox.SetTwoButtonMode(String_Quit, String_Retry, OnExitClick, OnRetryClick);

		HideUpdateProcessingLabel();
	}

	void showPMPage(string strPMMsg)
	{
		m_MessagBox.ShowMessageBox();
		m_MessagBox.SetMessage(strPMMsg);
		m_MessagBox.SetTwoButtonMode(String_Quit, String_Retry, OnExitClick, OnRetryClick);

		HideUpdateProcessingLabel();
	}
}
