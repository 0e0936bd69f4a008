/*
 * Runs the on-screen display for a timed boss battle: HP, time and fever gauges, three skill
 * buttons, a marker pointing to the boss, a kill-count mission, a death countdown and running
 * reward counters. StartUI resets all of this and shows the start banner, but the mission clock
 * only runs after OnFinishedStartMission sets m_bMissionPlaying. From then on Update ticks the
 * timer, cooldown fills, reward counters and fever gauge each frame. The battle ends through
 * showResultWindow, reached from the timeout, the fail banner, the death of every counted enemy or
 * the confirmed quit box. It saves the auto-mode setting, whose callback sends a normal or ghost
 * finish request, and the reply handler updates the inventory and crystals, sets m_bInResultMode
 * and opens the reward popup.
 */
using UnityEngine;
using System.Collections.Generic;
using arca;

/// <summary>
/// The public On*, Set* and Add* methods are the entry points for battle events; Update does the
/// per-frame work.
/// </summary>
public class LMHBattleUI_Boss : MonoBehaviour
{
    public LMUIButtonImage m_Button_Quit;			// 나가기 버튼.
    public LMUIButtonImage m_LMUIButtonImage_ResultOk;
	public UITweener m_Tween_MissionStart;			// 미션 시작. 맨 앞 텍스트박스
	public UITweener m_Tween_MissionClear;			// 미션 성공. 맨 앞 텍스트박스
	public UITweener m_Tween_MissionFail;			// 미션 실패. 맨 앞 텍스트박스

    public UILabel      m_UILabel_HP;		// HP 수치 표시.
    public UISprite     m_UISprite_HP;		// HP 게이지.
    /// <summary>
    /// Pixel widths of the HP bar at 0 HP and at full HP; SetPlayerHP interpolates linearly between
    /// them.
    /// </summary>
    public int          m_nGaugeHP_MinWidth;
    public int          m_nGaugeHP_MaxWidth;
    public UILabel      m_UILabel_Time;		// 남은 시간 수치.
    public UISprite     m_UISprite_Time;	// 남은 시간 게이지.
    /// <summary>
    /// Same pair for the time bar, filled by setRemainTime in proportion to m_fRemainTime /
    /// m_fTotalPlayTime.
    /// </summary>
    public int          m_nGaugeTime_MinWidth;
    public int          m_nGaugeTime_MaxWidth;
    public UISprite     m_UISprite_Time_HurryUp;// 남은 시간 20초 이하 경고.
    /// <summary>
    /// Label colours for the time text above 20 seconds and at 20 seconds or less.
    /// </summary>
    public Color        m_Color_TimeRemain_Normal;
    public Color        m_Color_TimeRemain_HurryUp;
    public UILabel      m_UILabel_Mission;		// 미션 내용 표시.
    public RALTENORBuffIconManager m_BuffIconManager;	// 버프/디버프 아이콘 제어.
    public GameObject   m_GO_PopUp_Result;		// 전투 완료 리워드 표시.
    public GameObject   m_BlackBg;				// 전투 완료 리워드 표시시 배경용.
    public GameObject   m_GO_AutoModeOn;
    public UISprite     m_UISprite_FeverGauge;
    public UISprite     m_UISprite_FeverActivate;
    public GameObject   m_GO_FeverActivation;
    public UITweener    m_Tween_FeverText;
    public AudioClip    m_AudioClip_FeverFull;
    public AudioClip    m_AudioClip_FeverStart;
    public AudioClip    m_AudioClip_MissionMessage;
    public AudioClip    m_AudioClip_DeadCount;
    public AudioClip    m_AudioClip_Heart;
    public GameObject   m_GO_LowHP;

    /// <summary>
    /// Serializable so each skill's widgets can be wired in the inspector; IsEnabled is the logical
    /// state OnEndPlayerChaseSkill uses to choose white or gray.
    /// </summary>
    [System.Serializable]
    public class cSkillButton
    {
        public UISprite m_UISprite_Button;
        public UISprite m_UISprite_Select;
        public UISprite m_UISprite_Icon;
        public UILabel m_UILabel_Count;
        public UISprite m_UISprite_CoolTime;
        public bool IsEnabled { get; set; }
    };
    /// <summary>
    /// Update, setPlayerSkillLabel and OnButtonClick address indexes 0 to 2, so the array needs at
    /// least three entries.
    /// </summary>
    public cSkillButton[] m_SkillButtons;

    /// <summary>
    /// Gates all of Update; set by StartUI and cleared by HideUI.
    /// </summary>
    private bool m_bScenePlaying;
    /// <summary>
    /// Length of the mission clock in seconds and the denominator of the time gauge, so it must not
    /// be zero.
    /// </summary>
    public float m_fTotalPlayTime = 90.0f;
	private float m_fRemainTime;
	/// <summary>
	/// Starts at the enemy count taken in StartUI and drops on each death reported during the
	/// mission; at zero the result flow opens.
	/// </summary>
	private int m_nRemainEnemy;

    /// <summary>
    /// Internal character name that OnMonsterDead compares against; the _TEXT field below holds the
    /// display name used in the mission label.
    /// </summary>
    private string m_strMissionMonsterName = string.Empty;
    private string m_steMissionMonsterName_TEXT = string.Empty;
    /// <summary>
    /// Kills of the chosen monster needed for the mission; set by MakeBattleMission and never below
    /// 1.
    /// </summary>
    private int m_nMissionMonsterMaxCount = 1;
    private int m_nMissionMonsterCount;
    /// <summary>
    /// True only from OnFinishedStartMission until the battle ends; the timer, the HP warning,
    /// mission counting and the boss-kill win all depend on it.
    /// </summary>
    private bool m_bMissionPlaying;
    /// <summary>
    /// Set to true only by OnBossDead while the mission runs; decides the timeout outcome, the quit
    /// text, the finish request and the closing music.
    /// </summary>
    private bool m_bMissionWin;
    /// <summary>
    /// Set when a finish reply arrives; it switches the back button to the result OK button and
    /// makes the death and respawn handlers do nothing.
    /// </summary>
    private bool m_bInResultMode;

    // 최근 도전한 보스 스테이지
    private uint m_uiLatestBossStageID = 1;

    // 자동모드.
    private bool m_bAutoMode;

    // 피버 모드.
    enum eFeverState
    {
        /// <summary>
        /// Gauge is filling through AddFeverGauge.
        /// </summary>
        none,
        /// <summary>
        /// Gauge is full and the activation animation plays; the fever button starts the fever.
        /// </summary>
        ready,
        /// <summary>
        /// Fever is active; Update drains the gauge until it reaches zero and the state returns to
        /// none.
        /// </summary>
        fever,
    };
    /// <summary>
    /// Pixel heights of the fever gauge at value 0 and value 1.
    /// </summary>
    public int m_MinHeightFeverGauge = 6;
    public int m_MaxHeightFeverGauge = 98;
    private eFeverState m_FeverState;
    /// <summary>
    /// Gauge value, kept between 0 and 1.
    /// </summary>
    private float m_fFever;
    /// <summary>
    /// Progress of the ready-state animation from 0 to 1; Update advances it by 1.5 per second, so
    /// it finishes in about 0.67 seconds.
    /// </summary>
    private float m_fFeverReadyTime;

    // 보스.
    private LMHCharacter m_BossMonster;
    public UISprite m_UISprite_BossNavi;
    public TweenAlpha m_TweenAlpha_BossNavi;
    /// <summary>
    /// Half-width and half-height of the box within which the boss marker sits at the boss's real
    /// offset; beyond it processBossNavi pins the marker to the box edge.
    /// </summary>
    private float m_fBossNaveMaxX = 330.0f;
    private float m_fBossNaveMaxY = 300.0f;

