using UnityEngine;
using System.Collections.Generic;
using NorvoNix;
using static RALTENORDataTable_Skill;

/** 스킬 인스턴스 클래스입니다.
*/
public class LMHSkillInstance : LMHEffect.ILMHEffectMaker
{
    //--------------------------------------------
    // Properties
    private RALTENORSkill m_Skill;
    private LMHCharacter m_OwnerCharacter;//스킬을 시전한 캐릭터
    private LMHCharacter m_TargetCharacter;//피격 캐릭터

    private LMHEffect m_EffectMissile;
    private List<LMHEffect> m_listEffectBurst = new List<LMHEffect>();//피격 이펙트

    /** 생성자입니다.
    */
    public LMHSkillInstance() : base()
    {
    }

    /** 스킬을 사용합니다.
    @param skill 사용할 스킬 클래스.
    @param ownerCharacter 스킬을 시전한 캐릭터.
    @param targetCharacter 피격 캐릭터.
    @return true 성공 / false 피격 이펙트 없음
    */
    public bool StartSkillInstant(RALTENORSkill skill, LMHCharacter ownerCharacter, LMHCharacter targetCharacter)
    {
        m_Skill = skill;
        m_OwnerCharacter = ownerCharacter;
        m_TargetCharacter = targetCharacter;

        if (m_Skill.GetSkillData().m_EFFECT_MISSILE > 0)
        {//투사체가 있으면 투사체 스킬 생성
            makeSkill_Missile();
        }
        else
        {//투사체가 없으면 즉시 발동 스킬 생성
            // An instant skill's area centres on the caster; a missile skill centres on the
            // collision point.
            MakeSkill_Burst(ownerCharacter.GetPosition()); 
            // An instant skill with no burst created counts as failed; a missile skill always
            // returns true here because its burst comes later.
            if (m_listEffectBurst.Count == 0)
            {//피격 캐릭터가 없을 경우 실패
                return false;
            }
        }
        return true;
    }

    /** 투사체 스킬을 생성합니다.
    */
    private void makeSkill_Missile()
    {
        m_EffectMissile = LMHEffect.CreateEffect(this, m_Skill.GetSkillData().m_EFFECT_MISSILE, m_TargetCharacter);
    }

