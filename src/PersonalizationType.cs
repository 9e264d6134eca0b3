/*
 * Three personalization states from 0 to 2, with Max (3) equal to their count and usable as a loop
 * bound.
 */
namespace Briletro
{
	public enum PersonalizationType : int
	{
		Enabled = 0,
		Frozen = 1,
		Disabled = 2,
		Max = 3,
	}
}
