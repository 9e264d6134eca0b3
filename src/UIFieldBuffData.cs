/*
 * Holds one buff row's data; buffType selects whether fieldBuff or bondBuff supplies the remaining
 * time.
 */
namespace Briletro
{
	public class UIFieldBuffData
	{
		public enum BuffType
		{
			FieldBuff,
			BondBuff
		}

		public int allIndex;

		public BuffType buffType;

		public ActiveFieldBuffData fieldBuff;

		public ActiveBondBuffData bondBuff;

		public AbilityEffectData abilityEffect;
	}
}
