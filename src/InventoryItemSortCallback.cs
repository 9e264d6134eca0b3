/*
 * Declares a generic comparer delegate taking two T values and returning int, with the same shape
 * as System.Comparison<T>.
 */
namespace Briletro
{
	public delegate int SortCallback<T>(T lhs, T rhs);
}
