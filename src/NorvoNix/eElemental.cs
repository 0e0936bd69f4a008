namespace NorvoNix
{
	/// <summary>
	/// Element of a skill or an enemy (Enemy COLORTYPE and WEAK, Skill ELEMENTAL columns).
	/// </summary>
	public enum eElemental
	{
		none = 0,
		fire,
		water,
		wind,
		earth
	}
}
