/*
 * Shows a paged tutorial in which each page is a texture loaded from its own asset bundle, with a
 * fade between pages, page dots and arrows, and a start prompt on the last page. Opening through
 * StartLMHGameUI_Prev resets to page 0 and loads it. Arrow presses step the page through
 * loadCurrentPage, which fades out the old page, unloads its bundle and requests the next one; the
 * load callback then fades the new texture in. m_bLoading is set at the start of each load and
 * cleared when the fade-in ends or the load fails, and presses are ignored while it is set.
 * Leaving returns to the option screen or to normal battle, depending on the mode the tutorial was
 * opened from.
 */
using UnityEngine;

public class LMHGameUI_Tutorial : LMHGameUI
{
    public LMUIButtonScale  m_LMButtonScale_SkipButton;
    public UITexture        m_UITexture_Tutorial;
    public GameObject       m_GO_Pages;
    public GameObject       m_GO_CurrentPageMark;
    public TweenScale       m_TweenScale_Start;
    public AudioClip        m_AudioClip_StartMessage;
    public AudioClip        m_AudioClip_Start;

    public TweenAlpha       m_TweenAlpha_Arrows;
    public UISprite         m_UISprite_LeftArrow;
    public UISprite         m_UISprite_RightArrow;

    /// <summary>
    /// Bundle names in page order. The final entry is the last page, which hides the page dots and
    /// skip button and shows the start prompt.
    /// </summary>
    public string[]         m_TextureAssetBundleNames;
    private int             m_nCurrentPage  = 0;
    /// <summary>
    /// True from the start of a page load until its fade-in finishes or the load fails;
    /// OnButtonPress ignores input while it is set.
    /// </summary>
    private bool            m_bLoading      = false;

    /// <summary>
    /// Bundle behind the texture now on screen, kept so unloadCurrentPage can delete it by file
    /// name before the next page loads.
    /// </summary>
    RALTENORAssetBundleData      m_loadedAssetBundle = null;

    /// <summary>
    /// Set on each opening from the previous mode; it decides where exitTutorial returns.
    /// </summary>
    bool m_bOptionTutorial = true;

    #region LMHGameUI Implements
    public override void StartLMHGameUI()
    {
        PASoundManager.Instance.StartDucking();
    }

    public override void StartLMHGameUI_Prev(LMHSceneGame.eGameMode prevGameMode)
    {
        // Clearing the texture here makes the first loadCurrentPage skip the fade-out and load
        // page 0 directly.
        m_UITexture_Tutorial.mainTexture = null;

        if (prevGameMode == LMHSceneGame.eGameMode.Option)
        {
            m_bOptionTutorial = true;
        }
        else
        {
            m_bOptionTutorial = false;
        }

        m_TweenScale_Start.gameObject.SetActive(false);
        m_UISprite_LeftArrow.gameObject.SetActive(false);
        m_UISprite_RightArrow.gameObject.SetActive(false);

        m_nCurrentPage = 0;
        loadCurrentPage();

        LMHSceneGame.Instance.OnCompleteBattleChangeGameMode();
    }

    public override void StopLMHGameUI()
    {
        // Ends the ducking begun in StartLMHGameUI and releases the page bundle. It also clears
        // the loading flag, so the next opening accepts presses even if a load was still in
        // flight.
        PASoundManager.Instance.FinishDucking();
        unloadCurrentPage();
        m_bLoading = false;
    }
    
    public override bool OnBackButtonPressed()
    {
        // The back key acts as the skip button, and returning true reports the press as handled.
        m_LMButtonScale_SkipButton.OnClick();

        return true;
    }

    private void OnButtonClick(GameObject sender)
    {
        if (sender.name == "Button_Skip")
        {
            exitTutorial();
        }
    }

    void exitTutorial()
    {
        if (m_bOptionTutorial)
        {
            LMHSceneGame.Instance.ChangeGameMode(LMHSceneGame.eGameMode.Option);
        }
        else
        {
            LMHSceneGame.Instance.ChangeGameMode(LMHSceneGame.eGameMode.Battle_Normal);
        }
    }
    #endregion

    #region AssetBundle Load
    private void OnButtonPress(GameObject sender)
    {
        if (m_bLoading)
        {
            return;
        }

        if (sender.name == "Button_Left")   // prev
        {
            // On the last page, both arrows play the start sound and leave the tutorial.
            // Elsewhere, the left arrow does nothing on page 0.
            if (m_nCurrentPage == (m_TextureAssetBundleNames.Length - 1))
            {
                PASoundManager.Instance.PlayAuioClip(m_AudioClip_Start);

                exitTutorial();
            }
            else if (m_nCurrentPage > 0)
            {
                m_nCurrentPage--;

                loadCurrentPage();
            }
        }
        else if (sender.name == "Button_Right")
        {
            if (m_nCurrentPage == (m_TextureAssetBundleNames.Length - 1))
            {
                PASoundManager.Instance.PlayAuioClip(m_AudioClip_Start);

                exitTutorial();
            }
            else if (m_nCurrentPage < (m_TextureAssetBundleNames.Length - 1))
            {
                m_nCurrentPage++;

                loadCurrentPage();
            }
        }
    }

