/*
 * Enemy behaviour that chases the current target and hits it with a basic attack or a randomly
 * chosen skill. It flees once HP drops to a threshold from the enemy's AI data. Each tick it first
 * counts down the skill check timer, which may pick a skill, then acts on its sub-state: chase and
 * attack call choiceNext when the character is free, and flee keeps walking away. A stunned
 * character or a missing target resets the sub-state to chase and does nothing else.
 */
using UnityEngine;

public class LMHControllerState_ChaseAttack : LMHControllerState
{
    enum eChaseAttackState
    {
        None = 0,
        chase,
        attack,
        flee
    }

    eChaseAttackState               m_State = eChaseAttackState.None;
    /// <summary>
    /// FleeHp AI entry; it stays null when the enemy data has none, and then fleeing never happens.
    /// </summary>
    RALTENORDataTable_Enemy.RALTENOREnemyAI   m_AI_FleeHP;
    bool                            m_bUseSkill;
    /// <summary>
    /// Seconds between skill picks, equal to 1 / attack speed; an attack speed of 2 gives a check
    /// every 0.5 s.
    /// </summary>
    float                           m_fSkillCheckTime;
    float                           m_fSkillCheckTime_Current;
    /// <summary>
    /// Skill chosen for the next action, or -1 for the basic attack; while a skill is set, no new
    /// one is picked.
    /// </summary>
    int                             m_nCurrentSkillIdx = -1;

    public LMHControllerState_ChaseAttack()
    {
    }

    public override string GetDebugMsg()
    {
        if (getTargetCharacter() != null)
        {
            return "ChaseAttack : " + m_State.ToString() + "   Target = " + getTargetCharacter().name;
        }
        
        return "ChaseAttack : " + m_State.ToString() + "   Target = null";
    }

    protected override void initializeState()
    {
        m_controllerStateType = LMHControllerState.eControllerStateType.ChaseAttack;
        m_State = eChaseAttackState.None;

        if (getCharacter().CharacterStatus.EnemyData != null)
        {
            m_AI_FleeHP = getCharacter().CharacterStatus.EnemyData.FindAI(NorvoNix.eAI.FleeHp);

            if (getCharacter().CharacterStatus.EnemyData.m_SKILL.Length > 0)
            {
                m_bUseSkill = true;
                m_fSkillCheckTime = 1f / getCharacter().CharacterStatus.EnemyData.m_BaseData.m_ATK_SPD;
                m_fSkillCheckTime_Current = m_fSkillCheckTime;
            }
        }
    }

    public override void OnBegin(eControllerStateType prevState)
    {
        m_State = eChaseAttackState.chase;
        // Each entry starts in chase with no skill and a full timer.
        m_nCurrentSkillIdx = -1;
        m_fSkillCheckTime_Current = m_fSkillCheckTime;
    }

    public override void OnEnd(eControllerStateType nextState)
    {
        m_State = eChaseAttackState.None;

    }

    public override void OnTick()
    {
        if (getCharacter().IsInStunState())
        {
            m_State = eChaseAttackState.chase;
            return;
        }

        if (getTargetCharacter() == null)
        {
            m_State = eChaseAttackState.chase;
            return;
        }

        // Only enemies with a skill list count down, and only while no picked skill is waiting to
        // be used.
        if (m_bUseSkill && m_nCurrentSkillIdx < 0)
        {
            m_fSkillCheckTime_Current -= Time.deltaTime;
            if (m_fSkillCheckTime_Current <= 0f)
            {
                m_fSkillCheckTime_Current = m_fSkillCheckTime;
                choiceSkill();
            }
        }

        switch (m_State)
        {
            case eChaseAttackState.chase:
                if (getCharacter().IsDamageState())
                {
                    // 맞는 중에는 다음 행동을 정하지 않는다.
                }
                else
                {
                    choiceNext();
                }
                break;

            case eChaseAttackState.attack:
                if (getCharacter().IsShowingAttackAnimation() || getCharacter().IsSkillState())
                {
                    // 공격 애니 중..
                }
                else
                {
                    choiceNext();
                }
                break;

            case eChaseAttackState.flee:
                doFlee();
                break;
        }
    }

