/*
 * Horizontal anchor choice for numbers: Left 0, Center 1, Right 2.
 */
namespace Briletro
{
	public enum LegacyUINumberAnchor
	{
		Left,
		Center,
		Right
	}
}
