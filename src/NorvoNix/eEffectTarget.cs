/*
 * Targets an effect can apply to; none is 0, the default.
 */
namespace NorvoNix
{
	public enum eEffectTarget
	{
		none = 0,
		enemy,
		self
	}
}
