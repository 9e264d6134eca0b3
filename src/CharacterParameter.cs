/*
 * Pure data holder with no logic: every field is public, starts at zero, false or null, and holds
 * whatever its writer last stored.
 */
namespace Briletro
{
	// 装備とパッシブを反映した最終パラメータ (CharacterStatusUtil.CalculateParameterAfterEquip が書く)
	public class CharacterParameter
	{
		public CharacterStatusBaseParameter baseParam;
		public CharacterStatusEquipParameter equipParam;
		public int subEquipSlot;
		public int deckNum;
		public int castMsTime;
		public int coolDownMsTime;
		public int criticalCheckMsTime;
		public bool stun;
		public int damageLimit;
		public int attackCountLimit;
		public int attackCount;
	}
}
