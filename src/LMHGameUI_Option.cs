/*
 * Runs an options screen that switches between an options panel and a scrolling credits roll.
 * Start lays out the app-link buttons and builds the credit content once from the credit text
 * bytes. StartLMHGameUI fills the version text, volume sliders and notification toggle from the
 * local settings, and StopLMHGameUI releases the loaded credit textures and hides both panels.
 * Choosing credits requests each credit texture that is not yet loaded as an asset bundle, and the
 * roll starts only when every remaining entry holds a loaded bundle while credit mode is still
 * selected. Button, toggle and slider events write changes back to the shared settings and refresh
 * the labels.
 */
using UnityEngine;
using System.Collections.Generic;

public class LMHGameUI_Option : LMHGameUI
{
    #region variable > const

    public enum eOptionMode
    {
        None,
        Options,
        Credit
    }

    #endregion

    #region variable
	
	#region Prefab
	public GameObject				m_GO_Option;
	public GameObject				m_GO_Credit;
	#endregion
	
	#region Option
	
	// 버튼
	public LMUIButtonScale			m_LMUIButtonScale_BackButton;
	public LMUIButtonScale			m_LMUIButtonScale_BackCreditButton;
	
	// 드래그
	public UISlider					m_UISlider_BgmVol;
	public UILabel					m_UILabel_BgmVol;
	public UISlider					m_UISlider_FxVol;
	public UILabel					m_UILabel_FxVol;
	
	// 푸시음성 On / Off
	public GameObject				m_GO_ButtonNotiSystem_On;
	public GameObject				m_GO_ButtonNotiSystem_Off;
	public PAUILabel				m_UILabel_NotifyDesc;
	
	// 클라이언트 버전 텍스트
	public UILabel					m_UILabel_ClientVersion;
	
	// 앱 링크 시작.
	public UISprite					m_UISprite_AppLinkScrollArea;
	public BoxCollider				m_BoxCollider_AppLinkScrollArea;
	public GameObject[]				m_GO_AppLinkButtons;
	// 앱 링크 끝.
	
	#endregion
	
	#region Credit
	
	public TweenPosition			m_TweenPositionCreditScroll;
	public GameObject				m_GO_CreditParent;
	public GameObject				m_GO_LabelCredit_t;
	public GameObject				m_GO_LabelCredit_c;
	public GameObject				m_GO_LabelCredit_n;
	public GameObject				m_GO_LabelCredit_l;
	public GameObject				m_GO_TextureCredit;
	
	#endregion privacy
	public GameObject				m_GO_Privacy;
	public string					m_StringPrivacyUrl;

    /// <summary>
    /// One entry per usable picture line of the credit text, kept in file order. m_nIdx is the list
    /// count at creation and is passed as the user key of the bundle request, so callbacks find
    /// their entry with Find rather than by position, which still works after failed entries are
    /// removed.
    /// </summary>
    private List<cCreditTexture>	m_listCreditTexture = new List<cCreditTexture>();

    /// <summary>
    /// Makes initializeCredit run its parsing once, whether it is first reached from Start or from
    /// the first switch to credit mode.
    /// </summary>
    private bool					m_bInitializedCredit = false;
    /// <summary>
    /// None is set when the UI stops, and the volume callbacks ignore slider changes while in that
    /// mode.
    /// </summary>
    private eOptionMode				m_OptionMode;
    /// <summary>
    /// Time of the last saved effect-volume change, used to space out the preview sound.
    /// </summary>
    private float					m_fPrevFxVolChangedTime = 0f;

    #endregion

    #region mono