    // 사망 루틴.
    public GameObject m_GO_PlayerDead;
    public UILabel m_UILabel_DeadRespawnTime;
    /// <summary>
    /// Last whole second shown by the death countdown; -1 makes the first SetPlayerDead call play
    /// the tick for any countdown from 0 upward.
    /// </summary>
    private int m_nDeadCount = -1;

    public GameObject m_GO_BattleBG;

	// Update is called once per frame
	void Update ()
	{
		// Nothing runs before StartUI; after HideUI the component is also inactive.
		if (m_bScenePlaying == false)
			return;

        checkShowMonster();
        processBossNavi();

        // 스킬 쿨타임 게이지.
        for (int i = 0; i < 3; ++i)
        {
            // Cooldown overlays follow each of the three skills every frame, even before the
            // mission starts.
            m_SkillButtons[i].m_UISprite_CoolTime.fillAmount = LMHBattle.Instance.GetBossModePlayer().GetSkill(i).GetCoolTimeRatio();
        }

        if( m_bMissionPlaying )
	    {
			// The clock runs only while the mission is in play and stops for good once it ends.
			m_fRemainTime -= Time.deltaTime;
			if (m_fRemainTime < 0.0f)
			{
				// Clamped so the label and gauge show zero instead of a negative time.
				m_fRemainTime = 0.0f;

                // Clearing the flag first keeps this branch from running again next frame. A boss
                // kill earlier leaves the mission running, so a won battle reaches its result here
                // when time runs out, unless every enemy dies first or the player quits.
                m_bMissionPlaying = false;
                if (m_bMissionWin)
                    showResultWindow();
                else
                    showMissionFail();
			}
	    }

		// Refreshed every frame, also after the clock has stopped, so the display stays at the
		// last value.
		setRemainTime();

        // 보상 tick.
        onTickReward();

        // 피버타임 계산.
        if (m_FeverState == eFeverState.fever)
        {
            // At 0.1 per second a full gauge lasts 10 seconds of fever.
            m_fFever -= Time.deltaTime * 0.1f; // 초당 게이지 0.1 감소.
            if (m_fFever <= 0.0f)
            {
                m_fFever = 0.0f;
                // setFeverState(none) also turns the player's fever status off.
                setFeverState(eFeverState.none);
            }
            setFeverGauge(m_fFever);
        }
        else if (m_FeverState == eFeverState.ready && m_fFeverReadyTime < 1.0f)
        {
            // Advances the activation animation; the branch stops once the value reaches 1 because
            // of the < 1 test above.
            m_fFeverReadyTime += Time.deltaTime * 1.5f;
            if (m_fFeverReadyTime > 1.0f)
            {
                m_fFeverReadyTime = 1.0f;
                // Animation done: the frame sprite is hidden and the activation object shown,
                // waiting for the fever button.
                m_UISprite_FeverActivate.gameObject.SetActive(false);
                m_GO_FeverActivation.SetActive(true);
            }
            else
            {
                // Maps progress to one of six frames, 0 to 5; 0.5 gives frame 3 and sprite
                // fiver_E_03. The clamp covers a value of exactly 1.0, which lands here and would
                // give 6.
                int fileNo = (int)(m_fFeverReadyTime * 6.0f);
                if (fileNo >= 6)
                    fileNo = 5;
                m_UISprite_FeverActivate.spriteName = "fiver_E_0" + fileNo.ToString();
            }
        }
    }

    #region Trivial

    // 동일기능.
    public void StartUI()
    {
        // Reads the boss-mode player's skills and controller and the enemy list, so those must
        // exist before this is called.
        gameObject.SetActive(true);
        m_Tween_MissionStart.gameObject.SetActive(false);
        m_Tween_MissionClear.gameObject.SetActive(false);
        m_Tween_MissionFail.gameObject.SetActive(false);

        // The scene starts playing at once, but the mission and its clock wait for
        // OnFinishedStartMission.
        m_bScenePlaying = true;
        m_bMissionPlaying = false;
        m_bMissionWin	= false;
        m_bInResultMode = false;

        // Resets all three skills and re-enables their buttons.
        setPlayerSkillLabel();

        m_bInResultMode = false;
        m_GO_PopUp_Result.SetActive(false);
        m_BlackBg.SetActive(false);

        hideLowHP();

        // 피버게이지.
        setFeverGauge(0.0f);
        // The gauge is zeroed and the state forced back to none so a fever from an earlier battle
        // does not carry over and the player's fever flag is cleared.
        setFeverState(eFeverState.none);
        // Applies the value stored by OnAutoModeUserSettingLoaded, or the one left from the
        // previous battle, to the player controller.
        setAutoMode(m_bAutoMode);
        
        m_GO_BattleBG.SetActive(true);

        // 보상.
        m_nRewardTam = 0;
        m_nRewardCrystal = 0;
        m_nRewardItem = 0;
        m_fRewardTam_InterpTime = 0.0f;
        m_nRewardTam_InterpShow = 0;
        m_nRewardTam_InterpFrom = 0;
        m_fRewardCrystal_InterpTime = 0.0f;
        m_nRewardCrystal_InterpShow = 0;
        m_nRewardCrystal_InterpFrom = 0;
        m_fRewardItem_InterpTime = 0.0f;
        m_nRewardItem_InterpShow = 0;
        m_nRewardItem_InterpFrom = 0;
        showRewards();

        // Lets the first countdown second of the next death play the tick sound.
        m_nDeadCount = -1;

        // 남은 시간 계산.
        m_fRemainTime = m_fTotalPlayTime;
        // Every enemy in the list at this point counts toward the all-enemies-dead ending in
        // OnMonsterDead.
        m_nRemainEnemy = LMHBattle.Instance.EnemyCharacters.Count;

        showStartMission();

        m_GO_PlayerDead.SetActive(false);
    }

    // 동일기능.
    public void HideUI()
	{
        // Fever is turned off, which also clears the player's fever status, before the display is
        // deactivated.
        setFeverGauge(0.0f);
        setFeverState(eFeverState.none);

        m_GO_BattleBG.SetActive(false);

        m_bScenePlaying = false;
        m_bMissionPlaying = false;
        gameObject.SetActive(false);

        // Cleared so a later StartUI does not aim the marker at the old boss; SetBossMonster must
        // be called again.
        m_BossMonster = null;
        m_UISprite_BossNavi.gameObject.SetActive(false);

        // hideLowHP also ends the heartbeat audio ducking.
        hideLowHP();

        m_GO_PlayerDead.SetActive(false);
    }

    // 동일기능.
    public bool OnBackButtonPressed()
    {
        // Routes the back key to the result popup's OK button once a finish reply has arrived,
        // otherwise to the quit button; the key is always reported as handled.
        if (m_bInResultMode)
        {
            m_LMUIButtonImage_ResultOk.OnClick();
        }
        else
        {
            m_Button_Quit.OnClick();
        }

        return true;
    }

    public void playerUseSkill(int nSkillIdx)
    {
        // Empty skill slots and skills still cooling down are ignored; only then does the player's
        // controller get the use command.
        if (LMHBattle.Instance.GetBossModePlayer().GetSkill(nSkillIdx).GetSkillData() == null)
            return;

        if (LMHBattle.Instance.GetBossModePlayer().GetSkill(nSkillIdx).GetCoolTime() > 0.0f)
            return;

        LMHBattle.Instance.GetBossModePlayer().GetController().CommandUseSkill(nSkillIdx);
    }

