namespace NorvoNix
{
	/// <summary>
	/// Item InventoryType column; instance items are used at once when picked up in a boss stage.
	/// </summary>
	public enum eInventoryType
	{
		none = 0,
		weapon,
		scroll,
		material,
		instance
	}
}
