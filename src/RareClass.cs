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
		// Treasure / harvest model ranks, with the same thresholds UIResource uses for R_3 / R_4.
		Treasure = SuperRare,
		Precious = UltraRare,
	}
}
