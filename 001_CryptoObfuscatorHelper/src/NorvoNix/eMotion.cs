namespace NorvoNix
{
	/// <summary>
	/// Skill MOTION column. The code reads no value of it, so the data uses "none".
	/// </summary>
	public enum eMotion
	{
		none = 0
	}
}
