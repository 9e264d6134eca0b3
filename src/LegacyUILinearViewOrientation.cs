/*
 * Two-value orientation choice: Horizontal is 0 and Vertical is 1.
 */
namespace Briletro
{
	public enum LegacyUILinearViewOrientation
	{
		Horizontal,
		Vertical,
	}
}
