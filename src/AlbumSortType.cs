/*
 * Album sort order; None is -1, and Max (2) counts IdAsc and IdDesc.
 */
namespace Briletro
{
	public enum AlbumSortType
	{
		None =-1,
		IdAsc,
		IdDesc,
		Max
	}
}
