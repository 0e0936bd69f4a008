/*
 * Keeps one long-lived instance, reachable through the static Instance, that holds startup
 * configuration and drives scene changes. Start loads the bundle and server settings, registers
 * the network receiver and picks the first step from the scene Unity launched with. Scene changes
 * are requested through SetNextSceneType and carried out by Update_SceneLoading, which LateUpdate
 * calls. It closes the current PAScene and loads the next scene, plus the GlobalUI scene for game
 * scenes. It then waits for the new PAScene to register through OnStateLoaded, initialize, fade in
 * and start. LateUpdate also queues Escape presses as back-button events and times out the PM page
 * check started by CheckPMPage.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class PAPersistent : MonoBehaviour
{
	/// <summary>
	/// Set in Awake. If more than one instance wakes, the last assignment wins.
	/// </summary>
	public static PAPersistent Instance = null;

	public bool m_SingleVersionForTest;			// 서비스 버전이 아닌 테스트 전용 버전을 만든다..

	void Awake()
	{
		Instance = this;
		
        Application.targetFrameRate = 60;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        GradeShowFinished = false;
    }

	public string ClientVersion { get; private set; }
	
	// 서버 접속 정보
	public string SERVER_TYPE { get; private set; }
    public Font m_Font;
	/// <summary>
	/// Host and port of one game server, stored per server type in m_dictGameServerAddress.
	/// </summary>
	public struct stServerAddress
	{
		public stServerAddress(string strAddr, int nPort)
		{
			m_strAddr = strAddr;
			m_nPort = nPort;
		}
		
        public string m_strAddr;
        public int m_nPort;
    }
    /// <summary>
    /// Key 0 is the fallback that GetGameServerAddr and GetGameServerPort use for unknown server
    /// types.
    /// </summary>
    private Dictionary<int, stServerAddress> m_dictGameServerAddress = new Dictionary<int, stServerAddress>();

	// 클라이언트 버전 체크 서버 정보
	public bool UseUpdateServer { get; private set; }
    public string UPDATE_SERVER_ADDR { get; private set; }
    public int UPDATE_SERVER_PORT { get; private set; }
    public uint UPDATE_COMPANY_ID { get; private set; }
    public string UPDATE_GAME_ID { get; private set; }
    public bool UPDATE_VERSION_CHECK_ENABLE { get; private set; }
    public int UPDATE_VERSION_CHECK_SEQUENCE { get; private set; }
    public string UPDATE_UpdateLogSrvAddr { get; private set; }

    // Captcha Web Service 타겟
    public string CAPTCHA_URL { get; private set; }

    // Banner Web Service 타겟
    public string BANNER_URL { get; private set; }

    // Notice Web Service 타겟
    public string NOTICE_URL { get; private set; }

    public void SetNextSceneType(eGameSceneType nextSceneType)
    {
        System.GC.Collect();            // 메모리 정리..

        // Update_SceneLoading picks this up in the None state, or in WaitSceneInitializing, where
        // it aborts the scene being initialized. In the other states the request waits until the
        // current load has finished.
        NextSceneType = nextSceneType;
    }

    void LateUpdate()
    {
        // An Escape press only increments the counter and returns. On that frame, scene loading,
        // the network tick, the server-time update, event scheduling and the PM timeout all skip
        // one frame.
        if (Input.GetKeyDown(KeyCode.Escape))       // Backbutton
        {
            m_nBackbuttonPressedCount++;
            return;
        }
        else
        {
            // 백버튼 처리시에 문제를 일으킬수 있으니 먼저 수행하지 않는다.
            Update_SceneLoading();      // 씬 로딩 업데이트
        }

        
        PANetwork.Instance.OnMyTick();          // OnDestroy 에서 할려고 했는데 ClassName instanceCounts should be 0 이라는 메세지가 나옴..

        // 서버타임 계산
        PAGameDataManager.instance.CalcCurrentServerTime();

        // 게임의 모든 이벤트 콜을 처리
        RALTENOREventScheduler.GetInstance().Scheduling();

        #region PMPage
        if (m_OnCheckPmPage != null)
        {
            // The 3-second timeout runs only while a callback is pending. On expiry the caller
            // gets (false, 0, empty), and WaitForPM then drops the late response because the
            // callback is null.
            m_fPMTimeOut -= Time.deltaTime;
            if (m_fPMTimeOut <= 0.0f)
            {
                onCheckPMTimeOut();
                m_OnCheckPmPage = null;
            }
        }
        #endregion
    }

    // Quit
    public void QuitApplication()
    {
        Application.Quit();
    }

    // PAGlobalUI 에 OnBackButtonPressed 이벤트 전달
    void OnBackButtonPressed()
    {
        // Back presses are swallowed while the network indicator is showing.
        if (PAGlobalUI.Instance != null 
            && PAGlobalUI.Instance.IsShowingNetworkIndicator() == true)
        {
            return;
        }

        if(NextSceneType == eGameSceneType.None)                // 이 작업은 다른 씬으로 이동중에는 하지 않는다.. 씬을 이동하면서 게임 외부로 나갈수 있는 문제가 있었음..
        {
            // Handling order: the GlobalUI scene gets the event if it is loaded, otherwise the
            // update scene shows its quit box, and in any other scene the application quits at
            // once.
            if (PAGlobalUI.Instance != null)
            {
                PAGlobalUI.Instance.OnBackButtonPressed();
            }
            else if (CurrentSceneType == eGameSceneType.v2Scene010_Update)
            {
                PASceneUpdate.Instance.ShowMessageBox_Quit();
            }
            else
            {
                QuitApplication();
            }
        }
    }

    /// <summary>
    /// Order matters. LoadGlobalUI and CheckGlobalUILoaded treat every value from v2Scene100_Game
    /// onward as needing the GlobalUI scene, so new game scenes belong after it.
    /// </summary>
    public enum eGameSceneType
    {
        None,
        v2Scene000_Persistent,
        v2Scene010_Update,
        v2Scene050_GlobalUI,
        v2Scene060_Managers,
        v2Scene100_Game,
    }
    public eGameSceneType CurrentSceneType { get; private set; }
    eGameSceneType NextSceneType { get; set; }
    public eGameSceneType PrevSceneType { get; private set; }




    /// <summary>
    /// Steps of one scene change: close the old scene, load, initialize, fade in, then start.
    /// Update_SceneLoading advances at most one step per frame.
    /// </summary>
    public enum eLoadingState
    {
        None,
        WaitSceneClosing,
        SceneClosed,
        WaitSceneLoading,
        WaitSceneInitializing,
        WaitSceneOpening,
        LoadComplete,
    }
    eLoadingState m_LoadingState = eLoadingState.None;



    // 씬 우선순위 : 같은것 이면 상단에 있는것이 하단에 있는것에 우선한다.
    PAScene m_CurrentScene;
    /// <summary>
    /// Escape presses not yet handled. Update_SceneLoading handles one per frame, and only in the
    /// None state with no scene change pending.
    /// </summary>
    int m_nBackbuttonPressedCount = 0;

	// 매터리얼 캐쉬
	public Material m_Material_Additive;			// sprite
	public Material m_Material_AdditiveCutoffAlpha;	// sprite
	public Material m_Material_Multiply;			// sprite
	public Material m_Material_Outline;				// label
	public Material m_Material_Screen;				// sprite
	public Material m_Material_Premultiplied;		// sprite

    public bool GradeShowFinished { get; set; }



    void Start()
    {
        InitializeBundleConfig();
        InitializeServerConfig();
        InitializeNetwork();

        // The launch scene decides the first step. The persistent scene hands over to the update
        // scene, the GlobalUI scene hands over to the game scene, and any other scene is treated
        // as already loaded.
        if (GetSceneTypeBySceneName(Application.loadedLevelName) == eGameSceneType.v2Scene000_Persistent)
        {
            // Persistent Scene 으로 실행되었을 경우 바로 Update Scene을 호출
            GotoState(eGameSceneType.v2Scene010_Update);
        }
        else if (GetSceneTypeBySceneName(Application.loadedLevelName) == eGameSceneType.v2Scene050_GlobalUI)
        {
            // GlobalUI Scene으로 직접 실행되었을 경우 게임 씬으로 실행 되도록..
            GotoState(eGameSceneType.v2Scene100_Game);
        }
        else
        {
            // An unrecognised scene name gives None, which is replaced by v2Scene100_Game.
            CurrentSceneType = GetSceneTypeBySceneName(Application.loadedLevelName);
            if (CurrentSceneType == eGameSceneType.None)
            {
                CurrentSceneType = eGameSceneType.v2Scene100_Game;          // 실행 최초에는 v2Scene100_Game가 디폴트
            }

            // The scene is already loaded, so the state machine skips closing and loading. It
            // waits for the scene's PAScene to register through OnStateLoaded, and for GlobalUI
            // when the type needs it.
            m_LoadingState = eLoadingState.WaitSceneLoading;
            LoadGlobalUI();
        }

        // Both are cleared last, after any GotoState call above.
        NextSceneType = eGameSceneType.None;
        PrevSceneType = eGameSceneType.None;
    }

    public static string GetSceneNameBySceneType(eGameSceneType sceneType)
    {
        switch (sceneType)
        {
            case eGameSceneType.v2Scene000_Persistent: return "v2Scene000_Persistent";
            case eGameSceneType.v2Scene010_Update: return "v2Scene010_Update";
            default:
                // Other members use their enum names, so their scene files need names identical to
                // the enum members.
                return sceneType.ToString();
        }
    }

    public static eGameSceneType GetSceneTypeBySceneName(string strSceneName)
    {
        // Prefix matches let the persistent and update scene names carry suffixes. Every other
        // name must match an enum member, and the ArgumentException that Enum.Parse throws for an
        // unknown name maps to None.
        if (strSceneName.StartsWith("v2Scene000_Persistent") == true)
        {
            return eGameSceneType.v2Scene000_Persistent;
        }
        else if (strSceneName.StartsWith("v2Scene010_Update") == true)
        {
            return eGameSceneType.v2Scene010_Update;
        }
        else
        {
            try
            {
                return (eGameSceneType)System.Enum.Parse(typeof(eGameSceneType), strSceneName);
            }
            catch (System.ArgumentException)
            {
            }
        }

        return eGameSceneType.None;
    }

    #region 서버 설정
    
    void InitializeBundleConfig()
    {
        ByteReader reader = new ByteReader(m_TextAsset_BundleConfig);
        Dictionary<string, string> dictBundleConfig = reader.ReadDictionary();

        m_dictBundleConfig = new Dictionary<string, string>();
        foreach (KeyValuePair<string, string> kp in dictBundleConfig)
        {
            string[] strSplit = kp.Value.Split(new char[] { ',' });
            // Keys are lowercased and only the text before the first comma is kept, so key "Abc"
            // with value "x,y" becomes "abc" -> "x". Two keys that differ only in case make Add
            // throw.
            m_dictBundleConfig.Add(kp.Key.ToLower(), strSplit[0]);
        }

        dictBundleConfig.Clear();
    }

    public TextAsset m_TextAsset_BundleConfig;
    public Dictionary<string, string> m_dictBundleConfig;

    void InitializeServerConfig()
    {
        // 서버설정 로딩
        ClientVersion = PAVersion.version;
        InitializeServerConfig_Kor();

        UseUpdateServer = true;
    }

    #region 한국 서비스 서버 설정
    void InitializeServerConfig_Kor()
    {
        // Game Server
        SERVER_TYPE = "Live";
        // Entry 0 has to exist because lookups fall back to it. Dictionary.Add also means this
        // method can run only once per instance without throwing.
        m_dictGameServerAddress.Add(0, new stServerAddress("203.0.113.10", 3041));

        // Update Server
        UPDATE_SERVER_ADDR = "update.game-service.example";
        UPDATE_SERVER_PORT = 27500;
        UPDATE_COMPANY_ID = 0;
        UPDATE_GAME_ID = "YOUR_GAME_ID";
        UPDATE_VERSION_CHECK_ENABLE = true;
        UPDATE_VERSION_CHECK_SEQUENCE = 4;
        UPDATE_UpdateLogSrvAddr = "http://updatelog.game-service.example/UserSysInfoCollector/updateinfo.asp";

        // Captcha Server
        CAPTCHA_URL = "https://cert.game-service.example/captcha/request";

        // Banner Server
        BANNER_URL = "http://www.game-service.example/api/app/banner/front";

        // Notice Server
        NOTICE_URL = "http://www.game-service.example/api/app/board/mainNoticeList";
    }
    #endregion


    void InitializeNetwork()
    {
        LMNetworkManager.instance.SetNetworkReceiver(new PANetwork());

        PAGCM.Instance.StartGCM();

    }

    // 서버 주소 가져오기
    public string GetGameServerAddr(int nServerType)
    {
        if (m_dictGameServerAddress.ContainsKey(nServerType) == true)
        {
            return m_dictGameServerAddress[nServerType].m_strAddr;
        }

        // Unknown server types fall back to entry 0, so GetGameServerAddr(7) returns the host of
        // entry 0. This throws if entry 0 is missing.
        return m_dictGameServerAddress[0].m_strAddr;
    }

    public int GetGameServerPort(int nServerType)
    {
        if (m_dictGameServerAddress.ContainsKey(nServerType) == true)
        {
            return m_dictGameServerAddress[nServerType].m_nPort;
        }

        // Same fallback to entry 0 as GetGameServerAddr.
        return m_dictGameServerAddress[0].m_nPort;
    }

    // 점으로 구분된 버전 스트링을 Int형 버전으로..  예) 0.0.0.1 => 1,   0.0.1.0 => 100,  0.1.0.0 => 10000, 1.0.0.0 => 1,000,000
    public static int GetVersionCode(string strVersion)
    {
        int nVersionCode = 0;
        string[] strIndividualVersionCode = strVersion.Split(new char[] { '.' });
        int[] nIndividualVersionCode = new int[4];
        // Requires exactly four dot-separated integers. Anything else, such as "1.2.3" or
        // "1.2.x.4", returns 0.
        if (strIndividualVersionCode.Length == 4
            && int.TryParse(strIndividualVersionCode[0], out nIndividualVersionCode[0]) == true
            && int.TryParse(strIndividualVersionCode[1], out nIndividualVersionCode[1]) == true
            && int.TryParse(strIndividualVersionCode[2], out nIndividualVersionCode[2]) == true
            && int.TryParse(strIndividualVersionCode[3], out nIndividualVersionCode[3]) == true)
        {
            nVersionCode = nIndividualVersionCode[0] * 1000000
                + nIndividualVersionCode[1] * 10000
                + nIndividualVersionCode[2] * 100
                + nIndividualVersionCode[3];
        }
        return nVersionCode;
    }

    #endregion
    void Update_SceneLoading()
    {
        switch (m_LoadingState)
        {
            case eLoadingState.None:
                {
                    // A pending change closes the current scene, closes message boxes and forces
                    // an immediate fade-out. With no change pending, one queued back press is
                    // handled per frame.
                    if (NextSceneType != eGameSceneType.None)
                    {
                        if (m_CurrentScene != null)
                        {
                            m_CurrentScene.PACloseScene();                              // 현재 씬 닫기
                            if(PAGlobalUI.Instance != null)
                            {
                                PAGlobalUI.Instance.CloseAllMessageBox();
                                PAGlobalUI.Instance.FadeOut(null, true);                    // 페이드 아웃 즉시 실행하기
                            }
                        }
                        m_LoadingState = eLoadingState.WaitSceneClosing;
                    }
                    else
                    {
                        if (m_nBackbuttonPressedCount > 0)
                        {
                            --m_nBackbuttonPressedCount;
                            OnBackButtonPressed();
                        }
                    }
                }
                break;

            case eLoadingState.WaitSceneClosing:
                {
                    // Waits for any fade to finish and for the scene to report closed before
                    // destroying its resources and its PAScene component. With no current scene it
                    // moves on at once.
                    if (PAGlobalUI.Instance != null)
                    {
                        if (PAGlobalUI.Instance.IsInFadeMode() == true)
                        {
                            break;
                        }
                    }

                    if(m_CurrentScene != null)
                    {
                        if (m_CurrentScene.IsSceneClosed() == true)             // 씬 닫기가 완료되었으면
                        {
                            m_CurrentScene.PADestroyAllResources();             // 리소스 제거
                            DestroyImmediate(m_CurrentScene);                   // 씬 제거
                            m_CurrentScene = null;
                        }
                        else
                            break;
                    }

                    m_LoadingState = eLoadingState.SceneClosed;
                }
                break;

            case eLoadingState.SceneClosed:             // 이전 씬 닫기가 실행된 상태..
                {
                    // GotoState has to read NextSceneType before it is cleared. It also sets the
                    // state to WaitSceneLoading.
                    GotoState(NextSceneType);
                    NextSceneType = eGameSceneType.None;
                }
                break;


            case eLoadingState.WaitSceneLoading:        // 로딩 완료 상태를 기다림..
                {
                    // m_CurrentScene was cleared on close, so this waits until the newly loaded
                    // scene registers through OnStateLoaded. For game scenes it also waits until
                    // PAGlobalUI exists.
                    if (CheckGlobalUILoaded() == true && m_CurrentScene != null)
                    {
                        m_CurrentScene.PAInitializeScene();         // 씬 초기화하기
                        m_LoadingState = eLoadingState.WaitSceneInitializing;
                    }
                }
                break;

            case eLoadingState.WaitSceneInitializing:
                {
                    if (m_CurrentScene != null)
                    {
                        if (m_CurrentScene.IsInitialized() == true)     // 초기화가 완료되었으면..
                        {
                            m_LoadingState = eLoadingState.WaitSceneOpening;

                            if (PAGlobalUI.Instance != null)
                            {
                                PAGlobalUI.Instance.FadeIn(null);
                            }

                            if (PAGlobalUI.Instance != null)
                            {
                                PAGlobalUI.Instance.OnStartNewScene();
                            }
                        }
                        else
                        {
                            // A change requested during initialization skips the closing states.
                            // The scene is force-closed and dropped, and the next scene is loaded
                            // straight away.
                            if (NextSceneType != eGameSceneType.None)           // 초기화 도중에 또 다른 씬으로 이동을 요청한 상태라면
                            {
                                m_CurrentScene.PACloseSceneForce();
                                m_CurrentScene = null;            // 강제로 소멸시키기

                                GotoState(NextSceneType);
                                NextSceneType = eGameSceneType.None;
                            }
                        }
                    }

                } break;

            case eLoadingState.WaitSceneOpening:
                {
                    if (PAGlobalUI.Instance != null)
                    {
                        if (PAGlobalUI.Instance.IsInFadeMode() == true)
                        {
                            break;
                        }
                    }

                    m_LoadingState = eLoadingState.LoadComplete;
                }
                break;
            case eLoadingState.LoadComplete:
                {
                    Debug.Log(m_CurrentScene.ToString() + " LoadComplete..  NextSceneType = " + NextSceneType.ToString());

                    if (m_CurrentScene != null)
                    {
                        // PAStartScene runs once, after which the machine returns to None and can
                        // take the next change or back press.
                        m_CurrentScene.PAStartScene();
                        m_LoadingState = eLoadingState.None;
                    }

                    

                } break;
        }
    }

    public void OnStateLoaded(PAScene state)
    {
        // Receives the PAScene of a loaded scene. WaitSceneLoading waits for this before
        // initializing.
        m_CurrentScene = state;
    }


    void GotoState(eGameSceneType nextSceneType)
    {
        // CurrentSceneType is updated before LoadGlobalUI, which uses it to decide whether the
        // GlobalUI scene is needed.
        PrevSceneType = CurrentSceneType;
        CurrentSceneType = nextSceneType;

        m_LoadingState = eLoadingState.WaitSceneLoading;
        System.GC.Collect();            // 강제로 GC 이벤트 돌리기..

        LoadGlobalUI();
        PALoadLevel(CurrentSceneType);
    }


    public void SetNextSceneTypeToPrevScene()
    {
    }

    void LoadGlobalUI()
    {
        // Scene types before v2Scene100_Game in enum order never load GlobalUI. For later types it
        // is loaded additively, and only if no instance exists yet.
        if(CurrentSceneType >= eGameSceneType.v2Scene100_Game)
        {
            if (PAGlobalUI.Instance == null)
            {
                PALoadLevelAdditive(eGameSceneType.v2Scene050_GlobalUI);
            }
        }
    }

    bool CheckGlobalUILoaded()
    {
        // Mirrors LoadGlobalUI: earlier scene types pass at once, and game scenes wait for
        // PAGlobalUI.Instance.
        if (CurrentSceneType >= eGameSceneType.v2Scene100_Game)
        {
            if (PAGlobalUI.Instance == null)
            {
                // GlobalUI 가 로딩되지 않으면 넘어가지 않도록
                return false;
            }
            else
            {
                return true;
            }
        }

        return true;
    }



    public static void PALoadLevel(eGameSceneType sceneType)
    {
        LMHAssetBundleManager.Instance.RequestLoadLevel(GetSceneNameBySceneType(sceneType));
    }

    public static void PALoadLevelAdditive(eGameSceneType sceneType)
    {
        LMHAssetBundleManager.Instance.RequestLoadLevelAdditive(GetSceneNameBySceneType(sceneType));
    }

    public static void PALoadLevelAdditive_byString(string strSceneFilename)
    {
        LMHAssetBundleManager.Instance.RequestLoadLevelAdditive(strSceneFilename);
    }

    private OnCheckPmPage m_OnCheckPmPage;
    /// <summary>
    /// bChecked is false, with flag 0 and an empty message, on a download error or a timeout. It is
    /// true once the response has been parsed.
    /// </summary>
    public delegate void OnCheckPmPage(bool bChecked, int nFlag, string strMsg);
    private float m_fPMTimeOut = 3.0f;

    /// <summary>
    /// Only one request is tracked. A second call replaces the pending callback and restarts the
    /// 3-second timeout, and the first response to arrive while a callback is set goes to the
    /// newest callback.
    /// </summary>
    public void CheckPMPage(OnCheckPmPage onCheckPmPage)
    {
        m_OnCheckPmPage = onCheckPmPage;
        m_fPMTimeOut = 3.0f;

        WWW www = new WWW("http://pm.game-service.example/m_game_status.htm");
        StartCoroutine(WaitForPM(www));
    }

    IEnumerator WaitForPM(WWW www)
    {
        yield return www;
        // check for errors
        if (m_OnCheckPmPage != null)
        {
            if (www.error == null)
            {
                Debug.Log("WWW ok : " + www.text);
                parsePMPage(www.text);
            }
            else
            {
                Debug.Log("WWW error : " + www.error);
                m_OnCheckPmPage(false, 0, string.Empty);
            }
        }
        m_OnCheckPmPage = null;
        www.Dispose();
    }

    void parsePMPage(string strPMPage)
    {
        // The flag stays 2 when JsonMapper throws a JsonException before the flag is read.
        // TryParse sets it to 0 when the flag value is not an integer. Only JsonException is
        // caught.
        int flag = 2;
        string strMessage = string.Empty;

        try
        {
            JsonData joPMPageParse = JsonMapper.ToObject(strPMPage);
            int.TryParse(joPMPageParse["flag"].ToString(), out flag);
            strMessage = joPMPageParse["message"].ToString();
        }
        catch (JsonException err)
        {
            Debug.LogError(err.ToString());
        }

        m_OnCheckPmPage(true, flag, strMessage);
        m_OnCheckPmPage = null;
    }

    void onCheckPMTimeOut()
    {
        Debug.Log("onCheckPMTimeOut()");
        m_OnCheckPmPage(false, 0, string.Empty);
        m_OnCheckPmPage = null;
    }
}