    /** 피격 스킬을 생성합니다.
    @param vSkillPosition 스킬이 발동될 위치.
    */
    public void MakeSkill_Burst(Vector3 vSkillPosition)
    {
        List<LMHCharacter> listTargetChracter = new List<LMHCharacter>();
        if (m_Skill.GetSkillData().m_TARGET == eSkillTarget.Self)
        {//자기 자신
            if (m_OwnerCharacter.IsAlive() == true)
                listTargetChracter.Add(m_OwnerCharacter);
        }
        else 
        {
            // A radius of zero or less means single target; the main target is dropped if it is
            // already dead.
            if (m_Skill.GetSkillData().m_RADIUS <= 0)
            {//단일 대상
                if (m_TargetCharacter.IsAlive() == true)
                    listTargetChracter.Add(m_TargetCharacter);
            }
            else
            {//광역기 적용
                LMHBattle.Instance.FindSkillAttackedChracterList(
                    m_OwnerCharacter, vSkillPosition, m_Skill.GetSkillData().m_RADIUS, m_Skill.GetSkillData().m_MAXTARGET, ref listTargetChracter);
            }
        }
        foreach (LMHCharacter targetCharacter in listTargetChracter)
        {//광역기 대상 모두 적용

            // Without a burst effect ID no damage is dealt at all, and only conditions below still
            // apply.
            if (m_Skill.GetSkillData().m_EFFECT_BURST > 0)
            {
                LMHEffect EffectBurst = LMHEffect.CreateEffect(this, m_Skill.GetSkillData().m_EFFECT_BURST, targetCharacter);
                if (EffectBurst != null)
                    m_listEffectBurst.Add(EffectBurst);

                int iNormalAddDamage = m_Skill.GetSkillData().GetRandomDamage();
                if (iNormalAddDamage > 0)
                {//기본 대미지 산정
                    // math damage
                    bool isDamageText = false;
                    // SkillCritical reuses the condition probability as the crit chance;
                    // Random.value is in [0,1], so a probability of 1 always crits.
                    if (m_Skill.GetSkillData().m_Condition.m_CONDITION == eCondition.SkillCritical && Random.value <= m_Skill.GetSkillData().m_Condition.m_CONDITION_PROB)
                    {//치명타
                        isDamageText = true;
                        // Critical doubles before the elemental rate, so the rate scales the
                        // doubled value: 30 becomes 60, then 90 against a weak element.
                        iNormalAddDamage *= 2;
                    }

                    // 속성 상성 데미지
                    eElemental skillElement = m_Skill.GetSkillData().m_ELEMENTAL;
                    eElemental targetElement = targetCharacter.CharacterStatus.GetElementalType();

                    if(skillElement != eElemental.none && targetElement != eElemental.none)
                    {
                        float rate = 1.0f;
                        switch(skillElement)
                        {
                            case eElemental.fire:
                                if (targetElement == eElemental.water)  rate = 0.5f;  // 물은 불에 강함
                                if (targetElement == eElemental.earth)  rate = 1.5f;  // 땅은 불에 약함
                                break;
                            case eElemental.water:
                                if (targetElement == eElemental.wind)   rate = 0.5f;  // 바람은 물에 강함
                                if (targetElement == eElemental.fire)   rate = 1.5f;  // 불은 물에 약함
                                break;
                            case eElemental.earth:
                                if (targetElement == eElemental.fire)   rate = 0.5f;  // 불은 땅에 강함
                                if (targetElement == eElemental.wind)   rate = 1.5f;  // 바람은 땅에 약함
                                break;
                            case eElemental.wind:
                                if (targetElement == eElemental.earth)  rate = 0.5f;  // 땅은 바람에 강함
                                if (targetElement == eElemental.water)  rate = 1.5f;  // 물은 바람에 약함
                                break;
                        }
                        // Elemental rate applies only when both sides have an element; other pairs
                        // keep 1.0. Example: 40 fire damage on earth gives (int)(40*1.5)=60, then
                        // magic defence is subtracted.
                        iNormalAddDamage = (int)(iNormalAddDamage * rate);
                        // Magic defence is subtracted only inside this elemental branch, so a
                        // skill or target with no element skips both the rate and the defence.
                        iNormalAddDamage -= targetCharacter.CharacterStatus.GetMDef();
                        // Floor of 1 keeps an elemental hit from being cancelled or turned into
                        // healing by high magic defence.
                        if(iNormalAddDamage < 1)
                        {
                            iNormalAddDamage = 1;
                        }
                    }

                    int iReflectDamage = 0;
                    RALTENORDamageText.eDamageReflectResist eDamageReflectResist = RALTENORDamageText.eDamageReflectResist.None;
                    // The target's own reduction or reflection runs last and may return a
                    // reflected amount through iReflectDamage.
                    iNormalAddDamage = targetCharacter.CharacterStatus.CalcSkillAttackDamage(iNormalAddDamage, out iReflectDamage, out eDamageReflectResist);
                    targetCharacter.CommandDamage(
                        m_OwnerCharacter,
                        iNormalAddDamage, isDamageText, eDamageReflectResist);

                    if (iReflectDamage > 0)
                    {//반사 대미지 처리
                        // Reflected damage hits the caster and is attributed to the caster's
                        // current TargetCharacter, not to the character struck here.
                        m_OwnerCharacter.CommandDamage(
                            m_OwnerCharacter.TargetCharacter,
                            iReflectDamage, false, RALTENORDamageText.eDamageReflectResist.None);
                    }
                }
            }

            // SkillCritical is used only for damage above, so it is excluded here and does not
            // also create a buff.
            if (m_Skill.GetSkillData().m_Condition.m_CONDITION != eCondition.None && 
	            m_Skill.GetSkillData().m_Condition.m_CONDITION != eCondition.SkillCritical)
            {//BUFF 상태이상 적용
                // Heal always buffs the caster, once per character in the target list, even when
                // that target is dead.
                if (m_Skill.GetSkillData().m_Condition.m_CONDITION == eCondition.Heal)
                {//회복
                    makeSkill_Buff(m_OwnerCharacter);
                }
                else if (targetCharacter.IsAlive() == true)
                {
                    makeSkill_Buff(targetCharacter);
                }
            }
        }
    }

