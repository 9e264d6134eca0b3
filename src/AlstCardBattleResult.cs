/*
 * Card battle result codes: Success is 0, and the other outcomes run from 1 to 8.
 */
namespace Briletro
{
	public enum AlstCardBattleResult
	{
		Success,
		Failure,
		NoResponse,
		NoHaveDeck,
		NotSelectedDeckNumber,
		NotSelectedCardNumber,
		TargetOtherBattle,
		TargetNoHaveDeck,
		BattleCancel
	}
}
