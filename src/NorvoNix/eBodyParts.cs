/*
 * Body-part slots, where none equals 0, the default value.
 */
namespace NorvoNix
{
	public enum eBodyParts
	{
		none = 0,
		weapon
	}
}