    /** BUFF 상태이상을 적용합니다.
    @param targetCharacter 상태이상이 적용될 캐릭터.
    */
    private void makeSkill_Buff(LMHCharacter targetCharacter)
    {
        // A condition that is already active is refreshed instead of stacked, so one character
        // holds at most one buff per condition type.
        if (Random.value <= m_Skill.GetSkillData().m_Condition.m_CONDITION_PROB)
        {//BUFF 적용
            LMHEffect_Buff effectBuff = targetCharacter.FindBuffEffect(m_Skill.GetSkillData().m_Condition.m_CONDITION);
            if (effectBuff != null)
            {//갱신
                effectBuff.ResetBuffConditionValue(m_Skill.GetSkillData().m_Condition);
            }
            else
            {//새로 적용
                // The result is cast with as, so a created effect that is not LMHEffect_Buff gives
                // null on the next line.
                effectBuff = LMHEffect.CreateEffectBuff(this, m_Skill.GetSkillData().m_EFFECT_CONDITION, targetCharacter) as LMHEffect_Buff;
                effectBuff.SetBuffConditionValue(m_Skill.GetSkillData().m_Condition);
            }
        }
    }

    /** 스킬 인스턴스를 파괴합니다.
    */
    public void DestroySkillInstance()
    {
        if (m_EffectMissile != null)
        {
            m_EffectMissile.DestroyEffect();
            m_EffectMissile = null;
        }

        // Effects are destroyed first and the list is cleared afterwards, since the list cannot be
        // changed while it is being enumerated.
        foreach (LMHEffect effect in m_listEffectBurst)
        {
            effect.DestroyEffect();
        }
        m_listEffectBurst.Clear();
    }

    /** @override 이펙트 제작자를 반환합니다.
    */
    public LMHCharacter IEM_GetOwnerCharacter()
    {
        return m_OwnerCharacter;
    }

    /** @override 스킬에의한 상태이상 데이타를 반환합니다.
    */
    public cConditionData IEM_GetConditionData()
    {
        return m_Skill.GetSkillData().m_Condition;
    }

    /** @override 스킬에 사용된 스킬 데이터를 반환합니다.
    */
    public RALTENORSkillData IEM_GetSkillData()
    {
        return m_Skill.GetSkillData();
    }

    /** @override 이펙트가 완료되었음을 알림을 받습니다.
    @param completedEffect 완료된 이펙트.
    */
    public void IEM_OnCompleteEffect(LMHEffect completedEffect)
    {
        // The missile slot is cleared before the burst is created, so the completion check below
        // sees only the bursts it spawned.
        if (completedEffect == m_EffectMissile)
        {//완료된 이펙트가 미사일이면
            m_EffectMissile = null;
            MakeSkill_Burst(completedEffect.GetCollisionPosition());  // 펑 처리
        }

        if (m_listEffectBurst.Contains(completedEffect))
        {//완료된 이펙트가 피격판정 이펙트일 경우
            m_listEffectBurst.Remove(completedEffect);
        }

        // The owning skill is told exactly when neither a missile nor any burst remains; a missile
        // whose burst found no targets ends here at once.
        if (m_listEffectBurst.Count == 0 && m_EffectMissile == null)
        {//미사일과 피격판정이펙트가 모두 완료되었다면 모든 이펙트가 완료된것
            m_Skill.OnCompleteSkillInstance(this);
        }
    }

