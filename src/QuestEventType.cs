namespace Briletro
{
	/// <summary>
	/// Event quest element types from 0 to 5, where None is an alias for NoneElemental (0).
	/// </summary>
	public enum QuestEventType : int
	{
		NoneElemental = 0,
		FireElemental = 1,
		WaterElemental = 2,
		EarthElemental = 3,
		WindElemental = 4,
		Zell = 5,
		None = NoneElemental,
	}
}
