namespace NorvoNix
{
	/// <summary>
	/// Who a skill is used on (Skill TARGET column).
	/// </summary>
	public enum eSkillTarget
	{
		None = 0,
		Self,
		Enemy
	}
}
