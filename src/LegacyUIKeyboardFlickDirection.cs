namespace Briletro
{
	/// <summary>
	/// The way a key was flicked; Center is a plain tap.
	/// </summary>
	public enum LegacyUIKeyboardFlickDirection
	{
		Center,
		Up,
		Down,
		Left,
		Right,
	}
}
