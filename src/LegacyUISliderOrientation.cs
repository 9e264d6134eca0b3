/*
 * Slider axis choice, Horizontal 0 or Vertical 1, with the same values as the linear view
 * orientation.
 */
namespace Briletro
{
	public enum LegacyUISliderOrientation
	{
		Horizontal,
		Vertical,
	}
}