    void Start()
    {
        m_GO_Privacy.SetActive(true);
        // 앱 링크 시작.

        int nOpenLinkAppButtonCount = 0;
        // Visible buttons are packed left to right, 160 units apart from x = -240, and hidden ones
        // take no slot. For example, with buttons 0 and 2 visible and 1 empty, they sit at -240
        // and -80.
        for (int i = 0; i < m_GO_AppLinkButtons.Length; ++i)
        {
            LMUIButtonScale _LMUIButtonScale = m_GO_AppLinkButtons[i].GetComponent<LMUIButtonScale>();
            if (_LMUIButtonScale == null)
            {
                m_GO_AppLinkButtons[i].SetActive(false);
                continue;
            }

            bool bLinkAppShow = false;
            // A button is shown only when its first additional data entry is non-empty, because
            // that entry is the package name used when the icon is clicked.
            if (_LMUIButtonScale.m_AdditionalDatas.Length >= 1 &&
                string.IsNullOrEmpty(_LMUIButtonScale.m_AdditionalDatas[0]) == false)
            {
                bLinkAppShow = true;
            }
            
            if (bLinkAppShow)
            {
                m_GO_AppLinkButtons[i].SetActive(true);
                m_GO_AppLinkButtons[i].transform.localPosition = new Vector3(-240 + 160 * nOpenLinkAppButtonCount, 0f, 0f);
                ++nOpenLinkAppButtonCount;
            }
            else
            {
                m_GO_AppLinkButtons[i].SetActive(false);
            }
        }
        // The scroll area is 160 units per visible button but never below 640, so up to four
        // buttons keep the default width and six buttons give 960. The collider gets the same
        // width, so dragging covers every button.
        int nLinkAppScrollAreaWidth = nOpenLinkAppButtonCount * 160;
        if (nLinkAppScrollAreaWidth < 640)
        {
            nLinkAppScrollAreaWidth = 640;
        }
        m_UISprite_AppLinkScrollArea.width = nLinkAppScrollAreaWidth;
        m_BoxCollider_AppLinkScrollArea.size = new Vector3(nLinkAppScrollAreaWidth, 200f, 0f);
        // 앱 링크 끝.

        initializeCredit();
    }
    #endregion

    #region public, protected function

    public override void StartLMHGameUI()
    {
        // Live server types show only the client version, while other server types add the build
        // date on a second line.
        if (PAPersistent.Instance.SERVER_TYPE.StartsWith("Live") )
        {
            m_UILabel_ClientVersion.text = "Version " + PAPersistent.Instance.ClientVersion;
        }
        else
        {
            m_UILabel_ClientVersion.text = "Version " + PAPersistent.Instance.ClientVersion + "\n" + PAVersion.builddate;
        }
        

        // The mode is set to Options before the slider values are assigned, so any volume callback
        // they raise is not skipped by the None check. The 0.01 threshold then finds no difference
        // to save.
        SetOptionMode(eOptionMode.Options);

        SetVolumes();
        SetNotifySystems();

        LMHSceneGame.Instance.OnCompleteBattleChangeGameMode();
    }

    public override void StopLMHGameUI()
    {
        // Only textures are released here; the entries stay in the list with a null bundle, so the
        // next switch to credit mode requests them again.
        removeAllCreditTextures();

        SetOptionMode(eOptionMode.None);
    }

    #endregion

    #region private function

    /// <summary>
    /// The Credit case does not toggle the panels itself. startCredit_go does that once all
    /// textures are loaded, so the options panel stays visible until then. initializeCredit returns
    /// at once if Start has already run it.
    /// </summary>
    private void SetOptionMode(eOptionMode optionMode)
    {
        m_OptionMode = optionMode;

        switch (m_OptionMode)
        {
            case eOptionMode.None:
                m_GO_Option.SetActive(false);
                m_GO_Credit.SetActive(false);
                break;
            case eOptionMode.Options:
                m_GO_Option.SetActive(true);
                m_GO_Credit.SetActive(false);
                break;
            case eOptionMode.Credit:
                initializeCredit();
                startCredit();
                break;
        }
    }