    /// <summary>
    /// Shows the marker; processBossNavi positions it each frame while the reference is set.
    /// </summary>
    public void SetBossMonster(LMHCharacter bossMonster)
    {
        m_BossMonster = bossMonster;
        m_UISprite_BossNavi.gameObject.SetActive(true);
    }

    /// <summary>
    /// For each of the three slots, a skill with data gets its icon, level label and cooldown
    /// overlay shown, the icon named from the group id (group 7 gives skill_ico_07); an empty slot
    /// hides all three.
    /// </summary>
    void setPlayerSkillLabel()
    {
        for (int i = 0; i < 3; ++i)
        {
            LMHBattle.Instance.GetBossModePlayer().GetSkill(i).ResetSkill();
            EnableSkillButton(i);
            if (LMHBattle.Instance.GetBossModePlayer().GetSkill(i).GetSkillData() != null)
            {
                RALTENORDataTable_Skill.RALTENORSkillData skillData = LMHBattle.Instance.GetBossModePlayer().GetSkill(i).GetSkillData();
                m_SkillButtons[i].m_UISprite_Icon.gameObject.SetActive(true);
                m_SkillButtons[i].m_UILabel_Count.gameObject.SetActive(true);
                m_SkillButtons[i].m_UISprite_CoolTime.gameObject.SetActive(true);
                m_SkillButtons[i].m_UISprite_Icon.spriteName = string.Format("skill_ico_{0:00}", skillData.m_GROUP_ID);
                m_SkillButtons[i].m_UILabel_Count.text = skillData.m_LEVEL.ToString();
            }
            else
            {
                m_SkillButtons[i].m_UISprite_Icon.gameObject.SetActive(false);
                m_SkillButtons[i].m_UILabel_Count.gameObject.SetActive(false);
                m_SkillButtons[i].m_UISprite_CoolTime.gameObject.SetActive(false);
            }
        }
    }

    public void SetPlayerHP(int nHP, int nMaxHP)
    {
        m_UILabel_HP.text = string.Format("{0}/{1}", nHP, nMaxHP);
        // Linear width between the two limits: with limits 10 and 210, 50 of 100 HP gives 200 *
        // 0.5 + 10 = 110.
        m_UISprite_HP.width = (int)((m_nGaugeHP_MaxWidth - m_nGaugeHP_MinWidth) * (float)nHP / nMaxHP) + m_nGaugeHP_MinWidth;

        if (m_bMissionPlaying)
        {
            // The warning shows below 20% and above zero, so 199 of 1000 shows it and 0 hides it,
            // and only while the mission runs.
            if (nHP < nMaxHP * 0.2f && nHP > 0)
            {
                showLowHP();
            }
            else if (m_GO_LowHP.activeSelf == true)
            {
                hideLowHP();
            }
        }
    }

    /// <summary>
    /// Heartbeat loop: restarts the warning tween, registers itself as that tween's finish callback
    /// and plays the heart sound, so it repeats each time the tween ends. It stops once the warning
    /// object is inactive, which hideLowHP arranges.
    /// </summary>
    public void OnTweenCompleteLowHP()
    {
        if (m_GO_LowHP.activeSelf == false)
            return;

        UITweener tween = m_GO_LowHP.GetComponentInChildren<UITweener>();
        if (tween != null)
        {
            tween.ResetToBeginning();
            tween.PlayForward();
            // One-shot registration means each pass adds one callback, and callbacks do not pile
            // up.
            EventDelegate.Add(tween.onFinished, OnTweenCompleteLowHP, true);

            PASoundManager.Instance.PlayAuioClip_NoDucking(m_AudioClip_Heart);
        }
    }

    void showLowHP()
    {
        // Only the change from inactive to active starts the loop and the ducking, so repeated HP
        // updates under 20% don't stack them.
        if (m_GO_LowHP.activeSelf == false)
        {
            m_GO_LowHP.SetActive(true);

            OnTweenCompleteLowHP();
            PASoundManager.Instance.StartDucking_Heart();
        }
    }

    void hideLowHP()
    {
        if (m_GO_LowHP.activeSelf == true)
        {
            UITweener tween = m_GO_LowHP.GetComponentInChildren<UITweener>();
            if (tween != null)
            {
                // A disabled tween no longer advances, so it fires no further finish callback.
                tween.enabled = false;
            }
            m_GO_LowHP.SetActive(false);
            // Pairs with StartDucking_Heart in showLowHP; both sit behind the active check so they
            // stay balanced.
            PASoundManager.Instance.FinishDucking_Heart();
        }
    }

    void setRemainTime()
    {
        // 게이지 표시.
        int nMin = (int)(m_fRemainTime / 60.0f);
        // Splits the seconds: 75.4 gives 1 minute and 15 seconds, shown as 01:15.
        int nSec = (int)(m_fRemainTime - (nMin * 60));
		// Hundredths of the current second; at 12.5 seconds the label reads 00:12:50 in the
		// last-20-seconds format.
		int nMilisec = (int)((m_fRemainTime - (int)(m_fRemainTime)) * 100);
		if (m_fRemainTime > 20.0f)
		{
			m_UILabel_Time.text = string.Format( "{0:00}:{1:00}", nMin, nSec );
		}
		else
		{
			m_UILabel_Time.text = string.Format( "{0:00}:{1:00}:{2:00}", nMin, nSec, nMilisec );
		}

        // Fraction of time left; 45 of 90 seconds puts the bar halfway between its minimum and
        // maximum widths.
        float fRate = m_fRemainTime / this.m_fTotalPlayTime;
        m_UISprite_Time.width = (int)((m_nGaugeTime_MaxWidth - m_nGaugeTime_MinWidth) * fRate) + m_nGaugeTime_MinWidth;

		// Above 20 seconds the warning sprite is hidden and the normal colour used; at 20 or below
		// the warning and hurry-up colour appear.
		if (m_fRemainTime > 20.0f)
		{
			m_UISprite_Time_HurryUp.gameObject.SetActive(false);
			m_UILabel_Time.color = m_Color_TimeRemain_Normal;
		}
		else
		{
			m_UISprite_Time_HurryUp.gameObject.SetActive(true);
			m_UILabel_Time.color = m_Color_TimeRemain_HurryUp;
		}
	}

    #endregion

    #region Auto mode
    /// <summary>
    /// Only stores the value; it reaches the player controller when StartUI calls setAutoMode.
    /// </summary>
    public void OnAutoModeUserSettingLoaded(bool bAutoMode)
    {
        m_bAutoMode = bAutoMode;
    }

    void toggleAutoMode()
    {
        setAutoMode(!m_bAutoMode);
    }

    /// <summary>
    /// Keeps the field, the player's controller and the on indicator in step; showResultWindow
    /// sends this field to be saved.
    /// </summary>
    void setAutoMode(bool bAutoMode)
    {
        m_bAutoMode = bAutoMode;
		LMHBattle.Instance.GetBossModePlayer().GetController().SetAutoMode(bAutoMode);
        if(bAutoMode)
        {
            m_GO_AutoModeOn.SetActive(true);
        }
        else
        {
            m_GO_AutoModeOn.SetActive(false);   
        }
    }
    #endregion

    /// <summary>
    /// Getter and setter for the last boss stage id, which starts at 1; nothing else in this
    /// component reads it.
    /// </summary>
    public uint GetLatestBossStageUserSetting()
    {
        return m_uiLatestBossStageID;
    }

