/*
 * Six stereo layouts, valued 0 to 5 in order; None is 0 and the default.
 */
namespace Briletro
{
	public enum Stereo3DType
	{
		None,
		Anaglyph,
		SideBySide,
		TopAndBottom,
		Interlaced,
		Checkerboard
	}
}
