/*
 * Tracks one character's hunting points, mana and tam count by extrapolating from the last server
 * snapshot, and keeps separate display values that are animated toward the real ones for the UI.
 * SetHuntingInfo, or SetHuntingInfoForTourMode in tour mode, stores the server values and
 * evaluation time. CalcCurrentPoint then adds the points earned per elapsed second, plus any
 * locally added points. MyTick runs once per frame: it recomputes the real values first and then
 * steps the display values. The SetDisplayHuntingPoint methods start hunting point animations and
 * report gains to the battle UI. m_OwnerAccount must be set before any point calculation, because
 * mana is capped by its account grade.
 */
using System;
using UnityEngine;
using arca;

public class PAGameData_Character
{
    /// <summary>
    /// Must be assigned before CalcCurrentPoint, CalcDisplayPoint or ResetDisplayHuntingPoint run,
    /// since each reads its AccountGrade max_mana_point.
    /// </summary>
    public PAGameData_Account m_OwnerAccount;
    public arca.ArcaCharacter arcaCharacter
    {
        get { return m_ArcaCharacter; }
    }

    private arca.ArcaCharacter m_ArcaCharacter;

    public bool IsTourCharacter { get; private set; }
    public float TeleportCoolTime { get; private set; }
    public ulong HuntingPoint { get; private set; }
    public uint ManaPoint { get; private set; }
    public ulong AdditionalTam { get; private set; }
    public int PerfectGemCount { get; private set; }

    /// <summary>
    /// Display values lag behind the real points and are moved toward them by CalcDisplayPoint, so
    /// the UI can animate changes instead of jumping.
    /// </summary>
    public ulong DisplayHuntingPoint { get; private set; }
    public uint DisplayManaPoint { get; private set; }
    public ulong DisplayAdditionalTam { get; private set; }
    public uint RemainSeconds_ChargeManaPoint { get; private set; }

    /// <summary>
    /// Last values received from the server; current points are extrapolated from these and
    /// m_ServerEvaluationTime.
    /// </summary>
    private ulong m_nServerHuntingPoint;
    private uint m_nServerManaPoint;
    /// <summary>
    /// Points added locally since the last server update through AddAdditionalHuntingPoint; cleared
    /// whenever new hunting info arrives.
    /// </summary>
    private ulong m_ulAdditionalHuntingPoint;

    /// <summary>
    /// Time at which the server values were valid; holds the construction time until SetHuntingInfo
    /// or tour mode supplies one.
    /// </summary>
    private DateTime m_ServerEvaluationTime = DateTime.UtcNow;

    private ulong m_uiBossReward = 0;

    // 겉보기 포인트 변경시 인터폴레이션을 위해 필요한 정보.
    private bool m_bInterp_HuntingPoint;
    private float m_fInterpTime_HuntingPoint;
    private ulong m_uiInterp_Start_HuntingPoint;
    private ulong m_uiInterp_End_HuntingPoint;

    private bool m_bInterp_ManaPoint;
    private float m_fInterpTime_ManaPoint;
    private uint m_uiInterp_Start_ManaPoint;
    private uint m_uiInterp_End_ManaPoint;

    /// <summary>
    /// Resets the public point and display values to zero, but leaves the stored server snapshot as
    /// it was until SetHuntingInfo overwrites it.
    /// </summary>
    public void InitCharacter(ArcaCharacter arcaCharacter)
    {
        this.IsTourCharacter = false;

        m_ArcaCharacter = arcaCharacter;
        m_ulAdditionalHuntingPoint = 0;
        HuntingPoint = 0;
        ManaPoint = 0;
        AdditionalTam = 0;
        PerfectGemCount = 0;

        DisplayHuntingPoint = 0;
        DisplayManaPoint = 0;
        DisplayAdditionalTam = 0;
        RemainSeconds_ChargeManaPoint = 0;

        m_uiBossReward = 0;
        TeleportCoolTime = 0.0f;
    }

    public void InitTourCharacter()
    {
        // Builds a local character with fixed values instead of one received from the server.
        ArcaCharacter testArcaChar = new ArcaCharacter();
        testArcaChar.arca_character_id = 0;
        testArcaChar.world_id = 9999;

        testArcaChar.name = PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "TourChar");
        testArcaChar.game_class = ArcaCharacter.Class.BLADE_DANCER;
        testArcaChar.level = 10;
        testArcaChar.gender = ArcaCharacter.Gender.FEMALE;

        // InitCharacter sets IsTourCharacter to false, so the flag has to be set after this call.
        InitCharacter(testArcaChar);

