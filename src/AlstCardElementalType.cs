/*
 * Card elements: None 0, then Fire, Water, Earth and Wind as 1 to 4.
 */
namespace Briletro
{
	public enum AlstCardElementalType
	{
		None,
		Fire,
		Water,
		Earth,
		Wind
	}
}
