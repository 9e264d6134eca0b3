/*
 * Mining drop outcome: Success 0 or GreatSuccess 1.
 */
namespace Briletro
{
	public enum MiningDropCategory
	{
		Success = 0,
		GreatSuccess
	}
}
