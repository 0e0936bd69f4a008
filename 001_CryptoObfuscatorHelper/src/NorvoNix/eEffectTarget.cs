namespace NorvoNix
{
	/// <summary>
	/// Effect TARGET column. The code reads no value of it, so the data uses "none".
	/// </summary>
	public enum eEffectTarget
	{
		none = 0
	}
}