        this.IsTourCharacter = true;
    }

    public string GetCharacterSpriteName()
    {
        // Two sprites per class, one per gender: a class value of 3 and a gender value of 1 give
        // index 7 and the name field_icon_character07.
        int nCharImageIdx = (int)m_ArcaCharacter.game_class * 2 + (int)m_ArcaCharacter.gender;
        return string.Format("field_icon_character{0:D2}", nCharImageIdx);
    }

    public void SetHuntingInfo(HuntingInfo huntingInfo)
    {
        Debug.Log("HuntingInfo : arca_character_id = " + m_ArcaCharacter.arca_character_id.ToString());

        // A field overwrites the stored value only when the message marks it as specified; the
        // other fields keep what earlier messages set.
        if (huntingInfo.hunting_pointSpecified)
        {
            m_nServerHuntingPoint = huntingInfo.hunting_point;
            Debug.Log("HuntingInfo : hunting_point = " + m_nServerHuntingPoint.ToString() + "    (" + (m_nServerHuntingPoint / 100uL).ToString() + ")");
        }

        if (huntingInfo.mana_pointSpecified)
        {
            m_nServerManaPoint = huntingInfo.mana_point;
            Debug.Log("HuntingInfo : mana_point = " + m_nServerManaPoint.ToString());
        }

        if (huntingInfo.last_evaluation_timeSpecified)
        {
            m_ServerEvaluationTime = PAGameDataManager.instance.UnixtimeToDatetime(huntingInfo.last_evaluation_time);
            Debug.Log("HuntingInfo : last_evaluation_time = " + m_ServerEvaluationTime.ToString());
        }

        // Locally accumulated points are dropped on every server update, specified fields or not.
        m_ulAdditionalHuntingPoint = 0;

        if (huntingInfo.perfect_gemsSpecified)
        {
            this.PerfectGemCount = (int)huntingInfo.perfect_gems;
            Debug.Log("HuntingInfo : perfect_gems = " + this.PerfectGemCount);
        }

        CalcCurrentPoint();
    }

    public void SetHuntingInfoForTourMode()
    {
        PAGameDataManager.instance.ResetServerTime_TourMode();

        Debug.Log("SetHuntingInfoForTourMode");
        m_ulAdditionalHuntingPoint = 0;
        m_nServerHuntingPoint = 0;
        // Tour mode starts with no hunting points and a large mana value, which CalcCurrentPoint
        // then caps at the account maximum.
        m_nServerManaPoint = 1000000;
        m_ServerEvaluationTime = DateTime.UtcNow;

        CalcCurrentPoint();
    }

    public void AddAdditionalHuntingPoint(ulong ulHuntingPoint)
    {
        // The addition is kept apart from the server value so CalcCurrentPoint can add it on top
        // of the time-based total; the display animation then starts toward the new total.
        m_ulAdditionalHuntingPoint += ulHuntingPoint;
        CalcCurrentPoint();
        SetDisplayHuntingPoint_Additional(ulHuntingPoint);
    }

    public uint GetLongestManaRechargeTime()
    {
        // Cleared first so that, if CalcCurrentPoint returns early without network config, the
        // result is 0 rather than an old value.
        RemainSeconds_ChargeManaPoint = 0;
        CalcCurrentPoint();
        return RemainSeconds_ChargeManaPoint;
    }

    public void CalcCurrentPoint()
    {
        // Without the hunting config nothing is updated, including the teleport countdown.
        if (PANetwork.Instance == null || PANetwork.Instance.GetHuntingConfig() == null)
        {
            return;
        }

        TimeSpan ts = PAGameDataManager.instance.CurrentServerTime - m_ServerEvaluationTime;
        int nElapsedSeconds = (int)ts.TotalSeconds;
        if (nElapsedSeconds < 0)//퍼포먼스 모드에서 서버.클라 시간차가 발생하는 경우 0보다 작은 값이 들어 간다.
        {
            nElapsedSeconds = 0;
        }

        // Points grow linearly with whole seconds since evaluation: a server value of 500, 10
        // elapsed seconds and 3 points per second give 530, plus any additional points.
        HuntingPoint = m_nServerHuntingPoint
                     + ((ulong)nElapsedSeconds * PANetwork.Instance.GetHuntingConfig().hunting_point_per_second);
        HuntingPoint += m_ulAdditionalHuntingPoint;
        
        ManaPoint = (uint)(m_nServerManaPoint + (nElapsedSeconds * PANetwork.Instance.GetHuntingConfig().mana_point_per_second));
        // Every full 1,000,000 hunting points count as one AdditionalTam, so 2,500,000 gives 2.
        AdditionalTam = HuntingPoint / 1000000uL;

        // Mana is capped at the account grade's maximum; hunting points have no cap here.
        uint nMaxMana = m_OwnerAccount.AccountGrade.max_mana_point;
        if (ManaPoint > nMaxMana)
        {
            ManaPoint = nMaxMana;
        }

        // Ceiling division of the missing mana by the per-second rate: max 100, mana 93 and rate 5
        // give (7 + 4) / 5 = 2 seconds, and full mana gives 0.
        RemainSeconds_ChargeManaPoint = (nMaxMana - ManaPoint + PANetwork.Instance.GetHuntingConfig().mana_point_per_second - 1)
                                        / PANetwork.Instance.GetHuntingConfig().mana_point_per_second;

        // The cooldown drops by one frame's deltaTime on each call, so callers other than MyTick
        // also advance it.
        if (TeleportCoolTime > 0.0f)
        {
            TeleportCoolTime -= Time.deltaTime;
            if (TeleportCoolTime < 0.0f)
            {
                TeleportCoolTime = 0.0f;
            }
        }
    }

    /// <summary>
    /// Moves display values one step toward the real ones by linear interpolation, with a
    /// normalized time that runs from 0 to 1.
    /// </summary>
    private void CalcDisplayPoint()
    {
        if (m_bInterp_ManaPoint)
        {
            // A speed of 4 finishes a mana animation in about a quarter second.
            m_fInterpTime_ManaPoint += Time.deltaTime * 4.0f;
            if (m_fInterpTime_ManaPoint >= 1.0f)
            {
                m_fInterpTime_ManaPoint = 1.0f;
                m_bInterp_ManaPoint = false;
            }

            float fMgaInterp = (float)m_uiInterp_End_ManaPoint - (float)m_uiInterp_Start_ManaPoint;
            // With start 100, end 200 and time 0.5, the display shows 150.
            DisplayManaPoint = (uint)((float)m_uiInterp_Start_ManaPoint + m_fInterpTime_ManaPoint * fMgaInterp);
            if (this.DisplayManaPoint > m_OwnerAccount.AccountGrade.max_mana_point)
            {
                this.DisplayManaPoint = m_OwnerAccount.AccountGrade.max_mana_point;
            }
        }
        else
        {
            // A new mana target only arms the animation here; the first step is taken on the next
            // call.
            if (DisplayManaPoint != ManaPoint)
            {
                m_bInterp_ManaPoint = true;
                m_fInterpTime_ManaPoint = 0.0f;
                m_uiInterp_Start_ManaPoint = DisplayManaPoint;
                m_uiInterp_End_ManaPoint = ManaPoint;
            }
        }

        // 추가 포인트
        if (m_bInterp_HuntingPoint)
        {
            // A speed of 2 takes about half a second. Hunting animations start only through the
            // SetDisplayHuntingPoint methods and ResetDisplayHuntingPoint, not when HuntingPoint
            // itself changes.
            m_fInterpTime_HuntingPoint += Time.deltaTime * 2.0f;
            if (m_fInterpTime_HuntingPoint >= 1.0f)
            {
                m_fInterpTime_HuntingPoint = 1.0f;
                m_bInterp_HuntingPoint = false;
                // The displayed tam count is updated only once the animation completes.
                DisplayAdditionalTam = AdditionalTam;
            }

            float fTotalInterp = (float)m_uiInterp_End_HuntingPoint - (float)m_uiInterp_Start_HuntingPoint;
            DisplayHuntingPoint = (ulong)((float)m_uiInterp_Start_HuntingPoint + m_fInterpTime_HuntingPoint * fTotalInterp);
        }
    }

    /// <summary>
    /// Returns 0 when no hunting animation is running, so a finished animation looks the same as
    /// one that has just started.
    /// </summary>
    public float GetInterpTime_HuntingPoint()
    {
        if (m_bInterp_HuntingPoint)
        {
            return m_fInterpTime_HuntingPoint;
        }

        return 0.0f;
    }


    /// <summary>
    /// Real points are recomputed first so that the display step interpolates toward fresh values.
    /// </summary>
    public void MyTick()
    {
        CalcCurrentPoint();
        CalcDisplayPoint();
    }

    /// <summary>
    /// Counts down the remaining activation time and stops at 0 instead of wrapping below it.
    /// </summary>
    public void ElapsedSeconds(int nElapsedSeconds)
    {
        if (m_ArcaCharacter.activation_remain_timeSpecified)
        {
            if (m_ArcaCharacter.activation_remain_time > ((uint)nElapsedSeconds))
            {
                m_ArcaCharacter.activation_remain_time -= (uint)nElapsedSeconds;
            }
            else
            {
                m_ArcaCharacter.activation_remain_time = 0;
            }
        }
    }

    /// <summary>
    /// Tour characters never expire; others expire only when the server supplied a remaining time
    /// and it has reached 0.
    /// </summary>
    public bool IsExpiredCharacter()
    {
        if (IsTourCharacter)
        {
            return false;
        }

        if (m_ArcaCharacter.activation_remain_timeSpecified
            && m_ArcaCharacter.activation_remain_time == 0)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Keeps only the part below one tam, so 2,345,678 becomes 345,678, and the displayed tam count
    /// jumps to the current value.
    /// </summary>
    public void AdjustDisplayHuntingPoint()
    {
        DisplayHuntingPoint = DisplayHuntingPoint % (1000000uL);
        DisplayAdditionalTam = AdditionalTam;
    }

    /// <summary>
    /// Snaps the mana and tam display to the real values and stops any mana animation.
    /// </summary>
    public void ResetDisplayHuntingPoint()
    {
        m_bInterp_ManaPoint = false;
        DisplayManaPoint = ManaPoint;
        DisplayAdditionalTam = AdditionalTam;

        // With no pending boss reward, the hunting display also snaps to the real total.
        if (m_uiBossReward == 0)
        {
            m_bInterp_HuntingPoint = false;
            DisplayHuntingPoint = HuntingPoint;
        }
        else
        {
            m_bInterp_HuntingPoint = true;
            m_fInterpTime_HuntingPoint = 0.0f;

            ulong uiFrentTam = m_uiBossReward / 1000000uL + 1uL;
            ulong uiFrontHp = uiFrentTam * 1000000uL;
            if (uiFrontHp >= 4000000uL)
            {
                uiFrontHp = 3000000uL;
            }

            m_uiInterp_End_HuntingPoint = HuntingPoint + uiFrontHp;


            ulong uiBackTam = m_uiBossReward / 1000000uL;
            ulong uiBackHp = uiBackTam * 1000000uL;
            
            if (uiBackHp >= 3000000uL)
            {
                uiBackHp = 2000000uL;
            }

            m_uiBossReward = uiBackHp + m_uiBossReward % 1000000uL;

            m_uiInterp_Start_HuntingPoint = m_uiInterp_End_HuntingPoint - m_uiBossReward;
            m_uiBossReward = 0;
        }
    }

    /// <summary>
    /// Animates the hunting display from its currently shown value to the real total. For the last
    /// selected character, it also shows the gained amount in the battle UI when that exists.
    /// </summary>
    public void SetDisplayHuntingPoint()
    {
        m_bInterp_HuntingPoint = true;
        m_fInterpTime_HuntingPoint = 0.0f;
        m_uiInterp_Start_HuntingPoint = DisplayHuntingPoint;
        m_uiInterp_End_HuntingPoint = HuntingPoint;

        if (PAGameDataManager.instance.GetCurrentAccount().GetLastSelectedCharacter() == this)
        {
            if (LMHBattle.Instance != null)
            {
                LMHBattle.Instance.ShowGetTam( (int) (m_uiInterp_End_HuntingPoint - m_uiInterp_Start_HuntingPoint));
            }
        }
    }

    /// <summary>
    /// Starts the same animation as SetDisplayHuntingPoint, toward a total that already includes
    /// the addition.
    /// </summary>
    public void SetDisplayHuntingPoint_Additional(ulong ulHuntingPoint)
    {
        m_bInterp_HuntingPoint = true;
        m_fInterpTime_HuntingPoint = 0.0f;
        m_uiInterp_Start_HuntingPoint = DisplayHuntingPoint;
        m_uiInterp_End_HuntingPoint = HuntingPoint;

        if (PAGameDataManager.instance.GetCurrentAccount().GetLastSelectedCharacter() == this)
        {
            if (LMHBattle.Instance != null)
            {
                LMHBattle.Instance.ShowGetTam((int)(m_uiInterp_End_HuntingPoint - m_uiInterp_Start_HuntingPoint));
            }
        }
    }

    /// <summary>
    /// Each NPC death starts a new hunting point animation from whatever value is currently shown.
    /// </summary>
    public void OnNotifyNpcDeath()
    {
        SetDisplayHuntingPoint();
    }

    public void ResetTeleportCoolTime()
    {
        // Counted down toward 0 in CalcCurrentPoint.
        TeleportCoolTime = 3f;
    }

    public void IncPerfectGem()
    {
        // Increments stop at 5; SetPerfectGem and server info are not limited this way.
        if (this.PerfectGemCount < 5)
        {
            this.PerfectGemCount++;
        }
    }

    public void SetPerfectGem(int nCount)
    {
        this.PerfectGemCount = nCount;
    }
}
