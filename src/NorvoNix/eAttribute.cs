namespace NorvoNix
{
	/// <summary>
	/// Feature of an enemy shown on the boss list (Enemy ATTRIBUTE column).
	/// </summary>
	public enum eAttribute
	{
		none = 0,
		strong_attack,
		strong_defense,
		physical_immune
	}
}
