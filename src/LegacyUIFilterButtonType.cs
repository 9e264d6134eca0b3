namespace Briletro
{
	/// <summary>
	/// The look of a filter button: plain or chosen.
	/// </summary>
	public enum LegacyUIFilterButtonType
	{
		Normal,
		Selected,
	}
}
