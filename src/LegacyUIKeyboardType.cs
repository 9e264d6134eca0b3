namespace Briletro
{
	/// <summary>
	/// The input view's keyboards, in the order the input view makes them.
	/// </summary>
	public enum LegacyUIKeyboardType
	{
		JapaneseKana,
		JapaneseRomaji,
		Kaomoji,
	}
}
