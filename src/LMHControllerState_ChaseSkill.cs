/*
 * Carries out one ordered skill use once OnBeginChaseSkill supplies the skill index. Self-target
 * skills are cast at once; otherwise the character walks toward the target until within the
 * skill's range, casts, and waits to leave the skill state. IsSkillFinished reports true once that
 * happens, when the target is lost outside a cast, or after OnEnd. For a player in boss mode, the
 * boss battle UI is told when a chase skill begins and ends.
 */
using UnityEngine;

public class LMHControllerState_ChaseSkill : LMHControllerState
{
    enum eChaseSkillState
    {
        None = 0,
        Wait,
        chase,
        skill
    }

    eChaseSkillState                m_State;

    int                             m_nSkillIdx;
    RALTENORDataTable_Skill.RALTENORSkillData m_SkillData;
    bool                            m_bSkillFinished;

    public LMHControllerState_ChaseSkill()
    {
    }

    public override string GetDebugMsg()
    {
        return "ChaseSkill : " + m_State.ToString();
    }

    protected override void initializeState()
    {
        m_controllerStateType = LMHControllerState.eControllerStateType.ChaseSkill;
        m_State = eChaseSkillState.None;
    }

    public override void OnBegin(eControllerStateType prevState)
    {
        // Entering leaves the state in None until OnBeginChaseSkill sets the skill; ticks in None
        // only run the stun and target checks.
        m_State = eChaseSkillState.None;
        m_bSkillFinished = false;
    }

    public override void OnEnd(eControllerStateType nextState)
    {
        if (getCharacter().m_IsPlayer && LMHBattle.Instance.IsInBossMode())
        {
            LMHBattle.Instance.m_BattleUI_Boss.OnEndPlayerChaseSkill(m_nSkillIdx);
        }

        m_State = eChaseSkillState.None;
        m_nSkillIdx = 0;
        m_SkillData = null;
        m_bSkillFinished = true;
    }
    public void OnBeginChaseSkill(int nSkillIdx)
    {
        m_nSkillIdx = nSkillIdx;
        // Skill data read here is used by processWait and doesNeedToChase, so this call must come
        // before the ticks that reach them.
        m_SkillData = getCharacter().GetSkill(nSkillIdx).GetSkillData();
        m_State = eChaseSkillState.Wait;

        if (getCharacter().m_IsPlayer && LMHBattle.Instance.IsInBossMode())
        {
            LMHBattle.Instance.m_BattleUI_Boss.OnBeginPlayerChaseSkill(m_nSkillIdx);
        }
    }

    void processWait()
    {

        if (m_SkillData.m_TARGET == NorvoNix.eSkillTarget.Self)
        {
            m_State = eChaseSkillState.skill;
            useSkill();
        }
        else
        {
            m_State = eChaseSkillState.chase;
        }
    }

    public bool IsSkillFinished()
    {
        return m_bSkillFinished;
    }

    public int GetSkillIdx()
    {
        return m_nSkillIdx;
    }

    public override void OnTick()
    {
        // A stun sends the sequence back to Wait, so after it ends the target type is checked
        // again and chasing or casting starts over.
        if (getCharacter().IsInStunState())
        {
            m_State = eChaseSkillState.Wait;
            return;
        }

        if (m_State == eChaseSkillState.Wait)
        {
            processWait();
        }

        // With no target, a cast still running is left to go on under chase; otherwise the skill
        // counts as finished.
        if (getTargetCharacter() == null)
        {
            if (getCharacter().IsSkillState() == false)
            {
                m_bSkillFinished = true;
                m_State = eChaseSkillState.None;
            }
            else
            {
                m_State = eChaseSkillState.chase;
            }
            return;
        }

        switch (m_State)
        {
            case eChaseSkillState.chase:
                if (getCharacter().IsDamageState())
                {
                    // 맞는 중에는 다음 행동을 정하지 않는다.
                }
                else if (doesNeedToChase())
                {
                    getCharacter().CommandWalkTo(getTargetCharacter().GetPosition());
                }
                else
                {
                    m_State = eChaseSkillState.skill;
                    useSkill();
                }
                break;

            case eChaseSkillState.skill:
                // Finishes once the character is no longer in the skill state after the cast was
                // issued.
                if (getCharacter().IsSkillState() == false)
                {
                    m_bSkillFinished = true;
                    m_State = eChaseSkillState.None;
                }
                break;
        }
    }

    bool doesNeedToChase()
    {
          float fNeedRange = getCharacter().GetRadius() + getTargetCharacter().GetRadius() +
                                LMHBattle.m_OneMeter * m_SkillData.m_RANGE;

          float fCharacterDist = (getTargetCharacter().GetPosition() - getPosition()).magnitude;

          return fCharacterDist > fNeedRange;
    }
    void useSkill()
    {
        getCharacter().CommandUseSkill(m_nSkillIdx);
    }
}
