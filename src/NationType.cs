/*
 * Nation choice where None is 0 and A, B and C are 1 to 3.
 */
namespace Briletro
{
	public enum NationType
	{
		None,
		A,
		B,
		C,
	}
}
