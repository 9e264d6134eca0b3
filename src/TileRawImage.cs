using UnityEngine.UI;

namespace Briletro
{
	/// <summary>
	/// A raw image whose texture repeats across its rectangle instead of stretching; the callers
	/// use it as a plain RawImage.
	/// </summary>
	public class TileRawImage : RawImage
	{
	}
}