    private void SetVolumes()
    {
        m_UISlider_BgmVol.value = PALocalSettings.instance.BGM_Vol;
        m_UISlider_FxVol.value = PALocalSettings.instance.Fx_Vol;
        SetVolumeLabel();
    }
    /// <summary>
    /// A value of zero or less shows OFF, and anything else shows a whole percentage. For example,
    /// 0.456 becomes "46%".
    /// </summary>
    private void SetVolumeLabel()
    {
        if (m_UISlider_BgmVol.value <= 0f)
            m_UILabel_BgmVol.text = "OFF";
        else
            m_UILabel_BgmVol.text = string.Format("{0:0%}", m_UISlider_BgmVol.value);

        if (m_UISlider_FxVol.value <= 0f)
            m_UILabel_FxVol.text = "OFF";
        else
            m_UILabel_FxVol.text = string.Format("{0:0%}", m_UISlider_FxVol.value);
    }

    // 푸시음성 설정.
    private void SetNotifySystems()
    {
        // The matching button object is shown, and the description label has its text tag cleared
        // before being refilled from the common text table using the On or Off key.
        if (PALocalSettings.instance.NotySystem_On)
        {
            m_GO_ButtonNotiSystem_On.SetActive(true);
            m_GO_ButtonNotiSystem_Off.SetActive(false);
            m_UILabel_NotifyDesc.ClearTextTag();
            m_UILabel_NotifyDesc.text = PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "Tag_Option_NotifySystem_Desc_On");
        }
        else
        {
            m_GO_ButtonNotiSystem_On.SetActive(false);
            m_GO_ButtonNotiSystem_Off.SetActive(true);
            m_UILabel_NotifyDesc.ClearTextTag();
            m_UILabel_NotifyDesc.text = PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "Tag_Option_NotifySystem_Desc_Off");
        }
    }

    /// <summary>
    /// The back key runs the OnClick of whichever back button belongs to the current panel, so it
    /// behaves exactly like tapping that button. Always returns true.
    /// </summary>
    public override bool OnBackButtonPressed()
    {
        if (m_OptionMode == eOptionMode.Credit)
        {
            m_LMUIButtonScale_BackCreditButton.OnClick();
        }
        else
        {
            m_LMUIButtonScale_BackButton.OnClick();
        }

        return true;
    }
    #endregion

    #region event

    /// <summary>
    /// Buttons are matched by GameObject name, so a renamed button in the scene no longer reaches
    /// its case, and names not listed here do nothing.
    /// </summary>
    private void OnButtonClick(GameObject sender)
    {
        switch (sender.name)
        {
            case "Button_Back":
                LMHSceneGame.Instance.ChangeGameMode(LMHSceneGame.eGameMode.Battle_Normal);
                break;
            case "Button_Tutorial":
                LMHSceneGame.Instance.ChangeGameMode(LMHSceneGame.eGameMode.Tutorial);
                break;
            case "Button_Credit":
                SetOptionMode(eOptionMode.Credit);
                break;
            case "Button_BackCredit":
                SetOptionMode(eOptionMode.Options);
                break;
            case "Button_Privacy":
            {
                Application.OpenURL( m_StringPrivacyUrl );
                break;
            }
        }
    }

    /// <summary>
    /// SetNotifySystems runs after every toggle click, even for names not listed, so the buttons
    /// and text always reflect the stored setting.
    /// </summary>
    private void OnToggleButtonClick(GameObject sender)
    {
        switch (sender.name)
        {
            case "Button_NotySystem" :
                PALocalSettings.instance.ToggleNotySystem();
                break;
        }

        SetNotifySystems();
    }
    
    public void OnBgmVolChanged()
    {
        if (m_OptionMode == eOptionMode.None)
            return;
		
        // The value is saved only when the slider differs from the stored volume by more than
        // 0.01, so values echoed back from SetVolumes and tiny drags are not written.
        if (Mathf.Abs(PALocalSettings.instance.BGM_Vol - m_UISlider_BgmVol.value) > 0.01f)
        {
            PALocalSettings.instance.SetBgmVol(m_UISlider_BgmVol.value);
            SetVolumeLabel();
        }
    }

    public void OnFxVolChanged()
    {
        if (m_OptionMode == eOptionMode.None)
            return;

        if (Mathf.Abs(PALocalSettings.instance.Fx_Vol - m_UISlider_FxVol.value) > 0.01f)
        {
            PALocalSettings.instance.SetFxVol(m_UISlider_FxVol.value);

            // The preview sound plays when more than 0.1 seconds have passed since the last saved
            // change, or when the slider is at maximum. The timestamp updates on every saved
            // change, so a continuous drag stays silent until it pauses for over 0.1 seconds.
            if (Time.time - m_fPrevFxVolChangedTime > 0.1f || m_UISlider_FxVol.value >= 1f)
                PASoundManager.Instance.PlayUiSound(PASoundManager.eUiSound.ClickBack);
            m_fPrevFxVolChangedTime = Time.time;
            SetVolumeLabel();
        }
    }
    
    // 앱 링크 클릭 됐을 때 시작.
    private void OnAppIconClick(GameObject sender)
	{
		LMUIButtonScale _LMUIButtonScale = sender.GetComponent<LMUIButtonScale>();
		// The button's first data entry must be non-empty. On Android the package name is set as a
		// static string on the current activity before LinkOtherApp is called there, and on other
		// platforms the click does nothing.
		if(_LMUIButtonScale != null && _LMUIButtonScale.m_AdditionalDatas.Length > 0 && _LMUIButtonScale.m_AdditionalDatas[0].Length > 0)
		{
			if(Application.platform == RuntimePlatform.Android)
			{
				Debug.Log("linkAppPackageName = "+_LMUIButtonScale.m_AdditionalDatas[0]);
				AndroidJavaClass javaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				if(javaClass != null)
				{
					AndroidJavaObject activityObject = javaClass.GetStatic<AndroidJavaObject>("currentActivity");
					if(activityObject != null)
					{
						activityObject.SetStatic<string>("linkAppPackageName", _LMUIButtonScale.m_AdditionalDatas[0]);
						activityObject.Call("LinkOtherApp");
					}
				}
			}
		}
	}


    #region Credit

    /// <summary>
    /// The credit text is parsed line by line into cloned labels and texture slots under the credit
    /// parent, with a Y cursor that starts at 100 and moves down. If PAPersistent has no instance,
    /// it returns without setting the flag, so a later call tries again.
    /// </summary>
    private void initializeCredit()
    {
        if (m_bInitializedCredit)
            return;

        if (PAPersistent.Instance == null)
        {
            return;
        }

        float fCurLocalPosY = 100f;

        ByteReader creditTextReader = new ByteReader(PADataManager.Instance.CreditTextBytes);

        while (creditTextReader.canRead)
        {
            string line = creditTextReader.ReadLine();
            if (line == null) break;                            // don't remove this.

            if (line.StartsWith("//"))     // comment
                continue;

            // A usable line is "[x]" followed by at least two characters. For example, "[s]5" has
            // length 4 and is ignored, while "[s]50" is used.
            if (line.Length > 4 && line[0] == '[' && line[2] == ']')
            {
                char label = line[1];
                string context = line.Substring(3);

                if (label == 't' || label == 'c' || label == 'n' || label == 'l')      // 라벨
                {
                    // Title and category lines move down 100 before placement, and a category
                    // moves down another 20 after it. Name and plain lines move 20 before and 20
                    // after, and names are indented to x = 100. Starting at 100, a title lands at
                    // 0 and a following name at -20, leaving the cursor at -40.
                    GameObject originLabel = m_GO_LabelCredit_n;
                    float posX = 0f;
                    switch (label)
                    {
                        case 't':
                            originLabel = m_GO_LabelCredit_t;
                            fCurLocalPosY -= 100f;
                            break;
                        case 'c':
                            originLabel = m_GO_LabelCredit_c;
                            fCurLocalPosY -= 100f;
                            break;
                        case 'n':
                            originLabel = m_GO_LabelCredit_n;
                            posX = 100f;
                            fCurLocalPosY -= 20f;
                            break;
                        case 'l':
                            originLabel = m_GO_LabelCredit_l;
                            fCurLocalPosY -= 20f;
                            break;
                    }
                    // The templates are still active at this point and are hidden only after
                    // parsing, so the clones are active.
                    GameObject labelObj = Instantiate(originLabel) as GameObject;

                    labelObj.transform.parent = m_GO_CreditParent.transform;
                    labelObj.transform.localScale = Vector3.one;
                    labelObj.transform.localPosition = new Vector3(posX, fCurLocalPosY, 0f);
                    
                    PAUILabel labelTemp = labelObj.GetComponent<PAUILabel>();
                    labelTemp.text = context;

                    switch (label)
                    {
                        case 't': break;
                        case 'c':
                            fCurLocalPosY -= 20f;
                            break;
                        case 'n':
                            fCurLocalPosY -= 20f;
                            break;
                        case 'l':
                            fCurLocalPosY -= 20f;
                            break;
                    }
                }
                else if (label == 's')    // space
                {
                    int nSpace = 0;
                    // Text that is not a number adds no space, and a negative number moves the
                    // cursor up.
                    int.TryParse(context, out nSpace);
                    fCurLocalPosY -= nSpace;
                }
                else if (label == 'p')    // picture
                {
                    // The format is "[p]bundle,width,height", and lines with any other number of
                    // commas are skipped. The texture is centred at x = 320 with its top edge at
                    // the cursor, and its full height is then used up.
                    string[] strPicData = context.Split(',');
                    if (strPicData.Length == 3)
                    {
                        int texW = 0;
                        int texH = 0;
                        int.TryParse(strPicData[1], out texW);
                        int.TryParse(strPicData[2], out texH);

                        // Integer division drops the odd half unit, so a height of 101 gives 50.
                        float halfTexH = texH / 2;

                        GameObject TextureCreditObj = Instantiate(m_GO_TextureCredit) as GameObject;
                        TextureCreditObj.transform.parent = m_GO_CreditParent.transform;
                        TextureCreditObj.transform.localScale = Vector3.one;
                        TextureCreditObj.transform.localPosition = new Vector3(320f, fCurLocalPosY - halfTexH, 0f);
                        
                        UITexture textureCredit = TextureCreditObj.GetComponent<UITexture>();
                        textureCredit.width = texW;
                        textureCredit.height = texH;

                        fCurLocalPosY -= texH;

                        // Nothing is loaded here. The entry records the bundle name and the target
                        // widget, and the loading happens in startCredit.
                        cCreditTexture creditTex = new cCreditTexture();
                        creditTex.m_nIdx = m_listCreditTexture.Count;
                        creditTex.m_strFileName = strPicData[0];
                        creditTex.m_UITexture = textureCredit;
                        creditTex.m_LoadedAssetBundle = null;
                        m_listCreditTexture.Add(creditTex);
                    }
                }
            }
        }

        // Content that ends above -1000 does not scroll. Otherwise the scroll target is -(cursor +
        // 930); for example, a cursor of -1500 gives a target y of 570.
        if (fCurLocalPosY > -1000f)
        {
            m_TweenPositionCreditScroll.to = new Vector3(0f, 0f, 0f);
        }
        else
        {
            m_TweenPositionCreditScroll.to = new Vector3(0f, (fCurLocalPosY + 930f) * (-1f), 0f);
        }

        // The templates are hidden after cloning so they do not appear in the roll. This also
        // happens when the credit text yields no lines.
        m_GO_LabelCredit_t.SetActive(false);
        m_GO_LabelCredit_c.SetActive(false);
        m_GO_LabelCredit_n.SetActive(false);
        m_GO_LabelCredit_l.SetActive(false);
        m_GO_TextureCredit.SetActive(false);

        m_bInitializedCredit = true;
    }

    /// <summary>
    /// A request is made for each entry still missing its bundle, with m_nIdx as the user key. The
    /// roll starts here directly only if everything is already loaded, which includes an empty
    /// list.
    /// </summary>
    private void startCredit()
    {
        if (m_bInitializedCredit == false)
            return;

        if (PAPersistent.Instance == null)
        {
			return;
        }

        if (checkAllCreditTexturesLoaded() == false)
        {
            foreach (cCreditTexture _cCreditTexture in m_listCreditTexture)
            {
                if (_cCreditTexture.m_LoadedAssetBundle == null)
                {
                    LMHAssetBundleManager.Instance.RequestLoadAssetBundle(_cCreditTexture.m_strFileName,
                                                                           new LMHAssetBundleManager.OnLoadAssetBundleDelegate(onLoadAssetBundleComplete),
                                                                           _cCreditTexture.m_nIdx);
                }
            }
        }
        else
        {
            startCredit_go();
        }
    }

    private void onLoadAssetBundleComplete(bool bSuccess, RALTENORAssetBundleData loadedAssetBundle, string strFileName, int nUserKey)
    {
        // A failed load removes its entry, so the loaded check no longer waits for it and that
        // picture keeps no texture. A successful bundle counts as loaded even when its main asset
        // is not a Texture2D.
        cCreditTexture creditTex = m_listCreditTexture.Find(t => t.m_nIdx == nUserKey);
        if (bSuccess == false)
        {
            Debug.LogError("Credit texture loading error : " + strFileName);
            if (creditTex != null)
                m_listCreditTexture.Remove(creditTex);
        }
        else if (creditTex != null)
        {
            creditTex.m_LoadedAssetBundle = loadedAssetBundle;
            if (loadedAssetBundle.m_AssetBundle.mainAsset is Texture2D)
                creditTex.m_UITexture.mainTexture = loadedAssetBundle.m_AssetBundle.mainAsset as Texture2D;
        }
        // Checked after every callback, and the roll starts only while the credit mode is still
        // selected.
        if (m_OptionMode == eOptionMode.Credit && checkAllCreditTexturesLoaded())
        {
            startCredit_go();
        }
    }

    /// <summary>
    /// Entries with no bundle are left as they are. The widget's texture is cleared before its
    /// bundle is deleted.
    /// </summary>
    private void removeAllCreditTextures()
    {
        foreach (cCreditTexture _cCreditTexture in m_listCreditTexture)
        {
            if (_cCreditTexture.m_LoadedAssetBundle != null)
            {
                _cCreditTexture.m_UITexture.mainTexture = null;
				LMHAssetBundleManager.Instance.DeleteAssetBundle(_cCreditTexture.m_strFileName);
                _cCreditTexture.m_LoadedAssetBundle = null;
            }
        }
    }

    /// <summary>
    /// Returns true for an empty list, so credits without pictures start immediately.
    /// </summary>
    private bool checkAllCreditTexturesLoaded()
    {
        foreach(cCreditTexture _cCreditTexture in m_listCreditTexture)
        {
            if (_cCreditTexture.m_LoadedAssetBundle == null)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// The options panel is swapped for the credit panel, and the scroll tween restarts from its
    /// start position each time credits are shown.
    /// </summary>
    private void startCredit_go()
    {

        m_GO_Option.SetActive(false);
        m_GO_Credit.SetActive(true);

        if (m_TweenPositionCreditScroll != null)
        {
            m_TweenPositionCreditScroll.ResetToBeginning();
            m_TweenPositionCreditScroll.PlayForward();
        }
    }

    /// <summary>
    /// One credit picture: the bundle to load, the widget it fills, and the loaded bundle, which is
    /// null until loaded or after release.
    /// </summary>
    private class cCreditTexture
    {
        public int m_nIdx;
        public string m_strFileName;
        public UITexture m_UITexture;
        public RALTENORAssetBundleData m_LoadedAssetBundle;
    }

    #endregion
    #endregion
}
