/*
 * Shows a scrolling list of boss stages and a separate cell for the stage the player picked,
 * colouring each row by whether the stage can be entered now. LMHBossUI_List holds the
 * BossStageInfo list; the wrap-list base recycles row cells and calls updateItem, which makes a
 * cell fetch its stage by real index. On every frame, Update re-checks each visible cell:
 * non-ghost accounts compare the stage's required_mana_point with the last selected character's
 * DisplayManaPoint, and ghost accounts check the ghost chance count. Cells of non-ghost accounts
 * also register with the event scheduler. A Start notification carrying BOSS_STAGE data can
 * overwrite the stage's required_mana_point with an event price and switch the cell to the
 * two-number event layout. Selecting a row passes the same BossStageInfo object to the selected
 * cell, so both show the same price.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using arca;

/// <summary>
/// One boss row, also used for the enlarged selected-boss cell; it styles itself from a
/// BossStageInfo and, for non-ghost accounts, listens to the event scheduler so it can swap in an
/// event mana cost.
/// </summary>
public class LMHBossUI_Cell : LMUIWrapList_Molecule, LMHIEventObserver
{
    /// <summary>
    /// 보스 정보, 추후 컬러셰이프 아틀라스 변경을 고려하여 [ffffff] 같은 색 제어는 코드에서 처리 
    /// </summary>
    public UILabel  m_Label_BossName;		    // 보스 이름

    public UILabel  m_Label_BossStatInfo;

    /// <summary>
    /// 보스 셀 BG 컨트롤을 위한 배열 [기존 코드들을 보니 한가지 속성을 가진 스프라이트들 컨트롤은 기존 코드에서 배열이용해서함!] 
    /// </summary>
    public UISprite[]   m_Sprite_Bg;// 0: left_blue, 1: right_blue, 2: right_select_blue, 3: left_select_blue
    public UISprite     m_Sprite_BossFrame;
    public UISprite     m_Sprite_Boss;          // 보스 캐릭터 이미지
    public UISprite     m_Sprite_FrameBg;       // PAGE_Upgrade 스크립트에 참조.
    public UILabel      m_Label_Basic_MpUI_NeededMP;        // 보스 전투 조건, 마나 포인트
    public UILabel      m_Label_Reward;         // 보스 보상
    public UISprite     m_Sprite_RewardIcon;
    /// <summary>
    /// setBossInfo writes the fixed text "1" here for ghost accounts.
    /// </summary>
    public UILabel      m_Label_NeededChanceForGhostUser; // 유령 데이터인 경우 데이터 클리어에 필요한 횟수
    public UISprite     m_Sprite_Property;      // 속성 이미지
    public UISprite     m_Sprite_Feature;		// 특성 이미지

    /// <summary>
    /// 유저 데이터가 유저인 경우 ModeMP이 활성화, 유령인 경우 ModeGhost가 활성화 
    /// </summary>
    public GameObject   m_GO_ModeMP;        //거의 비슷하나 폰트 색 차이가 나서 따로뺌. child: m_GO_Basic_MpUI, m_GO_Event_MpUI
    /// <summary>
    /// Active only for ghost accounts; setBossInfo turns on exactly one of this and m_GO_ModeMP,
    /// and SetEnable restyles only the active one.
    /// </summary>
    public GameObject   m_GO_ModeGhost;
    public UILabel      m_Label_NeededSoul;      // 유령 보스 조우에 필요한 횟수
    /// <summary>
    /// Shared by both modes: shown only when the stage is enabled but mana or ghost chances are
    /// short, with text from CommonText; hidden in every other case.
    /// </summary>
    public UILabel      m_Label_MpDesc;
    /// <summary>
    /// 통상 & 이벤트 Mp UI 구성
    /// </summary>
    public GameObject   m_GO_BasicMpUI;
    public GameObject   m_GO_Event_MpUI; 
    /// <summary>
    /// Event badge: turned on when a Start notification brings boss event data, and turned off
    /// again when no entry prices this stage or when setBossInfo runs without an event.
    /// </summary>
    public GameObject   m_GO_2DSpriteEvent;
    public UILabel      m_Label_EventMpUI_BasicNeededMp;
    public UILabel      m_Label_EventMpUI_EventNeededMp;
    /// <summary>
    /// 이벤트에 따른 획득마나 변경 지식 --> 옵저버 랑 의존성 안생기게 따로 분리해서 만듬
    /// </summary>
    private bool m_isEvent = false;
    /// <summary>
    /// Only BossStageData entries from the most recent Start notification; lookups take the first
    /// entry whose Mode matches, so entry order matters.
    /// </summary>
    private List<RALTENORGameData_Event.BossStageData> m_eventDataList = new List<RALTENORGameData_Event.BossStageData>();
    /// <summary>
    /// Base cost as read from the matching event entry, shown left of the arrow; stays
    /// UNDEFINED_MANA_POINT until a lookup finds one.
    /// </summary>
    private ulong m_originManaPoint = RALTENORGameData_Event.BossStageData.UNDEFINED_MANA_POINT;
    /// <summary>
    /// Discounted cost from the matching entry; staying UNDEFINED_MANA_POINT after a lookup is how
    /// Receive decides that this stage keeps its normal cost and layout.
    /// </summary>
    private ulong m_eventManaPoint  = RALTENORGameData_Event.BossStageData.UNDEFINED_MANA_POINT;
    /// <summary>
    /// Label colours for the old and new cost while the stage is affordable; red and black replace
    /// them when short of mana or disabled.
    /// </summary>
    private Color m_colorOriginMp   = new Color32(63, 37, 19, 170);
    private Color m_colorEventMp    = new Color32(22, 17, 156, 255);

    /// <summary>
    /// UI 컨트롤을 위한 전역 변수
    /// </summary>
    private BossStageInfo   m_stageInfo;
    private UITweener       m_uiTweening;
    /// <summary>
    /// Last bEnable passed to SetEnable; SetSelectedBossStageInfo refuses rows where this is false.
    /// </summary>
    private bool            m_selectable;

    // 마나 포인트 표기값은 1만의 자리를 나타냄.
    private static readonly ulong MP_DISPLAY_DENOMINATOR = 10000;

    /// <summary>
    /// Only a Start notification acts; End does nothing, so an event price written into the stage
    /// info stays until something reinitialises the cell.
    /// </summary>
    void LMHIEventObserver.Receive(RALTENOREventScheduler.State state, RALTENORGameData_Event.Contents contents, List<RALTENORGameData_Event.EventData> dataList)
    {
        switch (state)
        {
            case RALTENOREventScheduler.State.Start:
                // Every content is notified, with an empty list when the event has none of it.
                if (contents == RALTENORGameData_Event.Contents.BOSS_STAGE && dataList.Count > 0)
                {
                    // Ghost accounts are checked again here as well, so they never take on event
                    // pricing.
                    if (!PAGameDataManager.instance.GetCurrentAccount().IsGhostUser())
                    {
                        m_isEvent = true;
                        m_GO_2DSpriteEvent.SetActive(true);
                        // The list is cleared before adding, so a repeated Start notification
                        // replaces the entries instead of stacking duplicates behind the first
                        // match.
                        clearEventData();
                        foreach(var d in dataList)
                        {
                            addEventData(d);
                        }

                        // Both lookups key on the stage's level and boss_stage_id, not on
                        // required_mana_point, so they read the same entry before and after the
                        // cost is overwritten below.
                        updateBasicManaPoint();
                        updateEventManaPoint();
                        // A stage that no event entry prices keeps its base cost and display.
                        if (m_eventManaPoint == RALTENORGameData_Event.BossStageData.UNDEFINED_MANA_POINT)
                        {
                            // Resets m_isEvent and the list so that SetEnable and setBossInfo
                            // treat the cell as a normal one; the break then leaves the switch
                            // with the basic MP layout untouched.
                            initEventDatas();
                            m_GO_2DSpriteEvent.SetActive(false);
                            break;
                        }
                        // Writes the event cost into the shared BossStageInfo, so updateBossList
                        // judges affordability against the discounted price, and the selected cell
                        // holding the same object sees it too.
                        updateNeededManaPointToEventPoint();
                        // With an original cost of 300000 and an event cost of 200000, the labels
                        // read "30 →" and "20".
                        updatetMpUIGroupToEventUI();
                    }
                }
                break;
            case RALTENOREventScheduler.State.End:
                break;
        }
    }
    /// <summary>
    /// 외부에서 변수가 정보 컨트롤
    /// </summary>
    public BossStageInfo BossStageInfo
    {
        get { return m_stageInfo; }
    }
    public bool Selectable
    {
        get { return m_selectable; }
    }

    /// <summary>
    /// Called by the wrap list through updateItem; it reads the stage at realIdx from the owner's
    /// LMHBossUI_List, and if the owner lacks that component the cell keeps whatever it showed
    /// before.
    /// </summary>
    public override void Initialize( LMUIWrapList owner, int realIdx )
    {
        base.Initialize(owner, realIdx);

        LMHBossUI_List compBossUI = owner.gameObject.GetComponent<LMHBossUI_List>();
        if (compBossUI != null)
        {
            Initialize(compBossUI.StageInfoList[realIdx]);
        }
    }
    /// <summary>
    /// Also called directly for the selected cell; a null stage returns at once without activating
    /// the object.
    /// </summary>
    public void Initialize(BossStageInfo bossStageInfo)
    {
        if (bossStageInfo == null)
            return;

        gameObject.SetActive(true);

        m_stageInfo = bossStageInfo;

        if (!PAGameDataManager.instance.GetCurrentAccount().IsGhostUser())
        {   
            // Event state is reset before attaching, so any notification that follows starts from
            // an empty list and undefined costs.
            initEventDatas();

            RALTENOREventScheduler.GetInstance().AttachToSubject(this);
            RALTENOREventScheduler.GetInstance().RequestNotify(this);
            Debug.Log("LMHGameUI_BossCell - AttachToSubject : bossID -" + m_stageInfo.boss_monster_id);
        }

        // Runs after the scheduler calls, so it uses m_isEvent if Receive has already set it and
        // otherwise shows the basic MP layout.
        setBossInfo();
    }

    private void initEventDatas()
    {
        m_eventDataList.Clear();
        m_isEvent = false;
        m_originManaPoint = RALTENORGameData_Event.BossStageData.UNDEFINED_MANA_POINT;
        m_eventManaPoint = RALTENORGameData_Event.BossStageData.UNDEFINED_MANA_POINT;
    }

    /// <summary>
    /// Detaches from the scheduler and drops the stage reference; the event fields are left as they
    /// are and reset at the next Initialize.
    /// </summary>
    public override void ClearMolecule()
    {
        if (!PAGameDataManager.instance.GetCurrentAccount().IsGhostUser())
        {
            RALTENOREventScheduler.GetInstance().DetachFromSubject(this);
            Debug.Log("LMHGameUI_BossCell - DetachToSubject : bossID -");
        }
        
        // With the stage reference gone, SetEnable must not be called on this cell until it is
        // initialised again, because the not-enough-mana branch reads boss_stage_level.
        m_stageInfo = null;
    }

    /// <summary>
    /// bEnable is the stage's is_enable flag and bEnoughMana is the affordability result from
    /// LMHBossUI_List; a disabled cell is dimmed and hides the warning line whatever bEnoughMana
    /// is.
    /// </summary>
    public void SetEnable(bool bEnable, bool bEnoughMana)
    {
        m_selectable = bEnable;

        if (bEnable)
        {
            m_Sprite_Bg[0].color = new Color32(0xff, 0xff, 0xff, 0xff);
            m_Sprite_Bg[1].color = new Color32(0xff, 0xff, 0xff, 0xff);
            m_Sprite_Bg[2].color = new Color32(0xff, 0xff, 0xff, 0xff);
            m_Sprite_Bg[3].color = new Color32(0xff, 0xff, 0xff, 0xff);

            m_Label_BossName.color = new Color32(0xff, 0xff, 0xff, 0xff);
            m_Sprite_BossFrame.color = new Color32(0xff, 0xff, 0xff, 0xff);
            m_Label_Reward.color = new Color32(0x2d, 0x10, 0x00, 0xff);
            m_Sprite_RewardIcon.color = new Color32(0xff, 0xff, 0xff, 0xff);

            // Only the active mode group is restyled; setBossInfo has already made exactly one of
            // the two groups active.
            if (m_GO_ModeMP.activeSelf)
            {
                m_GO_ModeMP.GetComponent<UISprite>().color = new Color32(0xff, 0xff, 0xff, 0xff);

                if (bEnoughMana)
                {
                    m_Label_Basic_MpUI_NeededMP.color = new Color32(0x41, 0x25, 0x13, 0xff);
                    m_Label_Basic_MpUI_NeededMP.effectStyle = UILabel.Effect.None;

                    // The event labels are recoloured only while event pricing is in force;
                    // otherwise their group is hidden.
                    if(m_isEvent)
                    {
                        m_Label_EventMpUI_BasicNeededMp.color = m_colorOriginMp;
                        m_Label_EventMpUI_EventNeededMp.color = m_colorEventMp;
                    }

                    m_Label_MpDesc.gameObject.SetActive(false);
                    // The MP group sits at y 7 when the warning line is hidden and at y 17 when it
                    // is shown, and the ghost group follows the same rule.
                    m_GO_ModeMP.transform.localPosition = new Vector3(m_GO_ModeMP.transform.localPosition.x
						, 7.0f, m_GO_ModeMP.transform.localPosition.z);
                }
                else
                {
                    m_Label_Basic_MpUI_NeededMP.color = new Color32(0xff, 0x00, 0x00, 0xff);
                    // On red text, Nightmare stages get a black outline while the other three
                    // levels get none; a level not listed keeps whatever effect it had.
                    switch (m_stageInfo.boss_stage_level)
                    {
                        case BossStageInfo.eBossStageLevel.Normal:
                        case BossStageInfo.eBossStageLevel.Hard:
                        case BossStageInfo.eBossStageLevel.Zephyr:
                            m_Label_Basic_MpUI_NeededMP.effectStyle = UILabel.Effect.None;
                            break;
                        case BossStageInfo.eBossStageLevel.Nightmare:
                            m_Label_Basic_MpUI_NeededMP.effectStyle = UILabel.Effect.Outline;
                            m_Label_Basic_MpUI_NeededMP.effectColor = Color.black;
                            break;
                    }

                    if(m_isEvent)
                    {
                        m_Label_EventMpUI_BasicNeededMp.color = new Color32(0xff, 0x00, 0x00, 0xff);
                        m_Label_EventMpUI_EventNeededMp.color = new Color32(0xff, 0x00, 0x00, 0xff);
                    }
                    
                    m_Label_MpDesc.gameObject.SetActive(true);
                    m_Label_MpDesc.text = PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "BossReady_NotEnoughMana");

                    m_GO_ModeMP.transform.localPosition = new Vector3(m_GO_ModeMP.transform.localPosition.x
						, 17.0f, m_GO_ModeMP.transform.localPosition.z);
                }
            }
            // Ghost mode mirrors the MP branch, but uses the soul label and the not-enough-chance
            // text.
            if (m_GO_ModeGhost.activeSelf)
            {
                m_GO_ModeGhost.GetComponent<UISprite>().color = new Color32(0xff, 0xff, 0xff, 0xff);

                if (bEnoughMana)
                {
                    m_Label_NeededSoul.color = new Color32(0x41, 0x25, 0x13, 0xff);
                    m_Label_MpDesc.gameObject.SetActive(false);

                    m_GO_ModeGhost.transform.localPosition = new Vector3(m_GO_ModeGhost.transform.localPosition.x
						, 7.0f, m_GO_ModeGhost.transform.localPosition.z);
                }
                else
                {
                    m_Label_NeededSoul.color = new Color32(0xff, 0x00, 0x00, 0xff);
                    m_Label_MpDesc.gameObject.SetActive(true);
                    m_Label_MpDesc.text = PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "BossReady_NotEnoughChance");
					m_GO_ModeGhost.transform.localPosition = new Vector3(m_GO_ModeGhost.transform.localPosition.x
						, 17.0f, m_GO_ModeGhost.transform.localPosition.z);
                }
            }
        }
        else
        {
            // Disabled rows grey out: the two left and right bars get dark grey, the two selected
            // bars a lighter grey, and text and icons get partial alpha.
            m_Sprite_Bg[0].color = new Color32(0x40, 0x40, 0x40, 0xff);
            m_Sprite_Bg[1].color = new Color32(0x40, 0x40, 0x40, 0xff);
            m_Sprite_Bg[2].color = new Color32(0x8e, 0x8e, 0x8e, 0xff);
            m_Sprite_Bg[3].color = new Color32(0x8e, 0x8e, 0x8e, 0xff);

            m_Label_BossName.color = new Color32(0x00, 0x00, 0x00, 0x87);
            m_Sprite_BossFrame.color = new Color32(0xff, 0xff, 0xff, 0x9b);

            m_Label_Reward.color = new Color32(0x00, 0x00, 0x00, 0x87);
            m_Sprite_RewardIcon.color = new Color32(0xff, 0xff, 0xff, 0x64);

            if (m_GO_ModeMP.activeSelf)
            {
                m_GO_ModeMP.GetComponent<UISprite>().color = new Color32(0xff, 0xff, 0xff, 0x64);
                m_Label_Basic_MpUI_NeededMP.color = new Color32(0x00, 0x00, 0x00, 0xff);

                if(m_isEvent)
                {
                    m_Label_EventMpUI_BasicNeededMp.color = new Color32(0x00, 0x00, 0x00, 0xff);
                    m_Label_EventMpUI_EventNeededMp.color = new Color32(0x00, 0x00, 0x00, 0xff);
                }
                
                m_Label_MpDesc.gameObject.SetActive(false);
            }
            if (m_GO_ModeGhost.activeSelf)
            {
                m_GO_ModeGhost.GetComponent<UISprite>().color = new Color32(0xff, 0xff, 0xff, 0x64);
                m_Label_NeededSoul.color = new Color32(0x00, 0x00, 0x00, 0xff);
                m_Label_MpDesc.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Applies the level tint and bar sprites, the boss name and icon, the element, feature and
    /// reward icons, and finally picks the MP or ghost group; it reads m_stageInfo, so it must run
    /// after Initialize has stored it.
    /// </summary>
    private void setBossInfo()
    {
        // An NGUI colour tag wraps the name; Normal keeps the white default, and each other level
        // replaces it.
        string m_stage_level_str = "[ffffff]";
        switch (m_stageInfo.boss_stage_level)
        {
            case BossStageInfo.eBossStageLevel.Normal:
                m_Sprite_FrameBg.color = new Color32(0xff, 0xff, 0xff, 0xff);
                m_Sprite_Bg[0].spriteName = "list_bar_aa_s";
                m_Sprite_Bg[1].spriteName = "list_bar_aa_s";
                break;
            case BossStageInfo.eBossStageLevel.Hard:
                m_stage_level_str = "[3bc117]";
                m_Sprite_FrameBg.color = new Color32(0x0c, 0x82, 0x2d, 0xff);
                m_Sprite_Bg[0].spriteName = "list_bar_aa_s";
                m_Sprite_Bg[1].spriteName = "list_bar_aa_s";
                break;
            case BossStageInfo.eBossStageLevel.Zephyr:
                m_stage_level_str = "[e80b0b]";
                m_Sprite_FrameBg.color = new Color32(0xdd, 0x0e, 0x0d, 0xff);
                m_Sprite_Bg[0].spriteName = "list_bar_aa_s";
                m_Sprite_Bg[1].spriteName = "list_bar_aa_s";
                break;
            case BossStageInfo.eBossStageLevel.Nightmare:
                m_stage_level_str = "[eeac2b]";
                m_Sprite_FrameBg.color = new Color32(0xfe, 0x8f, 0x14, 0xff);
                m_Sprite_Bg[0].spriteName = "list_bar_aa_s_04";
                m_Sprite_Bg[1].spriteName = "list_bar_aa_s_04";
                break;
        }
        // For a Hard stage this produces "[3bc117]name[-]", where [-] closes the colour tag.
        m_Label_BossName.text = String.Format("{0}{1}[-]"
            , m_stage_level_str
            , RALTENORDataTableManager.Instance.EnemyTable.GetEnemyNameText(m_stageInfo.boss_monster_id));
        // Integer division by MP_DISPLAY_DENOMINATOR truncates, so 150000 displays as "15" and
        // 159999 also as "15".
        m_Label_Basic_MpUI_NeededMP.text = String.Format("{0}", m_stageInfo.required_mana_point / MP_DISPLAY_DENOMINATOR);

        m_Sprite_Boss.spriteName = RALTENORDataTableManager.Instance.EnemyTable.GetEnemyData(m_stageInfo.boss_monster_id).m_ICONNAME;

        // The element and feature sprites are optional per prefab; when present, an element or
        // attribute not listed hides the sprite.
        if (m_Sprite_Property != null)
        {
            NorvoNix.eElemental property = RALTENORDataTableManager.Instance.EnemyTable.GetEnemyProperty(m_stageInfo.boss_monster_id);
            switch( property )
            {
                case NorvoNix.eElemental.fire:
                    m_Sprite_Property.gameObject.SetActive(true);
                    m_Sprite_Property.spriteName = "icon_p2";
                    break;
                case NorvoNix.eElemental.water:
                    m_Sprite_Property.gameObject.SetActive(true);
                    m_Sprite_Property.spriteName = "icon_p3";
                    break;
                case NorvoNix.eElemental.wind:
                    m_Sprite_Property.gameObject.SetActive(true);
                    m_Sprite_Property.spriteName = "icon_p4";
                    break;
                case NorvoNix.eElemental.earth:
                    m_Sprite_Property.gameObject.SetActive(true);
                    m_Sprite_Property.spriteName = "icon_p1";
                    break;
                default:
                    m_Sprite_Property.gameObject.SetActive(false);
                    break;
            }
        }
        if( m_Sprite_Feature != null )
        {
            NorvoNix.eAttribute attribe = RALTENORDataTableManager.Instance.EnemyTable.GetEnemyAttribute(m_stageInfo.boss_monster_id);
            switch (attribe)
            {
                case NorvoNix.eAttribute.strong_attack:
                    m_Sprite_Feature.gameObject.SetActive(true);
                    m_Sprite_Feature.spriteName = "icon_boss1";
                    break;
                case NorvoNix.eAttribute.strong_defense:
                    m_Sprite_Feature.gameObject.SetActive(true);
                    m_Sprite_Feature.spriteName = "icon_boss2";
                    break;
                case NorvoNix.eAttribute.physical_immune:
                    m_Sprite_Feature.gameObject.SetActive(true);
                    m_Sprite_Feature.spriteName = "icon_boss3";
                    break;
                default:
                    m_Sprite_Feature.gameObject.SetActive(false);
                    break;
            }
        }

        // The reward icon gets its own sprite and size per reward type, 50x50 for FixedItem and
        // 40x40 for the others; a value not listed leaves the icon as it was.
        switch (m_stageInfo.main_rewad)
        {
            case BossStageInfo.eBossStageMainReward.None:
                m_Sprite_RewardIcon.gameObject.SetActive(false);
                break;
            case BossStageInfo.eBossStageMainReward.EnoughGoods:
                m_Sprite_RewardIcon.gameObject.SetActive(true);
                m_Sprite_RewardIcon.spriteName = "icon_jewel";
                m_Sprite_RewardIcon.width = 40;
                m_Sprite_RewardIcon.height = 40;
                break;

            case BossStageInfo.eBossStageMainReward.EnoughSp:
                m_Sprite_RewardIcon.gameObject.SetActive(true);
                m_Sprite_RewardIcon.spriteName = "couponlist_ico_tam";
                m_Sprite_RewardIcon.width = 40;
                m_Sprite_RewardIcon.height = 40;
                break;

            case BossStageInfo.eBossStageMainReward.EnoughMp:
                m_Sprite_RewardIcon.gameObject.SetActive(true);
                m_Sprite_RewardIcon.spriteName = "account_ico_skillbook";
                m_Sprite_RewardIcon.width = 40;
                m_Sprite_RewardIcon.height = 40;
                break;

            case BossStageInfo.eBossStageMainReward.RandomChest:
                m_Sprite_RewardIcon.gameObject.SetActive(true);
                m_Sprite_RewardIcon.spriteName = "count_treasure box";
                m_Sprite_RewardIcon.width = 40;
                m_Sprite_RewardIcon.height = 40;
                break;

            case BossStageInfo.eBossStageMainReward.FixedItem:
                m_Sprite_RewardIcon.gameObject.SetActive(true);
                m_Sprite_RewardIcon.spriteName = "Item_10000";
                m_Sprite_RewardIcon.width = 50;
                m_Sprite_RewardIcon.height = 50;
                break;
        }

        // The non-ghost path chooses the event or basic MP layout from m_isEvent; the ghost path
        // hides both MP layouts and shows the chance count.
        if (!PAGameDataManager.instance.GetCurrentAccount().IsGhostUser())
        {
            m_GO_ModeMP.SetActive(true);
            m_GO_ModeGhost.SetActive(false);

            if(m_isEvent)
            {
                showEventMpUI();
            }
            else
            {
                m_GO_2DSpriteEvent.SetActive(false);
                showBasicMpUI();
            }
        }
        else
        {
            m_GO_ModeMP.SetActive(false);
            m_GO_ModeGhost.SetActive(true);
            m_GO_BasicMpUI.SetActive(false);
            m_GO_Event_MpUI.SetActive(false);

            m_Label_NeededChanceForGhostUser.text = "1";//모든 유령 보스는 필요 마나가 1로 고정
        }
    }

    /// <summary>
    /// Resets only the two cached costs, leaving the event list and m_isEvent unchanged.
    /// </summary>
    private void initManaPoints()
    {
        m_eventManaPoint = RALTENORGameData_Event.BossStageData.UNDEFINED_MANA_POINT;
        m_originManaPoint = RALTENORGameData_Event.BossStageData.UNDEFINED_MANA_POINT;
    }

    /// <summary>
    /// Shows the basic layout and refreshes its number from the stage's current
    /// required_mana_point; with no stage, the old text stays.
    /// </summary>
    private void updateMpUIGroupToBasicUI()
    {
        showBasicMpUI();
        if (m_stageInfo != null)
        {
            m_Label_Basic_MpUI_NeededMP.text = String.Format("{0}", m_stageInfo.required_mana_point / MP_DISPLAY_DENOMINATOR);
        }   
    }

    private void showBasicMpUI()
    {
        m_GO_BasicMpUI.gameObject.SetActive(true);
        m_GO_Event_MpUI.gameObject.SetActive(false);
    }

    /// <summary>
    /// Both numbers use the same truncating division as the basic label.
    /// </summary>
    private void updatetMpUIGroupToEventUI()
    {
        showEventMpUI();
        m_Label_EventMpUI_BasicNeededMp.text = String.Format("{0} →", m_originManaPoint/MP_DISPLAY_DENOMINATOR );
        m_Label_EventMpUI_EventNeededMp.text = String.Format("{0}", m_eventManaPoint / MP_DISPLAY_DENOMINATOR);
    }

    private void showEventMpUI()
    {
        m_GO_Event_MpUI.gameObject.SetActive(true);
        m_GO_BasicMpUI.gameObject.SetActive(false);
    }

    /// <summary>
    /// Entries that are not BossStageData fail the as-cast and are skipped.
    /// </summary>
    private void addEventData(RALTENORGameData_Event.EventData data)
    {
        RALTENORGameData_Event.BossStageData bossData = data as RALTENORGameData_Event.BossStageData;
        if(bossData != null)
        {
            m_eventDataList.Add(bossData);
        }
    }

    private void clearEventData()
    {
        m_eventDataList.Clear();
    }

    /// <summary>
    /// Looks up the base cost for this stage's mode and id; with no stage it returns early and the
    /// cached value stays unchanged.
    /// </summary>
    private void updateBasicManaPoint()
    {
        if(m_stageInfo == null)
        {
            return;
        }

        m_originManaPoint = findOriginManaFromEventList(convertToEventStageMode(m_stageInfo.boss_stage_level), m_stageInfo.boss_stage_id);
    }

    private void updateEventManaPoint()
    {
        if (m_stageInfo == null)
        {
            return;
        }

        // Same lookup as the original cost; when nothing matches, the result is UNDEFINED_MANA_POINT
        // and the Start notification leaves the stage at its base cost.
        m_eventManaPoint = findEventManaFromEventList(convertToEventStageMode(m_stageInfo.boss_stage_level), m_stageInfo.boss_stage_id);
    }

    /// <summary>
    /// If the event cost is still undefined, findEventManaPoint looks it up once more, and whatever
    /// it returns, UNDEFINED included, is stored as the required cost.
    /// </summary>
    private void updateNeededManaPointToEventPoint()
    {
        if (m_stageInfo == null)
        {
            return;
        }
        m_stageInfo.required_mana_point = findEventManaPoint();
    }

    /// <summary>
    /// The counterpart that writes the entry's original cost back into the stage info.
    /// </summary>
    private void updateNeededManaPointToBasicPoint()
    {
        if (m_stageInfo == null)
        {
            return;
        }
        m_stageInfo.required_mana_point = findBasicManaPoint();
    }
    
    /// <summary>
    /// Lazy cache: the cost is looked up again only while it is UNDEFINED, and it can still come
    /// back UNDEFINED when no entry matches.
    /// </summary>
    private ulong findBasicManaPoint()
    {
        if(m_originManaPoint == RALTENORGameData_Event.BossStageData.UNDEFINED_MANA_POINT)
        {
            updateBasicManaPoint();
            return m_originManaPoint;
        }
        else
        {
            return m_originManaPoint;
        }    
    }

    private ulong findEventManaPoint()
    {
        if (m_eventManaPoint == RALTENORGameData_Event.BossStageData.UNDEFINED_MANA_POINT)
        {
            updateEventManaPoint();
            return m_eventManaPoint;
        }
        else
        {
            return m_eventManaPoint;
        }
    }

    /// <summary>
    /// An empty list, or no entry with this mode, gives UNDEFINED; the first entry with a matching
    /// mode answers even if it does not price this stage id.
    /// </summary>
    private ulong findOriginManaFromEventList(BossStageEvent.eStageMode mode, uint bossStageID)
    {
        foreach(var d in m_eventDataList)
        {
            if(d.Mode == mode)
            {
                return d.FindOriginMana(bossStageID);
            }
        }
        return RALTENORGameData_Event.BossStageData.UNDEFINED_MANA_POINT;
    }

    private ulong findEventManaFromEventList(BossStageEvent.eStageMode mode, uint bossStageID)
    {
        foreach (var d in m_eventDataList)
        {
            if (d.Mode == mode)
            {
                return d.FindEventMana(bossStageID);
            }
        }
        return RALTENORGameData_Event.BossStageData.UNDEFINED_MANA_POINT;
    }
    /// <summary>
    /// Nightmare and any other unlisted level map to Error, so their lookups match only an entry
    /// whose Mode is Error.
    /// </summary>
    private BossStageEvent.eStageMode convertToEventStageMode(BossStageInfo.eBossStageLevel level)
    {
        switch (level)
        {
            case BossStageInfo.eBossStageLevel.Normal:
                return BossStageEvent.eStageMode.Normal;
            case BossStageInfo.eBossStageLevel.Hard:
                return BossStageEvent.eStageMode.Hard;
            case BossStageInfo.eBossStageLevel.Zephyr:
                return BossStageEvent.eStageMode.Zephyr;
            default:
                return BossStageEvent.eStageMode.Error;
        }
    }
}

/// <summary>
/// A wrap list of boss rows plus one detached cell, m_GO_SelectedBossUICell, which is outside
/// m_childMolecules and handled separately.
/// </summary>
public class LMHBossUI_List : LMUIWrapList
{
    public LMHBossUI_Cell m_GO_SelectedBossUICell; 

    private List<BossStageInfo> m_stageInfoList = new List<BossStageInfo>();

    public List<BossStageInfo> StageInfoList
    {
        get { return m_stageInfoList; }
    }

    /// <summary>
    /// The list is kept by reference, so later changes to it show in the rows.
    /// </summary>
    public void Initialize(List<BossStageInfo> stageInfoList)
    {
        m_stageInfoList = stageInfoList;

        // With 5 stages the scroll lower bound is -4; an empty list gives 1.
        m_minIndex = -1 * (stageInfoList.Count - 1);

        m_MoleculeHeight = 140;
        m_OriginalStartYPos = 0;
        m_topMolRealIndex = 0;

        // m_bInitialized is set only after the base initialize() finishes, so Update does nothing
        // while the molecules are being built.
        initialize();
        Debug.Log("LMHBossUI_List::Initialize ... stageInfoList.Count = " + stageInfoList.Count);

        m_bInitialized = true;
    }        

	/// <summary>
	/// Every frame, once the list is built, the content is refreshed first and then the enable
	/// state, so rows react at once to mana or chance changes.
	/// </summary>
	void Update()
	{
		if (!m_bInitialized)
			return;

		if (m_childMolecules == null)
			return;

        updateContent();
        updateBossList();
	}

    /// <summary>
    /// Out-of-range indices are ignored, and a null entry also leaves the molecule with its
    /// previous content.
    /// </summary>
    protected override void updateItem(LMUIWrapList_Molecule mol, int index, int realIdx)
    {
        if (m_stageInfoList == null || realIdx < 0 || realIdx >= m_stageInfoList.Count)
            return;

        if (m_stageInfoList[realIdx] != null)
        {
            mol.Initialize(this, realIdx);
        }
    }

    //Boss List Cell의 Enable / Disable 값을 결정하는 함수.
    private void updateBossList()
    {
        foreach (LMHBossUI_Cell bossCell in m_childMolecules)
        {
            // Hidden rows are skipped, including all of them while the selected-boss view is
            // shown.
            if (!bossCell.gameObject.activeSelf) continue;

            if (PAGameDataManager.instance.GetCurrentAccount().IsGhostUser())
            {
                // Ghost affordability means a chance count from 1 up to MaxGhostChance; 0, or
                // anything above the maximum, counts as not enough.
                if(LMHSubSceneGameUI.Instance.m_BossModeReady.GhostChanceCount > 0 && LMHSubSceneGameUI.Instance.m_BossModeReady.GhostChanceCount <= LMHSubSceneGameUI.Instance.m_BossModeReady.MaxGhostChance)
                {
                    bossCell.SetEnable(bossCell.BossStageInfo.is_enable, true);
                }
                else
                {
                    bossCell.SetEnable(bossCell.BossStageInfo.is_enable, false);
                }
            }
            else
            {
                // The full cost is compared, not the value divided for display, and the uint mana
                // is widened to ulong; a cost of 150000 against 120000 mana marks the row as not
                // enough.
                ulong neededManaPointForBattle = bossCell.BossStageInfo.required_mana_point;
                uint lastSelectedCharaDisplayMp = PAGameDataManager.instance.GetCurrentAccount().GetLastSelectedCharacter().DisplayManaPoint;
                if (neededManaPointForBattle > lastSelectedCharaDisplayMp)
                {
                    bossCell.SetEnable(bossCell.BossStageInfo.is_enable, false);
                }
                else
                {
                    bossCell.SetEnable(bossCell.BossStageInfo.is_enable, true);
                }
            }
        }

        // The selected cell gets the same test as the rows, because it is not part of
        // m_childMolecules.
        if (m_GO_SelectedBossUICell.gameObject.activeSelf)
        {
            if (PAGameDataManager.instance.GetCurrentAccount().IsGhostUser())
            {
                if (LMHSubSceneGameUI.Instance.m_BossModeReady.GhostChanceCount > 0 && LMHSubSceneGameUI.Instance.m_BossModeReady.GhostChanceCount <= LMHSubSceneGameUI.Instance.m_BossModeReady.MaxGhostChance)
                {
                    m_GO_SelectedBossUICell.SetEnable(m_GO_SelectedBossUICell.BossStageInfo.is_enable, true);
                }
                else
                {
                    m_GO_SelectedBossUICell.SetEnable(m_GO_SelectedBossUICell.BossStageInfo.is_enable, false);
                }
            }
            else
            {
                ulong neededManaPointForBattle = m_GO_SelectedBossUICell.BossStageInfo.required_mana_point;
                uint lastSelectedCharaDisplayMp = PAGameDataManager.instance.GetCurrentAccount().GetLastSelectedCharacter().DisplayManaPoint;

                if (neededManaPointForBattle > lastSelectedCharaDisplayMp)
                {
                    m_GO_SelectedBossUICell.SetEnable(m_GO_SelectedBossUICell.BossStageInfo.is_enable, false);
                }
                else
                {
                    m_GO_SelectedBossUICell.SetEnable(m_GO_SelectedBossUICell.BossStageInfo.is_enable, true);
                }
            }
        }
    }

    /// <summary>
    /// Hides the selected cell and shows again only rows that have a stage; rows without one stay
    /// hidden.
    /// </summary>
    public void ShowMenu_BossList()
    {
        Debug.Log("LMHBossUI_List::ShowMenu_BossList");

        m_GO_SelectedBossUICell.gameObject.SetActive(false);

        for (int i = 0; i < m_childMolecules.Count; i++)
        {
            LMUIWrapList_Molecule mol = m_childMolecules[i];
            var bossCell = mol as LMHBossUI_Cell;
            if (bossCell != null && bossCell.BossStageInfo != null)
                mol.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Shows the selected cell and hides every row, whether or not it has a stage.
    /// </summary>
    public void ShowMenu_BossSelected()
    {
        Debug.Log("LMHBossUI_List::ShowMenu_BossSelected");

        //Boss List Cell을 Activate 시키는 함수.
        m_GO_SelectedBossUICell.gameObject.SetActive(true);

        for (int i = 0; i < m_childMolecules.Count; i++)
        {
            LMUIWrapList_Molecule mol = m_childMolecules[i];
            mol.gameObject.SetActive(false);
        }
    }

    //아무 버튼도 누른 적이 없는 상황에서는. 0을 반환
    public uint SetSelectedBossStageInfo(GameObject sender)
    {
        // Returns 0 when there is no sender, when the sender has no boss cell, or when the cell is
        // not selectable; otherwise it returns that stage's id.
        if (sender == null) return 0;

        var bossCell = sender.GetComponent<LMHBossUI_Cell>();
        if (bossCell != null && bossCell.Selectable)
        {
            // Passes the same BossStageInfo object, so the selected cell shows any event price
            // already written into it and registers with the scheduler again.
            m_GO_SelectedBossUICell.Initialize(bossCell.BossStageInfo);
            return bossCell.BossStageInfo.boss_stage_id;
        }

        return 0u;
    }
}
