/*
 * Manages one skill slot of a character: its data, its cooldown and the skill instances it has
 * started. UseSkill refuses to cast during cooldown. ForceUseSkill always casts, keeps the
 * instance only if it started, and restarts the cooldown. OnTick counts the cooldown down while
 * the owner is alive. In boss mode, the player's slot button is disabled on cast and re-enabled
 * when the cooldown runs out. Instances remove themselves through OnCompleteSkillInstance;
 * ResetSkill destroys any left.
 */
using System.Collections.Generic;

public class RALTENORSkill
{
	private LMHCharacter m_OwnerCharacter;
	private int m_nSkillSlotIdx;
	private RALTENORDataTable_Skill.RALTENORSkillData m_SkillData;

	private List<LMHSkillInstance> m_listSkillInstance;

	private float m_fCurrentCoolTime;

	public void InitializeSkill(LMHCharacter ownerCharacter, int nSkillSlotIdx, RALTENORDataTable_Skill.RALTENORSkillData skillData)
	{
		m_OwnerCharacter = ownerCharacter;
		m_nSkillSlotIdx = nSkillSlotIdx;
		m_SkillData = skillData;

		m_listSkillInstance = new List<LMHSkillInstance>();
		m_fCurrentCoolTime = 0f;
	}

	public void UseSkill(LMHCharacter targetCharacter)
	{
		if(m_fCurrentCoolTime > 0f) { // 쿨타임
			return;
		}

		ForceUseSkill(targetCharacter);
	}

	public void ForceUseSkill(LMHCharacter targetCharacter)
	{
		LMHSkillInstance skillInstance = new LMHSkillInstance();
		bool bStarted = skillInstance.StartSkillInstant(this, m_OwnerCharacter, targetCharacter);
		if(bStarted == true) {
			m_listSkillInstance.Add(skillInstance);
		}

		// The cooldown restarts even when the instance failed to start.
		m_fCurrentCoolTime = m_SkillData.m_COOLTIME;

		if(m_OwnerCharacter.m_IsPlayer == true && LMHBattle.Instance.IsInBossMode() == true) {
			LMHBattle.Instance.m_BattleUI_Boss.DisableSkillButton(m_nSkillSlotIdx);
		}
	}

	public float GetCoolTime()
	{
		return m_fCurrentCoolTime;
	}

	public float GetCoolTimeRatio()
	{
		if(m_SkillData == null) return 0f;
		// For example, 3 s left of a 10 s cooldown gives 0.3, and a fresh cast gives 1.
		return m_fCurrentCoolTime / m_SkillData.m_COOLTIME;
	}

	public void ResetCooltime()
	{
		m_fCurrentCoolTime = 0f;
	}

	public void OnTick(float fDeltaTime)
	{
		// The cooldown is paused while the owner is dead.
		if(m_fCurrentCoolTime > 0f && m_OwnerCharacter.CharacterStatus.IsAlive() == true) {
			m_fCurrentCoolTime -= fDeltaTime;
			// An overshoot below zero is clamped to zero, and the slot button is re-enabled in the
			// same step.
			if(m_fCurrentCoolTime < 0f) {
				m_fCurrentCoolTime = 0f;

				if(m_OwnerCharacter.m_IsPlayer == true && LMHBattle.Instance.IsInBossMode() == true) {
					LMHBattle.Instance.m_BattleUI_Boss.EnableSkillButton(m_nSkillSlotIdx);
				}
			}
		}
	}

	public int DebugGetSkillInstanceCount()
	{
		return m_listSkillInstance.Count;
	}

	public void ChangeSkillData(RALTENORDataTable_Skill.RALTENORSkillData skillData)
	{
		// The remaining cooldown is kept, so GetCoolTimeRatio then divides it by the new data's
		// cooldown.
		m_SkillData = skillData;
	}

	public RALTENORDataTable_Skill.RALTENORSkillData GetSkillData()
	{
		return m_SkillData;
	}

	public void OnCompleteSkillInstance(LMHSkillInstance skillInstance)
	{
		m_listSkillInstance.Remove(skillInstance);
	}

	public void ResetSkill()
	{
		// Each live instance is destroyed before the list is cleared, and the cooldown is reset to
		// zero.
		foreach(LMHSkillInstance skillInstance in m_listSkillInstance) {
			skillInstance.DestroySkillInstance();
		}
		m_listSkillInstance.Clear();

		m_fCurrentCoolTime = 0f;
	}
}
