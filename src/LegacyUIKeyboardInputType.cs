namespace Briletro
{
	/// <summary>
	/// The characters a text field takes, which picks its keyboard.
	/// </summary>
	public enum LegacyUIKeyboardInputType
	{
		Default,
		ASCII,
		Japanese,
		Katakana,
		NumbersAndPunctuation,
	}
}
