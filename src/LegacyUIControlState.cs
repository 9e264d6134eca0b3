namespace Briletro
{
	/// <summary>
	/// The state a control's title or colour is set for.
	/// </summary>
	public enum LegacyUIControlState
	{
		Normal,
		Highlighted,
		Selected,
		Disabled,
	}
}