    void choiceNext()
    {
        // Flee takes priority; with a threshold of 30, any HP percentage at or below 30 switches
        // to flee.
        if (m_AI_FleeHP != null && getCharacter().CharacterStatus.GetPercentHP() <= m_AI_FleeHP.m_Value)
        {
            m_State = eChaseAttackState.flee;
            doFlee();
        }
        else
        {
            if (doesNeedToChase())
            {
                m_State = eChaseAttackState.chase;
                getCharacter().CommandWalkTo(getTargetCharacter().GetPosition());
            }
            else if (getCharacter().IsAttackState() == false && getCharacter().IsSkillState() == false)
            {
                // Attacks only when not already attacking or casting; otherwise the sub-state
                // stays as it was and a later free tick tries again.
                m_State = eChaseAttackState.attack;
                doAttack();
            }
        }
    }

    void choiceSkill()
    {
        m_nCurrentSkillIdx = getCharacter().CharacterStatus.EnemyData.ChoiceRandomSkilll();

        // A pick that is still on cool time is dropped, and the basic attack is used instead.
        if (m_nCurrentSkillIdx >= 0 && getCharacter().GetSkill(m_nCurrentSkillIdx).GetCoolTime() > 0f)
        {
            m_nCurrentSkillIdx = -1; // Cool Time 전에는 안 쓴다.
        }

        if (m_nCurrentSkillIdx < 0 && m_State != eChaseAttackState.attack)
        {
            getCharacter().ResetAttackDelayTime();
        }
    }

    bool doesNeedToChase()
    {
        float fNeedRange;

        if (m_nCurrentSkillIdx < 0)
        {
            // 기본 공격
            fNeedRange = getCharacter().GetRadius() + getTargetCharacter().GetRadius() +
                         LMHBattle.m_OneMeter * getCharacter().CharacterStatus.GetRange();

        }
        else
        {
            // 스킬 사용 가능 거리
            uint skillID = getCharacter().CharacterStatus.EnemyData.m_SKILL[m_nCurrentSkillIdx].m_SkillID;

            int   arg_range     = RALTENORDataTableManager.Instance.SkillTable.GetSkillData(skillID).m_RANGE; 

            // Skills not aimed at an enemy never require chasing and are used where the character
            // stands.
            if (RALTENORDataTableManager.Instance.SkillTable.GetSkillData(skillID).m_TARGET != NorvoNix.eSkillTarget.Enemy)
            {
                return false;
            }

            fNeedRange = getCharacter().GetRadius() + getTargetCharacter().GetRadius() +
                                             LMHBattle.m_OneMeter * arg_range;

        }

        // Compares against reach from edge to edge. For example, radii 30 and 20 with a range of 2
        // and m_OneMeter 100 need 250 units, so a distance of 260 keeps chasing.
        float fCharacterDist = (getTargetCharacter().GetPosition() - getPosition()).magnitude;

        return fCharacterDist > fNeedRange;
    }

    void doAttack()
    {
        if (m_nCurrentSkillIdx < 0)
        {
            getCharacter().CommandAttack(getTargetCharacter());
        }
        else
        {
            getCharacter().CommandUseSkill(m_nCurrentSkillIdx);
            // The skill is issued and shot in the same call, then cleared so the next pick can
            // happen.
            getCharacter().CommandUseSkill_Shot();
            m_nCurrentSkillIdx = -1;
        }
    }

    void doFlee()
    {
        float fFleeRange = getCharacter().CharacterStatus.GetSight() * LMHBattle.m_OneMeter;
        float curTargetDist = (getPosition() - getTargetCharacter().GetPosition()).magnitude;

        // Beyond sight range nothing is done. Inside it, the character walks to a point on the
        // line from the target through itself, sight plus 2 meters from the target; sight 5 gives
        // a point 7 meters away.
        if (curTargetDist < fFleeRange)
        {
            Vector3 direction       = (getPosition() - getTargetCharacter().GetPosition()).normalized;
            Vector3 vecMoveTarget   = getTargetCharacter().GetPosition() + direction * (fFleeRange + 2f * LMHBattle.m_OneMeter);

            getCharacter().CommandWalkTo(vecMoveTarget);
        }
    }
}
