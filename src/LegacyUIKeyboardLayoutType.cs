namespace Briletro
{
	/// <summary>
	/// How the input view lays out its keyboard for the screen's orientation.
	/// </summary>
	public enum LegacyUIKeyboardLayoutType
	{
		Portrait,
		Landscape,
	}
}
