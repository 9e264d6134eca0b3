/*
 * Card battle operation codes numbered 1 (SendBattleInvite) through 13 (UpdateCardDeck); no code
 * is 0.
 */
namespace Briletro
{
	public enum AlstCardBattleOperationCode
	{
		SendBattleInvite = 1,
		ReceiveBattleInviteInfo,
		BattleInviteResult,
		DeckSelection,
		CardSelection,
		BattleJudg,
		Reward,
		Retry,
		ReceiveCardDeck,
		ReceiveCardList,
		Exit,
		UpdateCardInventory,
		UpdateCardDeck
	}
}
