// Sort order of an item list: each key ascending then descending, in the sort popup's order.
namespace Briletro
{
	public enum ItemSortType
	{
		DefaultAsc,
		DefaultDesc,
		ObtainedTimeAsc,
		ObtainedTimeDesc,
		RareRankAsc,
		RareRankDesc,
		LevelAsc,
		LevelDesc,
		LimitBreakAsc,
		LimitBreakDesc,
		TotalPowerAsc,
		TotalPowerDesc,
		PhysicalAttackAsc,
		PhysicalAttackDesc,
		PhysicalDefenseAsc,
		PhysicalDefenseDesc,
		MagicAttackAsc,
		MagicAttackDesc,
		MagicDefenseAsc,
		MagicDefenseDesc
	}
}
