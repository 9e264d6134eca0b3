// Sort choices of the album's sort popup: by the date a picture was got, or by illustration id.
namespace Briletro
{
	public enum AlbumMapSortFilterType
	{
		GetDate,
		IllustId,
	}
}
