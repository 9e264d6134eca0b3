/*
 * Three movie fitting modes: None 0, Crop 1 and LetterBox 2.
 */
namespace Briletro
{
	public enum LegacyUIMovieScalingMode
	{
		None,
		Crop,
		LetterBox,
	}
}
