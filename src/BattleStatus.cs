// Stands in for the missing BattleStatus: a character's battle-only state, its status effects (buffs and debuffs) that run out by time or by count.
namespace Briletro
{
	public class BattleStatus
	{
		public BattleStatusEffectList buffStatus = new BattleStatusEffectList();

		public void Update(float deltaTime)
		{
			buffStatus.Update(deltaTime);
		}
	}
}
