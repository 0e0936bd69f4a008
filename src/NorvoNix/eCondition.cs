namespace NorvoNix
{
	/// <summary>
	/// Condition a skill, item or buff applies (Skill and Item CONDITION columns). As in every enum
	/// here, value 0 is the "none" cell and the value of a name the table does not know.
	/// </summary>
	public enum eCondition
	{
		None = 0,
		MaxHP,
		AttackDamage,
		AttackDamageDown,
		Defense,
		DefenseDown,
		AttackSpeed,
		AttackSpeedDown,
		MoveSpeed,
		MoveSpeedDown,
		Speed,
		Slow,
		Absorb,
		MeleeCritical,
		SkillCritical,
		CriticalBuff,
		Heal,
		Burn,
		Stun,
		Hide
	}
}
