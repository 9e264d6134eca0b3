/*
 * Four compass directions from East 0 to North 3, with Max 4 as their count.
 */
namespace Briletro
{
	public enum NextRoomNumber
	{
		East,
		West,
		South,
		North,
		Max,
	}
}
