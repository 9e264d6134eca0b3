/*
 * Lists integer revive response codes, with None at 0.
 */
namespace Briletro
{
	public enum ReviveResponseCode : int
	{
		None = 0,
		Requested = 1,
		BattleFinished = 2,
		GemShortage = 3
	};
}