    public void ChangeLatestBossStageUserSetting(uint uiLatestBossStageID)
    {
        m_uiLatestBossStageID = uiLatestBossStageID;
    }

    /// <summary>
    /// True only while the mission clock is running.
    /// </summary>
    public bool IsMissionPlaying()
    {
        return m_bMissionPlaying;
    }

    #region Fever
    /// <summary>
    /// Central switch for fever visuals and the player's fever status; none and ready clear the
    /// status, fever sets it.
    /// </summary>
    void setFeverState(eFeverState feverState)
    {
        m_FeverState = feverState;
        switch (m_FeverState)
        {
            case eFeverState.none:
                setFeverGauge(0.0f);
                m_UISprite_FeverActivate.gameObject.SetActive(false);
                m_GO_FeverActivation.SetActive(false);
                m_Tween_FeverText.gameObject.SetActive(false);
                LMHBattle.Instance.GetBossModePlayer().CharacterStatus.SetFever(false);
                break;
            case eFeverState.ready:
                // Entering ready empties the gauge display; readiness is shown instead by the
                // activation frames that Update steps through, starting from a blank sprite.
                setFeverGauge(0.0f);
                m_UISprite_FeverActivate.gameObject.SetActive(true);
                m_UISprite_FeverActivate.spriteName = string.Empty;
                m_GO_FeverActivation.SetActive(false);
                m_Tween_FeverText.gameObject.SetActive(false);
                LMHBattle.Instance.GetBossModePlayer().CharacterStatus.SetFever(false);
                m_fFeverReadyTime = 0.0f;

                PASoundManager.Instance.PlayAuioClip(m_AudioClip_FeverFull);
                break;
            case eFeverState.fever:
                // Fever starts from a full gauge, which Update then drains.
                setFeverGauge(1.0f);
                m_UISprite_FeverActivate.gameObject.SetActive(false);
                m_GO_FeverActivation.SetActive(false);
                m_Tween_FeverText.gameObject.SetActive(true);
                m_Tween_FeverText.ResetToBeginning();
                m_Tween_FeverText.PlayForward();
                LMHBattle.Instance.GetBossModePlayer().CharacterStatus.SetFever(true);

                PASoundManager.Instance.PlayAuioClip(m_AudioClip_FeverStart);
                break;
        }
    }

    void setFeverGauge(float fFever)
    {
        m_fFever = fFever;
        // Maps 0 to 1 onto the pixel heights; with 6 and 98, a value of 0.5 gives 6 + 46 = 52.
        m_UISprite_FeverGauge.height = m_MinHeightFeverGauge + (int)((m_MaxHeightFeverGauge - m_MinHeightFeverGauge) * m_fFever);
    }

    public void AddFeverGauge(float fAddFever)
    {
        // The gauge only charges in the none state; gains during ready or fever are dropped.
        if (m_FeverState == eFeverState.none)
        {
            m_fFever += fAddFever;
            if (m_fFever >= 1.0f)
            {
                m_fFever = 1.0f;
                // setFeverState(ready) sets m_fFever back to 0, so the next line draws an empty
                // gauge, not a full one.
                setFeverState(eFeverState.ready);
            }
            setFeverGauge(m_fFever);
        }
    }

    void onFeverButtonClick()
    {
        // A dead player cannot start fever; the ready state is kept for later.
        if (LMHBattle.Instance.GetBossModePlayer().IsDead())
            return;

        if (m_FeverState == eFeverState.ready)
        {
            setFeverState(eFeverState.fever);
        }
    }
    #endregion

    /// <summary>
    /// Marks the button as selected while a chase skill runs; the end handler clears the mark and
    /// picks the colour from IsEnabled.
    /// </summary>
    public void OnBeginPlayerChaseSkill(int nSkillIdx)
    {
        m_SkillButtons[nSkillIdx].m_UISprite_Button.color = Color.white;
        m_SkillButtons[nSkillIdx].m_UISprite_Select.alpha = 1.0f;
    }
    public void OnEndPlayerChaseSkill(int nSkillIdx)
    {
        m_SkillButtons[nSkillIdx].m_UISprite_Select.alpha = 0.0f;
        if (m_SkillButtons[nSkillIdx].IsEnabled)
            m_SkillButtons[nSkillIdx].m_UISprite_Button.color = Color.white;
        else
            m_SkillButtons[nSkillIdx].m_UISprite_Button.color = Color.gray;
    }
    public void DisableSkillButton(int nSkillIdx)
    {
        // Indexes of 3 or more are ignored.
        if (nSkillIdx >= 3)
            return;
        m_SkillButtons[nSkillIdx].IsEnabled = false;
        m_SkillButtons[nSkillIdx].m_UISprite_Button.color = Color.gray;
        m_SkillButtons[nSkillIdx].m_UISprite_Select.alpha = 0.0f;
    }
    /// <summary>
    /// Also clears any selection mark; setPlayerSkillLabel calls this for every slot on StartUI.
    /// </summary>
    public void EnableSkillButton(int nSkillIdx)
    {
        if (nSkillIdx >= 3)
            return;
        m_SkillButtons[nSkillIdx].IsEnabled = true;
        m_SkillButtons[nSkillIdx].m_UISprite_Button.color = Color.white;
        m_SkillButtons[nSkillIdx].m_UISprite_Select.alpha = 0.0f;
    }

    /// <summary>
    /// Dispatches by the sender GameObject's name, so these strings must match the scene's button
    /// names exactly; other names do nothing.
    /// </summary>
    private void OnButtonClick(GameObject sender)
    {
        switch (sender.name)
        {
            case "Button_Skill_1":
                playerUseSkill(0);
                break;
            case "Button_Skill_2":
                playerUseSkill(1);
                break;
            case "Button_Skill_3":
                playerUseSkill(2);
                break;
            case "Button_Auto":
                toggleAutoMode();
			    break;

            case "Button_Target":
                // Target switching is handed straight to the player's controller.
                LMHBattle.Instance.GetBossModePlayer().GetController().ChangeTarget();
                break;
            case "Button_Fever":
                onFeverButtonClick();
                break;
            case "Button_Exit":
                onQuitButtonClick();
                break;
            case "Button_Result_Ok":
                // The dim background is hidden before returning to normal battle.
                m_BlackBg.SetActive(false);
                LMHSceneGame.Instance.ChangeGameMode(LMHSceneGame.eGameMode.Battle_Normal);
                break;
            case "Button_Result_Retry":
                m_BlackBg.SetActive(false);
                // The replay request is made before the switch to boss-ready mode.
                LMHSubSceneGameUI.Instance.m_BossModeReady.DoReplayBoss();
                LMHSceneGame.Instance.ChangeGameMode(LMHSceneGame.eGameMode.BossModeReady);
                break;

            case "Button_DebugChangeSkill_1":
                debugMakeStunToPlayer();
                break;
            case "Button_DebugChangeSkill_2":
                break;
            case "Button_DebugChangeSkill_3":
                break;
            case "Button_BossModeExit":
                // Leaves boss mode at once, without the quit confirmation or a finish request.
                LMHSceneGame.Instance.ChangeGameMode(LMHSceneGame.eGameMode.Battle_Normal);
                break;
        }
    }

    /// <summary>
    /// Builds a stun condition with probability 1.0 and a 10-second timer and applies it to the
    /// boss-mode player through a buff-only skill instance.
    /// </summary>
    void debugMakeStunToPlayer()
    {
        LMHSkillInstance_BuffOnly buff = new LMHSkillInstance_BuffOnly();

        NorvoNix.cConditionData conditionData = new NorvoNix.cConditionData();
        conditionData.m_CONDITION = NorvoNix.eCondition.Stun;
        conditionData.m_CONDITION_PROB = 1.0f;
        conditionData.m_CONDITION_VALUE = 0.0f;
        conditionData.m_TIMER = 10.0f;

        buff.StartSkillInstant(LMHBattle.Instance.GetBossModePlayer(), conditionData, 29);
    }

