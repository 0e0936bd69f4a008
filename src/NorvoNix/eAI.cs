namespace NorvoNix
{
	/// <summary>
	/// Special behaviour of an enemy (Enemy AI_LIST column, with its value in AI_VALUE_LIST).
	/// </summary>
	public enum eAI
	{
		None = 0,
		Friendly,
		FinalSpell,
		Absorb,
		MeleeResist,
		MeleeReflect,
		SkillResist,
		SkillReflect,
		FleeHp
	}
}
