/*
 * Race categories; none is 0, the default enum value.
 */
namespace NorvoNix
{
	public enum eRace
	{
		none = 0,
		humanoid,
		beast,
		demon,
		undead
	}
}
