namespace Briletro
{
	/// <summary>
	/// Sort orders for presents in ascending and descending pairs, Asc even and Desc odd, where Max
	/// (6) is their count.
	/// </summary>
	public enum PresentBoxSortType : int
	{
		None = -1,
		ObtainedTimeAsc = 0,
		ObtainedTimeDesc = 1,
		IdAsc = 2,
		IdDesc = 3,
		RareRankAsc = 4,
		RareRankDesc = 5,
		Max = 6,
	}
}
