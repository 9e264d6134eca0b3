/*
 * Two ways to remove a battle status effect: by time or by count.
 */
namespace Briletro {
	public enum BattleStatusEffectRemoveType {
		Time,
		Count
	}
}
