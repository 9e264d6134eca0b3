/*
 * Two-way int choice between sorting (0) and filtering (1).
 */
namespace Briletro
{
	public enum SortFilterTypeCategory : int
	{
		Sort,
		Filter
	}
}
