namespace Briletro
{
	/// <summary>
	/// The ID sorts come first here, and obtained time after, which is the reverse of
	/// PresentBoxSortType.
	/// </summary>
	public enum RecipeSortType : int
	{
		None = -1,
		IdAsc = 0,
		IdDesc = 1,
		ObtainedTimeAsc = 2,
		ObtainedTimeDesc = 3,
		Max = 4,
	}
}
