/*
 * Drives a status panel for the current account's selected character. It shows a portrait, level
 * and name, an MP gauge with a recharge countdown, and a hunting-point gauge. StartLMHGameUI runs
 * initialize, which lays out the panel for the current game mode and fills the portraits through
 * setCharacters; that call in turn reselects the account's last selected character, and only then
 * is the initialized flag set. While the flag is set, Update redraws both gauges every frame from
 * account data, and StopLMHGameUI clears the flag to halt this. Clicks are routed by GameObject
 * name to character selection or to opening a homepage URL.
 */
using UnityEngine;
using arca;

public class LMHGameUI_CharacterStatus : LMHGameUI
{
    public UILabel m_UILabel_Level;
    public UILabel m_UILabel_CharacterName;
    public UILabel m_UILabel_CharacterStatInfo;
    public UISprite m_UISprite_SelectedCharacter;
    public GameObject m_GO_GaugeHuntingPoint;
    public UISprite m_UISprite_GaugeHuntingPoint;
    public UISprite m_UISprite_GaugeHuntingPoint_Spark;
    public PAUILabel m_Label_HuntingPoint;
    public UISprite m_UISprite_GaugeMP;
    public UILabel m_UILabel_MP;
    public UILabel m_UILabel_MP_RemainTime;

    /// <summary>
    /// Both arrays are indexed by character slot: selectCharacter disables the button at the
    /// selected index and enables the rest, and activates only the selection marker at that index.
    /// </summary>
    public LMUIButtonImage[] m_CharacterSelectButton;
    public GameObject[] m_GO_Selection;

    public UISprite m_UISprite_Character_0;
    public UISprite m_UISprite_Character_1;
    public UISprite m_UISprite_Character_2;
    public UISprite m_UISprite_Character_3;
    public UISprite m_UISprite_Character_4;

    public GameObject m_GO_Status_Character;
    public GameObject m_GO_Status_Ghost;

    string m_stringHomepageUrl;

    /// <summary>
    /// Stays -1 until selectCharacter runs for the first time.
    /// </summary>
    int m_nCurrentSelectedChar = -1;
    /// <summary>
    /// Set only at the very end of initialize, so Update skips all refreshing until layout and
    /// character setup are done; IsOpened exposes the same flag.
    /// </summary>
    bool m_nInitialized = false;
    public bool IsOpened { get { return m_nInitialized; } }

    /// <summary>
    /// Full gauge widths, assigned in initialize (408 and 440); the current widths are these scaled
    /// by the filled fraction.
    /// </summary>
    int m_nGaugeMP_MaxWidth;
    int m_nGaugeHuntingPoint_MaxWidth;

    UITweener[] m_tweeners;

    public override void StartLMHGameUI()
    {
        initialize();
    }

    public override void StopLMHGameUI()
    {
        m_nInitialized = false;
    }

    public override bool OnBackButtonPressed()
    {
        return false;
    }

    void OnButtonClick(GameObject sender)
    {
        // Dispatch relies on the clicked object's name matching these strings exactly; any other
        // name is silently ignored.
        switch (sender.name)
        {
            case "Button_Char_0":
                selectCharacter(0);
                break;
            case "Button_Char_1":
                // Slot 0 has no count check here because selectCharacter itself returns when there
                // are no characters; slots 1 to 4 require the count to exceed the slot index,
                // otherwise the "EmptyCharacter" text is logged.
                if (PAGameDataManager.instance.GetCurrentAccount().GetCharacterCount() > 1)
                {
                    selectCharacter(1);
                }
                else
                {
                    showNoCharacterButtonClickMsg();
                }
                break;
            case "Button_Char_2":
                if (PAGameDataManager.instance.GetCurrentAccount().GetCharacterCount() > 2)
                {
                    selectCharacter(2);
                }
                else
                {
                    showNoCharacterButtonClickMsg();
                }
                break;
            case "Button_Char_3":
                if (PAGameDataManager.instance.GetCurrentAccount().GetCharacterCount() > 3)
                {
                    selectCharacter(3);
                }
                else
                {
                    showNoCharacterButtonClickMsg();
                }
                break;
            case "Button_Char_4":
                if (PAGameDataManager.instance.GetCurrentAccount().GetCharacterCount() > 4)
                {
                    selectCharacter(4);
                }
                else
                {
                    showNoCharacterButtonClickMsg();
                }
                break;

            case "Button_HomePage":
                // The URL is read from the "Homepage_Url" local text in initialize.
                Application.OpenURL(m_stringHomepageUrl);
                break;
        }
    }

