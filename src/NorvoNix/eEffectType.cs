namespace NorvoNix
{
	/// <summary>
	/// Kind of effect to create (Effect TYPE column).
	/// </summary>
	public enum eEffectType
	{
		none = 0,
		missile,
		burst,
		buff,
		buff_loop4,
		buff_text,
		custom_blizzard,
		custom_earthquake,
		custom_thunderstorm,
		custom_vampirictouch,
		custom_hellfire
	}
}
