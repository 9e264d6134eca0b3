// Stands in for the missing BattleResult: what a finished battle leaves for the field's scripts and events (the enemies it had, how it ended).
namespace Briletro
{
	public struct BattleResult
	{
		public BattleResultType resultType;
		public int[] enemyIds;
		public int baseExp;
		public int gold;
	}
}
