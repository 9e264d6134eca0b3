// One row of the numbers shop's exchange bonus list: the exchange amount it needs, its bonus, whether reached.
namespace Briletro
{
	public class UINumbersExchangeBonusItemData
	{
		public int amountCondition;
		public NumbersBonusEffectType bonusType;
		public int value;
		public bool isReach;
	}
}