    void showNoCharacterButtonClickMsg()
    {
        PAGlobalUI.Instance.m_Messagebox.AddLogMessage(PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "EmptyCharacter"));
    }
	void Update () 
    {
        if (m_nInitialized == false) 
            return;
        // Both gauge methods read the last selected character, so they run only when at least one
        // character exists.
        if (PAGameDataManager.instance.GetCurrentAccount().GetCharacterCount() > 0)
        {
            setMP();
            setHuntingPointGauge();
        }
	}

    /// <summary>
    /// Restarts from the beginning every UITweener collected in initialize; before initialize has
    /// run the array is null and nothing happens.
    /// </summary>
    public void RestartUIAnimation()
    {
        if (m_tweeners == null) return;
        for (int i = 0; i < m_tweeners.Length; i++)
        {
            m_tweeners[i].ResetToBeginning();
            m_tweeners[i].PlayForward();
        }
    }

    public void SetVisibleInstantly(bool bVisible)
    {
        gameObject.SetActive(bVisible);
    }


    void initialize() 
    {
        m_nGaugeMP_MaxWidth = 408;
        m_nGaugeHuntingPoint_MaxWidth = 440;

        m_stringHomepageUrl = PADataManager.Instance.GetText(PADataManager.PADataType.LocalText, "Homepage_Url");

        // Only these two modes change layout; in any other mode the gauges, label and panel keep
        // their current visibility and positions.
        switch(LMHSceneGame.Instance.CurrentGameMode)
        {
            case LMHSceneGame.eGameMode.Battle_Normal:
                m_UILabel_CharacterStatInfo.gameObject.SetActive(false);
                m_GO_GaugeHuntingPoint.SetActive(true);
                m_UISprite_GaugeMP.parent.transform.localPosition = new Vector3(74, 10, 0);

                transform.localPosition = new Vector3(0, -300, 0);
                break;
            case LMHSceneGame.eGameMode.BossModeReady:
                // Hiding this gauge also makes setHuntingPointGauge return early, since it checks
                // activeSelf.
                m_GO_GaugeHuntingPoint.SetActive(false);
                m_UISprite_GaugeMP.parent.transform.localPosition = new Vector3(74, 15, 0);

                transform.localPosition = new Vector3(0, 346, 0);
                break;
        }
        // Runs after the hunting gauge's visibility is set, because it ends in selectCharacter,
        // which calls setHuntingPointGauge and depends on that visibility.
        setCharacters();

        // Collected here for later use by RestartUIAnimation.
        m_tweeners = gameObject.GetComponents<UITweener>();

        m_nInitialized = true;
    }

    void setCharacters()
    {
        PAGameData_Account account_data = PAGameDataManager.instance.GetCurrentAccount();

	    // 계정 정보를 가져오지 못한 경우
        if (account_data == null)
            return;
        if (account_data.GetCharacterCount() <= 0)
            return;

        // 캐릭터랑 유령 처리 달라야 함
        if (account_data.IsGhostUser() == true)
        {
            // Ghost accounts get only the ghost panel: no portrait is filled and no character is
            // selected.
            m_GO_Status_Character.SetActive(false);
            m_GO_Status_Ghost.SetActive(true);
        }
        else
        {
            m_GO_Status_Character.SetActive(true);
            m_GO_Status_Ghost.SetActive(false);

            // Each of the five portrait slots is shown with the sprite of the character at that
            // index only if the count exceeds the index; with 3 characters, slots 0 to 2 are shown
            // and slots 3 and 4 are hidden.
            if (account_data.GetCharacterCount() > 0)
            {
                m_UISprite_Character_0.gameObject.SetActive(true);
                m_UISprite_Character_0.spriteName = account_data.GetCharacter(0).GetCharacterSpriteName();
            }
            else
            {
                m_UISprite_Character_0.gameObject.SetActive(false);
            }

            if (account_data.GetCharacterCount() > 1)
            {
                m_UISprite_Character_1.gameObject.SetActive(true);
                m_UISprite_Character_1.spriteName = account_data.GetCharacter(1).GetCharacterSpriteName();
            }
            else
            {
                m_UISprite_Character_1.gameObject.SetActive(false);
            }

            if (account_data.GetCharacterCount() > 2)
            {
                m_UISprite_Character_2.gameObject.SetActive(true);
                m_UISprite_Character_2.spriteName = account_data.GetCharacter(2).GetCharacterSpriteName();
            }
            else
            {
                m_UISprite_Character_2.gameObject.SetActive(false);
            }

            if (account_data.GetCharacterCount() > 3)
            {
                m_UISprite_Character_3.gameObject.SetActive(true);
                m_UISprite_Character_3.spriteName = account_data.GetCharacter(3).GetCharacterSpriteName();
            }
            else
            {
                m_UISprite_Character_3.gameObject.SetActive(false);
            }

            if (account_data.GetCharacterCount() > 4)
            {
                m_UISprite_Character_4.gameObject.SetActive(true);
                m_UISprite_Character_4.spriteName = account_data.GetCharacter(4).GetCharacterSpriteName();
            }
            else
            {
                m_UISprite_Character_4.gameObject.SetActive(false);
            }

            // Restoring the stored index also fills the labels and gauges for that character.
            selectCharacter(PAGameDataManager.instance.GetCurrentAccount().GetLastSelectedCharacterIdx());
        }
    }

    void selectCharacter(int nIdx)
    {
        // Only an empty account is rejected here, so callers keep nIdx below the character count;
        // OnButtonClick checks this for slots 1 to 4.
        if (PAGameDataManager.instance.GetCurrentAccount().GetCharacterCount() == 0)
            return;

        LMHSubSceneGameUI.Instance.ChangeCurrentPlayer(nIdx);

        m_nCurrentSelectedChar = nIdx;

        // Must be stored before the reads below, since level, name, sprite and both gauges all
        // fetch the character through GetLastSelectedCharacter.
        PAGameDataManager.instance.GetCurrentAccount().SetLastSelectedCharIdx(m_nCurrentSelectedChar);

        m_UILabel_Level.text = string.Format("Lv{0}", PAGameDataManager.instance.GetCurrentAccount().GetLastSelectedCharacter().arcaCharacter.level.ToString());
        m_UILabel_CharacterName.text = PAGameDataManager.instance.GetCurrentAccount().GetLastSelectedCharacter().arcaCharacter.name;

        m_UISprite_SelectedCharacter.spriteName = PAGameDataManager.instance.GetCurrentAccount().GetLastSelectedCharacter().GetCharacterSpriteName();

        setMP();
        setHuntingPointGauge();
        
        for(int i = 0; i < m_CharacterSelectButton.Length; i++)
        {
            if(i == nIdx)
                m_CharacterSelectButton[i].DisableButton();
            else
                m_CharacterSelectButton[i].EnableButton();
        }

        for(int i = 0; i < m_GO_Selection.Length; i++)
        {
            if(i == nIdx)
                m_GO_Selection[i].SetActive(true);
            else
                m_GO_Selection[i].SetActive(false);
        }
    }

    void setMP()
    {
        uint nCurrManaPoint = PAGameDataManager.instance.GetCurrentAccount().GetLastSelectedCharacter().DisplayManaPoint;
        uint nMaxManaPoint = PAGameDataManager.instance.GetCurrentAccount().AccountGrade.max_mana_point;

        // MP is displayed divided by 10000, with the current value rescaled to that maximum. A raw
        // max of 500000 and a raw current of 250000 give 50 and 25, so the label reads "25 / 50"
        // and the gauge is 408 * 0.5 = 204 wide.
        uint nDisplayMaxManaPoint = nMaxManaPoint / 10000u;
        uint nDisplayCurrManaPoint = (uint)((float)nDisplayMaxManaPoint * (float)nCurrManaPoint / (float)nMaxManaPoint);

        m_UILabel_MP.text = string.Format("{0} / {1}", nDisplayCurrManaPoint, nDisplayMaxManaPoint);
        
        m_UISprite_GaugeMP.width = (int)((float)m_nGaugeMP_MaxWidth * ((float)nDisplayCurrManaPoint / (float)nDisplayMaxManaPoint));

        // Remaining seconds are shown as hours:minutes:seconds; 3725 gives 3725/3600 = 1,
        // (3725/60) % 60 = 2 and 3725 % 60 = 5, so "01:02:05". A value of zero clears the label.
        uint nRemainTime = PAGameDataManager.instance.GetCurrentAccount().GetLastSelectedCharacter().RemainSeconds_ChargeManaPoint;
        
        if (nRemainTime > 0)
        {
            m_UILabel_MP_RemainTime.text = string.Format("{0:00}:{1:00}:{2:00}", nRemainTime / 60 / 60, (nRemainTime / 60) % 60, nRemainTime % 60);
        }
        else
        {
            m_UILabel_MP_RemainTime.text = string.Empty;
        }
    }

    void setHuntingPointGauge()
    {
        // The gauge is skipped while hidden, as in BossModeReady.
        if (m_GO_GaugeHuntingPoint.activeSelf == false) return;

        // Keeps the part below 1000000 and divides by 100, giving 0 to 9999 against a fixed 10000.
        // For 12345678 this gives 345678, then 3456, which is 34.56 percent, so the width is
        // (int)(440 * 0.3456) = 152.
        ulong nCurrentHuntingPoint = PAGameDataManager.instance.GetCurrentAccount().GetLastSelectedCharacter().DisplayHuntingPoint % 1000000UL / 100;
        ulong nLevelUpHuntingPoint = 10000UL;

        float fPercent = (float)nCurrentHuntingPoint / (float)nLevelUpHuntingPoint;

        m_Label_HuntingPoint.text = nCurrentHuntingPoint.ToString();
        m_UISprite_GaugeHuntingPoint.width = (int)((float)m_nGaugeHuntingPoint_MaxWidth * fPercent);

        float fInterpTime = PAGameDataManager.instance.GetCurrentAccount().GetLastSelectedCharacter().GetInterpTime_HuntingPoint();

        // Spark alpha follows sin(t * PI): an interpolation time of 0 gives 0, and 0.5 gives 1.
        m_UISprite_GaugeHuntingPoint_Spark.alpha = Mathf.Sin(fInterpTime * Mathf.PI);
    }

    public void ShowCharacterStatInfo(ItemInfo item)
    {
        m_UILabel_CharacterStatInfo.text = item.item_id.ToString();

        // Stats come from the boss-mode player's CharacterStatus, evaluated for the given item
        // through GetPlayerStat's out parameters.
        LMHCharacter cPlayer = LMHBattle.Instance.GetBossModePlayer();
        int nHealth;
        int nAttackPowerMin, nAttackPowerMax;
        int nDefensivePower;
        float fAttackSpeed;

        cPlayer.CharacterStatus.GetPlayerStat(item, out nHealth, out nAttackPowerMin, out nAttackPowerMax, out nDefensivePower, out fAttackSpeed);

        // Each stat is a localized name followed by its value, with attack shown as min~max and
        // attack speed with two decimals, e.g. 1.25.
        m_UILabel_CharacterStatInfo.text = string.Format("{0} {1}  {2} {3}~{4}  {5} {6}  {7} {8:0.00}",
            PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "Health"), nHealth,
            PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "AttackPower"), nAttackPowerMin, nAttackPowerMax,
            PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "DefensivePower"), nDefensivePower,
            PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "AttackSpeed"), fAttackSpeed);
    }
}
