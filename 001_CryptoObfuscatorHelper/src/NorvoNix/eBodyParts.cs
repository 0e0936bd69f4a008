namespace NorvoNix
{
	/// <summary>
	/// Item BodyParts column. The code reads no value of it, so the data uses "none".
	/// </summary>
	public enum eBodyParts
	{
		none = 0
	}
}
