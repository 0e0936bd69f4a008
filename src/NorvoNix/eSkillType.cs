namespace NorvoNix
{
	/// <summary>
	/// Skill kind (Skill TYPE column).
	/// </summary>
	public enum eSkillType
	{
		None = 0,
		Active,
		Passive
	}
}
