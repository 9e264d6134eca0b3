namespace Briletro
{
	/// <summary>
	/// UIDirectDataの行に出すアイコンの種類 (NONE shows the blank icon; FISH is the fish dictionary's rows)
	/// </summary>
	public enum IconType
	{
		NONE,
		FISH,
	}
}