    /// <summary>
    /// Shows the start banner from its first frame and plays the message sound now and again 1.5
    /// seconds later; OnFinishedStartMission must run when the banner ends to start the mission.
    /// </summary>
    private void showStartMission()
    {
        m_Tween_MissionStart.gameObject.SetActive(true);
        m_Tween_MissionStart.ResetToBeginning();
        m_Tween_MissionStart.PlayForward();

        PASoundManager.Instance.PlayAuioClip(m_AudioClip_MissionMessage);
        PASoundManager.Instance.PlayAuioClipDelay(m_AudioClip_MissionMessage, 1.5f);
    }

    /// <summary>
    /// Starts the clock in Update and lets deaths and the boss kill count toward the mission.
    /// </summary>
    public void OnFinishedStartMission()
    {
        m_bMissionPlaying = true;
        m_Tween_MissionStart.gameObject.SetActive(false);
    }

    /// <summary>
    /// The marker is always removed, but a boss kill only counts as a win while the mission is
    /// playing, so a kill before the start banner finishes or after the battle ends is not a win.
    /// </summary>
    public void OnBossDead()
    {
        m_BossMonster = null;
        m_UISprite_BossNavi.gameObject.SetActive(false);

        // 보스 사망으로 미션 클리어.
        if (m_bMissionPlaying)
        {
            m_bMissionWin = true;
            showMissionClear();
        }
    }

    #region 보스 문제 처리
    void processBossNavi()
    {
        if (m_BossMonster == null)
            return;

        // 상대적 거리.
        Vector3 vecRelativeNavi = m_BossMonster.GetPosition();
        // The boss's map y is scaled by the aspect ratio and the animation's body offset added,
        // and the player's y is scaled the same way before subtracting.
        vecRelativeNavi.y *= LMHBattle.m_fMapAspectRatio;
        vecRelativeNavi.y += m_BossMonster.GetAnimation().GetBodyPos();
        Vector3 vecPlayer = LMHBattle.Instance.GetBossModePlayer().GetPosition();
        vecPlayer.y *= LMHBattle.m_fMapAspectRatio;
        // Offset times 1.5; a boss 200 units to the right gives x = 300, still inside the 330
        // limit.
        vecRelativeNavi = vecRelativeNavi - vecPlayer;
        vecRelativeNavi *= 1.5f;

        // 모니터에 보스가 가시거리에 있으면 해당 위치에 표시.
        if (vecRelativeNavi.x <= m_fBossNaveMaxX && vecRelativeNavi.x >= -m_fBossNaveMaxX
            && vecRelativeNavi.y <= m_fBossNaveMaxY && vecRelativeNavi.y >= -m_fBossNaveMaxY)
        {
            // In view: the marker sits at the offset and its alpha tween starts from 0.2.
            this.m_UISprite_BossNavi.transform.localPosition = vecRelativeNavi;
            m_TweenAlpha_BossNavi.from = 0.2f;
            return;
        }

        // 모니터 바깥에 있으면 모니터 안에다 그린다.
        float fLocalAngle = Mathf.Atan2(vecRelativeNavi.y, vecRelativeNavi.x);
        // 오른쪽 위부터 up, left, down right로 좌표 사분면 구성.
        float fLocalAngle1 = Mathf.Atan2(m_fBossNaveMaxY, m_fBossNaveMaxX); // PI/2보다 작은 값.
        // The corner angles split the box edges: atan2(300, 330) is about 0.74 radians, so angles
        // within ±0.74 hit the right edge, 0.74 to π − 0.74 the top, the mirrored range the bottom
        // and the rest the left.
        float fLocalAngle2 = Mathf.PI - fLocalAngle1; // PI/2보다 큰 값.
        float fMinusLocalAngle1 = -fLocalAngle1;
        float fMinusLocalAngle2 = -fLocalAngle2;

        // Each branch slides the point along its ray to the chosen edge. An offset of (660, 150)
        // has angle about 0.22, the right edge, giving x = 330 and y = 150 * 330 / 660 = 75.
        if (fLocalAngle >= fMinusLocalAngle2 && fLocalAngle < fMinusLocalAngle1)
        {
            // Bottom edge: y is negative here, so -300 / y is positive and x keeps its sign.
            vecRelativeNavi.x = vecRelativeNavi.x * -m_fBossNaveMaxY / vecRelativeNavi.y;
            vecRelativeNavi.y = -m_fBossNaveMaxY;
        }
        else if (fLocalAngle >= fMinusLocalAngle1 && fLocalAngle < fLocalAngle1)
        {
            vecRelativeNavi.y = vecRelativeNavi.y * m_fBossNaveMaxX / vecRelativeNavi.x;
            vecRelativeNavi.x = m_fBossNaveMaxX;
        }
        else if (fLocalAngle >= fLocalAngle1 && fLocalAngle < fLocalAngle2)
        {
            vecRelativeNavi.x = vecRelativeNavi.x * m_fBossNaveMaxY / vecRelativeNavi.y;
            vecRelativeNavi.y = m_fBossNaveMaxY;
        }
        else
        {
            // Left edge, including angles near ±π where Atan2 wraps around.
            vecRelativeNavi.y = vecRelativeNavi.y * -m_fBossNaveMaxX / vecRelativeNavi.x;
            vecRelativeNavi.x = -m_fBossNaveMaxX;
        }
        this.m_UISprite_BossNavi.transform.localPosition = vecRelativeNavi;
        // Markers pinned to the edge start their alpha tween at 0.8 instead of 0.2.
        m_TweenAlpha_BossNavi.from = 0.8f;
    }
    #endregion

	/// <summary>
	/// Only shows the banner and sound; the mission keeps running and the result comes later.
	/// </summary>
	private void showMissionClear()
	{
		m_Tween_MissionClear.gameObject.SetActive(true);
		m_Tween_MissionClear.ResetToBeginning();
		m_Tween_MissionClear.PlayForward();

        PASoundManager.Instance.PlayAuioClip(m_AudioClip_MissionMessage);
        PASoundManager.Instance.PlayAuioClipDelay(m_AudioClip_MissionMessage, 1.5f);
    }

	/// <summary>
	/// Hides the banner only; the result is not opened from here.
	/// </summary>
	public void OnFinishedMissionClear()
	{
		m_Tween_MissionClear.gameObject.SetActive(false);
	}

	private void showMissionFail()
	{
        // Ends the mission as a loss; the result flow starts when OnFinishedMissionFail runs after
        // the banner.
        m_bMissionPlaying = false;
        m_bMissionWin   = false;
		m_Tween_MissionFail.gameObject.SetActive(true);
		m_Tween_MissionFail.ResetToBeginning();
		m_Tween_MissionFail.PlayForward();

        PASoundManager.Instance.PlayAuioClip(m_AudioClip_MissionMessage);
        PASoundManager.Instance.PlayAuioClipDelay(m_AudioClip_MissionMessage, 1.5f);
    }

	public void OnFinishedMissionFail()
	{
		m_Tween_MissionFail.gameObject.SetActive(false);
        showResultWindow();
    }

