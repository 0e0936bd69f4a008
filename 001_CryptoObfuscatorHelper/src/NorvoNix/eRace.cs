namespace NorvoNix
{
	/// <summary>
	/// Enemy RACE column. The code reads no value of it, so the data uses "none".
	/// </summary>
	public enum eRace
	{
		none = 0
	}
}
