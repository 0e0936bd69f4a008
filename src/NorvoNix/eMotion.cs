/*
 * Motion kinds, with none at 0 as the default value.
 */
namespace NorvoNix
{
	public enum eMotion
	{
		none = 0,
		attack,
		spell1
	}
}
