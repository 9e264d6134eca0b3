namespace Briletro
{
	/// <summary>
	/// Grades start at 1 and rise with rarity.
	/// </summary>
	public enum RareClass : int
	{
		Normal = 1,
		Rare = 2,
		SuperRare = 3,
		UltraRare = 4,
		LegendRare = 5,
		R_3 = SuperRare,
		R_4 = UltraRare,
	}
}