    void unloadCurrentPage()
    {
        // The texture is cleared before its bundle is deleted, so the widget no longer points at
        // an asset from a released bundle.
        m_UITexture_Tutorial.mainTexture = null;

        if (m_loadedAssetBundle != null)
        {
            string strPrevAssetBundleFileName = m_loadedAssetBundle.m_strFilename;

            LMHAssetBundleManager.Instance.DeleteAssetBundle(strPrevAssetBundleFileName);
            m_loadedAssetBundle = null;
        }
    }

    void loadCurrentPage()
    {
        m_bLoading = true;

        // A page already on screen first fades to alpha 0 over 0.075 s, and the one-shot
        // onFinished handler then continues in onFadeOutFinished. With nothing shown, unload and
        // load run at once.
        if (m_UITexture_Tutorial.mainTexture != null)
        {
            m_UITexture_Tutorial.alpha = 1.0f;

            // 페이드 아웃 by 2014.3.10
            UITweener tweener = TweenAlpha.Begin(m_UITexture_Tutorial.gameObject, 0.075f, 0f);

            if (tweener != null)
            {
                EventDelegate.Add(tweener.onFinished, onFadeOutFinished, true);
            }
        }
        else
        {
            unloadCurrentPage();

            loadCurrentPage_step2();
        }
    }

    void onFadeOutFinished()
    {
        unloadCurrentPage();

        loadCurrentPage_step2();
    }

    void loadCurrentPage_step2()
    {
        if (m_nCurrentPage < (m_TextureAssetBundleNames.Length - 1))
        {
            m_GO_Pages.SetActive(true);
            // The dots marker sits at -75 plus 25 per page, so page 0 is at x = -75 and page 3 is
            // at x = 0.
            m_GO_CurrentPageMark.transform.localPosition = new Vector3((-75.0f + (m_nCurrentPage * 25.0f)), 0.0f, 0.0f);
            m_TweenScale_Start.gameObject.SetActive(false);
            m_LMButtonScale_SkipButton.gameObject.SetActive(true);
        }
        else
        {
            m_GO_Pages.SetActive(false);
            m_LMButtonScale_SkipButton.gameObject.SetActive(false);
        }

        string strTutorialFilename = m_TextureAssetBundleNames[m_nCurrentPage];

        Debug.Log(string.Format("Load Tutorial[{0}] : {1}", m_nCurrentPage, strTutorialFilename));

        // Completion arrives in onLoadAssetBundleComplete, which also sets up the arrows or the
        // start prompt for this page.
        LMHAssetBundleManager.Instance.RequestLoadAssetBundle(strTutorialFilename, onLoadAssetBundleComplete, 0);
    }

    void onLoadAssetBundleComplete(bool bSuccess, RALTENORAssetBundleData loadedAssetBundle, string strFileName, int nUserKey)
    {
        if (bSuccess == true)
        {
            m_loadedAssetBundle = loadedAssetBundle;

            // The new texture starts at alpha 0 and fades to 1 over 0.075 s. Only the end of that
            // fade, in onFadeInFinished, clears m_bLoading.
            if (loadedAssetBundle.m_AssetBundle.mainAsset is Texture2D)
            {
                // set new texture 
                m_UITexture_Tutorial.mainTexture = loadedAssetBundle.m_AssetBundle.mainAsset as Texture2D;

                m_UITexture_Tutorial.alpha = 0.0f;

                // 페이드 인 by 2014.3.10
                UITweener tweener = TweenAlpha.Begin(m_UITexture_Tutorial.gameObject, 0.075f, 1f);

                if (tweener != null)
                {
                    EventDelegate.Add(tweener.onFinished, onFadeInFinished, true);
                }
            }
        }
        else
        {
            // A failed load clears the flag at once, so the arrows set up below still respond.
            m_bLoading = false;
        }

        // Arrows and prompt are set whether or not the load succeeded. The left arrow shows only
        // from page 1 onward, and the arrow blink tween restarts on every page.
        if (m_nCurrentPage < (m_TextureAssetBundleNames.Length - 1))
        {
            m_UISprite_LeftArrow.gameObject.SetActive((m_nCurrentPage > 0));
            m_UISprite_RightArrow.gameObject.SetActive(true);

            m_TweenAlpha_Arrows.ResetToBeginning();
            m_TweenAlpha_Arrows.PlayForward();
        }
        else
        {
            // On the last page the arrows give way to the start prompt, whose scale tween restarts
            // and plays together with the start message sound.
            m_UISprite_LeftArrow.gameObject.SetActive(false);
            m_UISprite_RightArrow.gameObject.SetActive(false);
            m_TweenScale_Start.gameObject.SetActive(true);

            m_TweenScale_Start.ResetToBeginning();
            m_TweenScale_Start.PlayForward();

            PASoundManager.Instance.PlayAuioClip(m_AudioClip_StartMessage);
        }
    }

    void onFadeInFinished()
    {
        m_bLoading = false;
    }
    #endregion
}
