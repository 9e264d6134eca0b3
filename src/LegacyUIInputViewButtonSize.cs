namespace Briletro
{
	/// <summary>
	/// The size of an input view key.
	/// </summary>
	public enum LegacyUIInputViewButtonSize
	{
		M,
	}
}
