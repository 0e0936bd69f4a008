namespace NorvoNix
{
	/// <summary>
	/// Where a buff or burst effect sits on the character (Effect PART column).
	/// </summary>
	public enum eEffectPart
	{
		none = 0,
		body,
		head
	}
}