    /// <summary>
    /// Picks the confirmation text for three cases: no boss win, a boss win with the kill mission
    /// short, or both done. Confirming runs showResultWindow, the same end path as a normal finish.
    /// </summary>
    void onQuitButtonClick()
    {
        string strText;
        if (m_bMissionWin == false)
            strText = PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "Confirm_BossQuit_NotWin");
        else if (m_nMissionMonsterCount < m_nMissionMonsterMaxCount)
            strText = PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "Confirm_BossQuit_NotMissionComplete");
        else
            strText = PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "Confirm_BossQuit");

        PAGlobalUI.Instance.m_Messagebox.ShowMessageBox();
        PAGlobalUI.Instance.m_Messagebox.SetMessage(strText);
        PAGlobalUI.Instance.m_Messagebox.SetTwoButtonMode( PADataManager.Instance.GetText( PADataManager.PADataType.CommonText, "Cancel" )
                                                         , PADataManager.Instance.GetText( PADataManager.PADataType.CommonText, "Ok" )
                                                         , null, showResultWindow );
    }

    /// <summary>
    /// First step of the end sequence: closes open message boxes, stops the mission and warning,
    /// then saves the auto-mode setting; the finish request is only sent from that save's callback,
    /// OnSaveUserSettingComplete.
    /// </summary>
    private void showResultWindow()
    {
        PAGlobalUI.Instance.CloseAllMessageBox();
        

        m_bMissionPlaying = false;
        hideLowHP();

        // 자동모드 셋팅 저장.
        PANetwork.Instance.GetUserSettingNetwork().DoRequestSaveUserSetting_AutoMode(m_bAutoMode, OnSaveUserSettingComplete);
    }

    /// <summary>
    /// Ghost accounts use a separate finish request and handler; both send m_bMissionWin as the
    /// outcome.
    /// </summary>
    private void OnSaveUserSettingComplete()
    {
		if (PAGameDataManager.instance.GetCurrentAccount().IsGhostUser() == false)
		{
			PANetwork.Instance.GetBossStageNetwork().DoRequestFinishBossStage(m_bMissionWin, OnFinishBossStageComplete);
        }
        else
        {
			PANetwork.Instance.GetBossStageNetwork().DoRequestGhostFinishBossStage(m_bMissionWin, OnGhostFinishBossStageComplete);
        }
	}

	private void OnFinishBossStageComplete(ARCACLIENT_FINISH_BOSS_STAGE_ACK_PACKET ackPacket)
	{
		// Hunting points from the reply are added to the battle and the account grade replaced
		// before the popup opens.
		LMHBattle.Instance.AddAdditionalHuntingPoint(ackPacket.reward.hunting_point);
		LMHBattle.Instance.ResetAccountGrade(ackPacket.account_grade);

		// 배틀 종료.
		Debug.Log("OnFinishBossStageComplete result = " + ackPacket.result);
		Debug.Log("OnFinishBossStageComplete account_exp = " + ackPacket.reward.account_exp);
		Debug.Log("OnFinishBossStageComplete hunting_point = " + ackPacket.reward.hunting_point);
		Debug.Log("OnFinishBossStageComplete crystal = " + ackPacket.reward.crystal);
		Debug.Log("OnFinishBossStageComplete bonus_crystal = " + ackPacket.reward.bonus_crystal);
		int n = 0;
		foreach (ItemInfo itemInfo in ackPacket.reward.item)
		{
			Debug.Log("OnFinishBossStageComplete item[" + n + "]   name_id = " + itemInfo.name_id + "   amount = " + itemInfo.amount);
			++n;

			// Items of type Item are added to the inventory; any other type changes the amount of
			// an existing supply entry.
			if (itemInfo.inventory_type == ItemInfo.eInventoryType.Item)
			{
				// 가방에 아이템 추가.
                PAGameDataManager.instance.GetCurrentAccount().AccountInventory.AddItem(itemInfo);
			}
			else // 보급상자.
			{
				// 가방에서 해당 아이템 수정.
                PAGameDataManager.instance.GetCurrentAccount().AccountInventory.ChangeSupplyItemData_AddAmount(itemInfo);
			}
		}

		// The crystal total is only overwritten when the reply carries it.
		if (ackPacket.crystalsSpecified)
		{
			// 크리스탈 갱신.
			PAGameDataManager.instance.GetCurrentAccount().SetAccountCrystal(ackPacket.crystals);
		}

		// From here the back button confirms the result and death or respawn events are ignored.
		m_bInResultMode = true;
		// Reward values go in as received; showPopUpResult divides the hunting points by 100 for
		// display.
		showPopUpResult(ackPacket.reward.hunting_point, ackPacket.reward.account_exp, ackPacket.reward.crystal, ackPacket.reward.bonus_crystal, ackPacket.reward.item);
	}

	private void OnGhostFinishBossStageComplete(ARCACLIENT_GHOST_FINISH_BOSS_STAGE_ACK_PACKET ackPacket)
	{
		// Changes the account grade but adds no hunting points to the battle; inventory and
		// crystals are handled as in the normal handler.
		LMHBattle.Instance.ResetAccountGrade(ackPacket.account_grade);

		// 배틀 종료.
		Debug.Log("OnGhostFinishBossStageComplete result = " + ackPacket.result);
		Debug.Log("OnGhostFinishBossStageComplete account_exp = " + ackPacket.reward.account_exp);
		Debug.Log("OnGhostFinishBossStageComplete hunting_point = " + ackPacket.reward.hunting_point);
		Debug.Log("OnGhostFinishBossStageComplete crystal = " + ackPacket.reward.crystal);
		Debug.Log("OnGhostFinishBossStageComplete bonus_crystal = " + ackPacket.reward.bonus_crystal);
		int n = 0;
		foreach (ItemInfo itemInfo in ackPacket.reward.item)
		{
			Debug.Log("OnGhostFinishBossStageComplete item[" + n + "]   name_id = " + itemInfo.name_id + "   amount = " + itemInfo.amount);
			++n;

			if (itemInfo.inventory_type == ItemInfo.eInventoryType.Item)
			{
				// 가방에 아이템 추가.
                PAGameDataManager.instance.GetCurrentAccount().AccountInventory.AddItem(itemInfo);

				if (itemInfo.option_codeSpecified)
				{
					Debug.Log("OnGhostFinishBossStageComplete itemInfo.option_code = " + itemInfo.option_code);
				}
				if (itemInfo.option_valueSpecified)
				{
					Debug.Log("OnGhostFinishBossStageComplete itemInfo.option_value = " + itemInfo.option_value);
				}
			}
			else // 보급상자.
			{
				// 가방에서 해당 아이템 수정.
                PAGameDataManager.instance.GetCurrentAccount().AccountInventory.ChangeSupplyItemData_AddAmount(itemInfo);
			}
		}

		if (ackPacket.crystalsSpecified)
		{
			// 크리스탈 갱신.
			PAGameDataManager.instance.GetCurrentAccount().SetAccountCrystal(ackPacket.crystals);
		}

		m_bInResultMode = true;
		showPopUpResult(ackPacket.reward.hunting_point, ackPacket.reward.account_exp, ackPacket.reward.crystal, ackPacket.reward.bonus_crystal, ackPacket.reward.item);
    }

    /// <summary>
    /// Opens the reward popup with made-up data: the fixed items for counts 1 to 3, then one item
    /// with a random id for each further count, and 99999 for every value.
    /// </summary>
    public void ShowTestResult(int nNum)
    {
        // 사냥포인트, 머니, 결정, 아이템
        List<ItemInfo> itemList = new List<ItemInfo>();
        if (nNum > 0)
        {
            ItemInfo itemInfo1 = new ItemInfo();
            itemInfo1.name_id = 10000;
            itemInfo1.amount = 5;
            itemList.Add(itemInfo1);
        }
        if (nNum > 1)
        {
            ItemInfo itemInfo2 = new ItemInfo();
            itemInfo2.name_id = 10002;
            itemInfo2.amount = 9;
            itemList.Add(itemInfo2);
        }
        if (nNum > 2)
        {
            ItemInfo itemInfo3 = new ItemInfo();
            itemInfo3.name_id = 20000;
            itemInfo3.amount = 32;
            itemList.Add(itemInfo3);
        }
        for (int i = 3; i < nNum; ++i)
        {
            ItemInfo itemInfo = new ItemInfo();
            // The int form of Random.Range excludes its upper bound, so the id is 1 to 8.
            itemInfo.name_id = (uint)Random.Range(1, 9);
            itemInfo.amount = 1;
            itemList.Add(itemInfo);
        }
        showPopUpResult(99999, 99999, 99999, 99999, itemList);
    }

    /// <summary>
    /// Hides the warning and death overlay, dims the background and fills the reward popup; hunting
    /// points are passed divided by 100, so 99999 becomes 999, and showEmitter is handed over as
    /// the callback.
    /// </summary>
    void showPopUpResult(ulong tam, ulong exp, ulong crystal, ulong bonusCrystal, List<ItemInfo> itemList)
	{
        LMHBattle.Instance.OnCompleteToastMessage();

		hideLowHP();
        m_GO_PlayerDead.SetActive(false);

        m_BlackBg.SetActive(true);
        LMHBattleUI_BattleReward cBattleUI_BattleReward = m_GO_PopUp_Result.gameObject.GetComponent<LMHBattleUI_BattleReward>();
        if (cBattleUI_BattleReward != null)
            cBattleUI_BattleReward.Initialize(tam / 100, exp, crystal, bonusCrystal, itemList, showEmitter);
	}

	void showEmitter()
	{
		// A win adds a new emitter and plays the Success1 track; otherwise Success2 plays.
		if (m_bMissionWin)
		{
			// 새 앨범 나왔다고 알려준다.
            LMHBattle.Instance.MakeNewEmitter2();

            // 성공의 노래.
            PASoundManager.Instance.ChangeBgm(PASoundManager.eBgmType.Success1);
		}
		else
		{
			// 실패의 노래.
            PASoundManager.Instance.ChangeBgm(PASoundManager.eBgmType.Success2);
        }
	}

    /// <summary>
    /// Tests a position against an 800 by 1700 box around the player: x within 400 either side and
    /// y within 850 after the position's y is scaled by the map aspect ratio; Rect.Contains uses
    /// only x and y and excludes the right and top edges.
    /// </summary>
    bool isInScreen(Vector3 vecPlayer, Vector3 vecPos)
    {
        vecPos.y *= LMHBattle.m_fMapAspectRatio;
        Rect checkRect = new Rect(vecPlayer.x - 400.0f, vecPlayer.y - 850.0f, 800.0f, 1700.0f);
        return checkRect.Contains(vecPos);
    }
    /// <summary>
    /// Full pass: enemies inside the box are activated and those outside deactivated.
    /// </summary>
    public void ShowAndHideMonsters()
    {
        Vector3 vecPlayer = LMHBattle.Instance.GetBossModePlayer().GetPosition();
        LMHCharacter character;
        for (int i = 0; i < LMHBattle.Instance.EnemyCharacters.Count; ++i)
        {
            character = LMHBattle.Instance.EnemyCharacters[i];
            if (isInScreen(vecPlayer, character.GetPosition()) == true)
            {
                character.gameObject.SetActive(true);
            }
            else
            {
                character.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Per-frame pass that only activates enemies entering the box and hides none; hiding takes
    /// ShowAndHideMonsters.
    /// </summary>
    void checkShowMonster()
    {
        Vector3 vecPlayer = LMHBattle.Instance.GetBossModePlayer().GetPosition();
        LMHCharacter character;
        for (int i=0; i<LMHBattle.Instance.EnemyCharacters.Count; ++i)
        {
            character = LMHBattle.Instance.EnemyCharacters[i];
            if (character.gameObject.activeSelf == false && isInScreen(vecPlayer, character.GetPosition()) == true)
            {
                character.gameObject.SetActive(true);
            }
        }
    }


	#region Mission
    // 상대방(엑스트라)이 랜덤으로 뽑힌다.

    public void MakeBattleMission()
    {
        // 같은 이름의 몬스터중에서 일정 수를 잡으면 클리어.
        LMHCharacter missionMonster = LMHBattle.Instance.EnemyCharacters[Random.Range(0, LMHBattle.Instance.EnemyCharacters.Count)];
        // Needs a non-empty enemy list. Counts every enemy that shares the randomly picked
        // monster's internal name.
        int nTotalCount = 0;
        m_strMissionMonsterName = missionMonster.m_CharacterName;
        m_steMissionMonsterName_TEXT = missionMonster.CharacterStatus.EnemyData.GetNameText();
        for (int i = 0; i < LMHBattle.Instance.EnemyCharacters.Count; ++i)
        {
            if (LMHBattle.Instance.EnemyCharacters[i].m_CharacterName == m_strMissionMonsterName)
            {
                ++nTotalCount;
            }
        }

        Debug.Log(string.Format("nTotalCount={0} nTotalCount/5={1} nTotalCount/2={2}", nTotalCount, nTotalCount / 5, nTotalCount / 2));
        // The upper bound is exclusive, so the target lies between half and three quarters of the
        // count: 8 such enemies give 4 to 6. One enemy gives a range of 0 to 0, which the clamp
        // raises to 1.
        m_nMissionMonsterMaxCount = UnityEngine.Random.Range((int)(nTotalCount * 0.5f), (int)(nTotalCount * 0.75f) + 1);
        if (m_nMissionMonsterMaxCount < 1)
        {
            m_nMissionMonsterMaxCount = 1;
        }
        // Counting restarts and the label is refreshed.
        m_nMissionMonsterCount = 0;

        setMissionText();
    }

    public void OnMonsterDead(string strMonsterName)
    {
        // Deaths outside the mission are ignored entirely, also for the remaining-enemy count.
        if (m_bMissionPlaying == false)
            return;

        // Counting stops at the target, so addMissionMonsterCount reaches it exactly once.
        if (m_nMissionMonsterCount < m_nMissionMonsterMaxCount && m_strMissionMonsterName == strMonsterName)
        {
            addMissionMonsterCount();
        }

        // 스테이지 몬스터를 다 잡으면 완료.
        m_nRemainEnemy--;
        // Once every enemy counted in StartUI has died during the mission, the result opens even
        // with time left on the clock.
        if (m_nRemainEnemy <= 0)
        {
            showResultWindow();
        }
    }

    /// <summary>
    /// Both texts are format templates from the common text table and receive the display name, the
    /// kill count and the target in that order; the complete template is used once the count
    /// reaches the target.
    /// </summary>
    void setMissionText()
    {
        if (m_nMissionMonsterCount >= m_nMissionMonsterMaxCount)
        {
            // 완료
            m_UILabel_Mission.text = string.Format(PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "Battle_BossMission_Complete"),
                                                                                    m_steMissionMonsterName_TEXT,
                                                                                    m_nMissionMonsterCount, m_nMissionMonsterMaxCount);
        }
        else
        {
            // 실행 중
            m_UILabel_Mission.text = string.Format(PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "Battle_BossMission"),
                                                                                    m_steMissionMonsterName_TEXT,
                                                                                    m_nMissionMonsterCount, m_nMissionMonsterMaxCount);
        }
    }

    void addMissionMonsterCount()
    {
        m_nMissionMonsterCount++;
        // Reached once per mission because of the cap in OnMonsterDead, so the completion reward
        // is added once.
        if (m_nMissionMonsterCount >= m_nMissionMonsterMaxCount)
        {
            // 미션 완료!!
            PANetwork.Instance.GetBossStageNetwork().AddReward_MissionComplete();
        }

        setMissionText();
    }
    #endregion

    #region Player Dead
    /// <summary>
    /// Takes the seconds left until respawn: the first call shows the overlay and Fail music, each
    /// call writes the whole seconds, and the tick plays once per change, so 2.9 and 2.1 both show
    /// 2 and only the first of them ticks after 3.
    /// </summary>
    public void SetPlayerDead(float fTime)
    {
        // The death overlay stays hidden once the result reply has arrived.
        if (m_bInResultMode)
            return;

        if (m_GO_LowHP.activeSelf == true)
            hideLowHP();

        if (m_GO_PlayerDead.activeSelf == false)
        {
            m_GO_PlayerDead.SetActive(true);
            PASoundManager.Instance.ChangeBgm(PASoundManager.eBgmType.Fail);
        }
        m_UILabel_DeadRespawnTime.text = ((int)fTime).ToString();

        if (m_nDeadCount != (int)fTime)
        {
            m_nDeadCount = (int)fTime;
            PASoundManager.Instance.PlayAuioClip(m_AudioClip_DeadCount);
        }
    }

    /// <summary>
    /// Hides the overlay and restores the Battle music, unless the result is already showing.
    /// </summary>
    public void PlayerRespawned()
    {
        if (m_bInResultMode)
            return;

        m_GO_PlayerDead.SetActive(false);
        PASoundManager.Instance.ChangeBgm(PASoundManager.eBgmType.Battle);
    }
    #endregion

    #region Reward
    // 보상.
    public GameObject m_GO_RewardTam;
    public UILabel m_UILabel_RewardTam;
    public GameObject m_GO_RewardCrystal;
    public UILabel m_UILabel_RewardCrystal;
    public GameObject m_GO_RewardItem;
    public UILabel m_UILabel_RewardItem;

    // 보상.
    private int m_nRewardTam;
	private int m_nRewardCrystal;
	private int m_nRewardItem;
    /// <summary>
    /// For each counter: a timer running from 1 down to 0, the value shown now and the value the
    /// animation began from; the three total fields above hold the real sums.
    /// </summary>
    private float m_fRewardTam_InterpTime;
    private int m_nRewardTam_InterpShow;
    private int m_nRewardTam_InterpFrom;
    private float m_fRewardCrystal_InterpTime;
	private int m_nRewardCrystal_InterpShow;
	private int m_nRewardCrystal_InterpFrom;
    private float m_fRewardItem_InterpTime;
    private int m_nRewardItem_InterpShow;
    private int m_nRewardItem_InterpFrom;

    /// <summary>
    /// Bounces the icon: the scale starts at 1 and aims at 1.2 over 0.4 seconds, but the curve is
    /// reshaped to end at 0, reach 0.5 at 7% and dip to -0.1 at 80%, so the scale peaks near 1.1,
    /// undershoots to about 0.98 and settles back at 1.
    /// </summary>
    void doScaleTween(GameObject goTarget)
    {
        goTarget.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        TweenScale tween = TweenScale.Begin(goTarget, 0.4f, new Vector3(1.2f, 1.2f, 1.2f));
        tween.method = UITweener.Method.EaseInOut;
        tween.animationCurve.MoveKey(1, new Keyframe(1.0f, 0.0f, 1.0f, 0.0f));
        tween.animationCurve.AddKey(new Keyframe(0.07f, 0.5f, 5.3f, 5.3f));
        tween.animationCurve.AddKey(new Keyframe(0.8f, -0.1f, -0.8f, -0.8f));
    }

    void showRewards()
    {
        m_UILabel_RewardTam.text = m_nRewardTam_InterpShow.ToString();
        m_UILabel_RewardCrystal.text = m_nRewardCrystal_InterpShow.ToString();
        m_UILabel_RewardItem.text = m_nRewardItem_InterpShow.ToString();
    }

    /// <summary>
    /// The total rises at once and the counter animation restarts from the value now shown, so
    /// quick successive rewards continue from wherever the last animation was.
    /// </summary>
    public void AddRewardTam(int nTam)
    {
        doScaleTween(m_GO_RewardTam);
        m_nRewardTam += nTam;
        startInterpReward(ref m_fRewardTam_InterpTime, m_nRewardTam_InterpShow, ref m_nRewardTam_InterpFrom);
    }

    /// <summary>
    /// Same pattern for crystals.
    /// </summary>
    public void AddRewardCrystal(int nCrystal)
    {
        doScaleTween(m_GO_RewardCrystal);
        m_nRewardCrystal += nCrystal;
        startInterpReward(ref m_fRewardCrystal_InterpTime, m_nRewardCrystal_InterpShow, ref m_nRewardCrystal_InterpFrom);
    }

    /// <summary>
    /// Same pattern for items.
    /// </summary>
    public void AddRewardItem(int nItem)
    {
        doScaleTween(m_GO_RewardItem);
        m_nRewardItem += nItem;
        startInterpReward(ref m_fRewardItem_InterpTime, m_nRewardItem_InterpShow, ref m_nRewardItem_InterpFrom);
    }

    /// <summary>
    /// Advances all three counters each frame; labels are rewritten only when at least one is
    /// animating.
    /// </summary>
    void onTickReward()
    {
        bool bChanged = false;
        interpReward(ref m_fRewardTam_InterpTime, ref m_nRewardTam_InterpShow, m_nRewardTam_InterpFrom, m_nRewardTam, ref bChanged);
        interpReward(ref m_fRewardCrystal_InterpTime, ref m_nRewardCrystal_InterpShow, m_nRewardCrystal_InterpFrom, m_nRewardCrystal, ref bChanged);
        interpReward(ref m_fRewardItem_InterpTime, ref m_nRewardItem_InterpShow, m_nRewardItem_InterpFrom, m_nRewardItem, ref bChanged);

        if (bChanged)
            showRewards();
    }

    /// <summary>
    /// Starts a 0.1-second animation from the shown value; the target is read live on each tick, so
    /// later additions are picked up.
    /// </summary>
    void startInterpReward(ref float fInterpTime, int nIterpCurrent, ref int nIterpFrom)
    {
        fInterpTime = 1.0f;
        nIterpFrom = nIterpCurrent;
    }

    /// <summary>
    /// The timer drops by 10 per second, so an animation lasts 0.1 seconds. The shown value is from
    /// + (to − from) × (1 − timer): from 100 to 150 with the timer at 0.4 gives 130, and the last
    /// tick lands exactly on the target.
    /// </summary>
    void interpReward(ref float fInterpTime, ref int nIterpCurrent, int nInterpFrom, int nInterpTo, ref bool bChanged)
    {
        if (fInterpTime <= 0.0f)
            return;

        // Set even on the last tick so the final value reaches the label.
        bChanged = true;
        fInterpTime -= Time.deltaTime * 10.0f; // 0.1초에 종료.
        if (fInterpTime < 0.0f)
            fInterpTime = 0.0f;
        nIterpCurrent = (int)((nInterpTo - nInterpFrom) * (1.0f - fInterpTime)) + nInterpFrom;
    }
    #endregion
}