    /** @override 끝나지 않는 이펙트가 완료되었음을 알림을 받습니다.
    @param completedEffect 완료된 이펙트.
    */
    public void IEM_OnCompleteEffect_customEffect_MakeOnlyBurst(LMHEffect completedEffect)
    {
        // This may run many times for one persistent effect, and each call deals a fresh round of
        // damage at the current collision point.
        MakeSkill_Burst(completedEffect.GetCollisionPosition());  // 펑 처리
    }

    /** @override 끝나지 않는 이펙트가 완료되었음을 알림을 받습니다.
    @param completedEffect 완료된 이펙트.
    */
    public void IEM_OnCompleteEffect_customEffect_Completed(LMHEffect completedEffect)
    {
        m_EffectMissile = null;

        // Completion is reported only when no bursts remain; otherwise the last burst's own
        // completion reports it.
        if (m_listEffectBurst.Count == 0)
        {//더이상이 총알이 없으면 스킬 완료 처리
            m_Skill.OnCompleteSkillInstance(this);
        }
    }
}

/** 스킬 인스턴스 클래스입니다.
*/
public class LMHSkillInstance_BuffOnly : LMHEffect.ILMHEffectMaker
{
    /** 기본 생성자입니다.
    */
    public LMHSkillInstance_BuffOnly() : base()
    {
    }

    /** 버프 스킬 인스턴스를 시전합니다.
    @param targetCharacter 상태이상이 적용될 캐릭터.
    @param conditionData 상태이상 데이타.
    @param uiEffect 이펙트 ID.
    */
    public void StartSkillInstant(LMHCharacter targetCharacter, cConditionData conditionData, uint uiEffect)
    {
        // Standalone buff with no casting skill, so every getter returns null and completion
        // callbacks do nothing.
        if (Random.value <= conditionData.m_CONDITION_PROB)
        {//BUFF 적용
            LMHEffect_Buff effectBuff = targetCharacter.FindBuffEffect(conditionData.m_CONDITION);
            if (effectBuff != null)
            {//갱신
                effectBuff.ResetBuffConditionValue(conditionData);
            }
            else
            {//새로 적용
                effectBuff = LMHEffect.CreateEffectBuff(this, uiEffect, targetCharacter) as LMHEffect_Buff;
                effectBuff.SetBuffConditionValue(conditionData);
            }
        }
    }

    /** @override 이펙트 제작자를 반환합니다.
    */
    public LMHCharacter IEM_GetOwnerCharacter()
    {
        return null;
    }
    
    /** @override 스킬에의한 상태이상 데이타를 반환합니다.
    */
    public cConditionData IEM_GetConditionData()
    {
        return null;
    }
    
    /** @override 스킬의 스킬 데이타를 반환합니다.
    */
    public RALTENORSkillData IEM_GetSkillData()
    {
        return null;
    }

    /** @override 이펙트가 완료되었음을 알림을 받습니다.
    @param completedEffect 완료된 이펙트.
    */
    public void IEM_OnCompleteEffect(LMHEffect completedEffect)
    {
    }

    /** @override 끝나지 않는 이펙트가 완료되었음을 알림을 받습니다.
    @param completedEffect 완료된 이펙트.
    */
    public void IEM_OnCompleteEffect_customEffect_MakeOnlyBurst(LMHEffect completedEffect)
    {
    }

    /** @override 끝나지 않는 이펙트가 완료되었음을 알림을 받습니다.
    @param completedEffect 완료된 이펙트.
    */
    public void IEM_OnCompleteEffect_customEffect_Completed(LMHEffect completedEffect)
    {
    }
}
