/*
 * Lists shadow modes None, Circle and Soft as 0–2; Max is 3, their count.
 */
namespace Briletro
{
	public enum ShadowType : int
	{
		None = 0,
		Circle,
		Soft,

		Max
	}
}
