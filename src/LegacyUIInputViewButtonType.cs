namespace Briletro
{
	/// <summary>
	/// What an input view key does.
	/// </summary>
	public enum LegacyUIInputViewButtonType
	{
		Normal,
		Backspace,
		Conversion,
		Guide,
		Keyboard,
		Left,
		Right,
		Return,
		Send,
		Shift1,
		Shift2,
		Shift3,
		Space,
		Special,
	}
}
