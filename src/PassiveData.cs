/*
 * Bundles passive stat modifiers: base and equipment parameters plus counters, millisecond timings
 * and two flags, combined two at a time by Add.
 */
namespace Briletro
{
	public struct PassiveData
	{
		public CharacterStatusBaseParameter baseParam;
		public CharacterStatusEquipParameter equipParam;
		public int attackCount;
		public int attackCountLimit;
		public int damageLimit;
		public int autoAttackHeal;
		public int subEquipSlot;
		public int deckNum;
		public int castMsTime;
		public int coolDownMsTime;
		public int criticalCheckMsTime;
		public bool stun;
		public bool dualWeaponEnabled;

		/// <summary>
		/// Builds result field by field. Nested parameters go through their own Add, integers are
		/// summed, and the two bools are ORed, so a flag set on either side is set in the result.
		/// Every field is assigned, as the out parameter requires.
		/// </summary>
		public static void Add (ref PassiveData lhs, ref PassiveData rhs, out PassiveData result)
		{
			CharacterStatusBaseParameter.Add (ref lhs.baseParam, ref rhs.baseParam, out result.baseParam);
			CharacterStatusEquipParameter.Add (ref lhs.equipParam, ref rhs.equipParam, out result.equipParam);

			result.attackCount = lhs.attackCount + rhs.attackCount;
			result.attackCountLimit = lhs.attackCountLimit + rhs.attackCountLimit;
			result.damageLimit = lhs.damageLimit + rhs.damageLimit;
			result.autoAttackHeal = lhs.autoAttackHeal + rhs.autoAttackHeal;
			result.subEquipSlot = lhs.subEquipSlot + rhs.subEquipSlot;
			result.deckNum = lhs.deckNum + rhs.deckNum;
			result.castMsTime = lhs.castMsTime + rhs.castMsTime;
			result.coolDownMsTime = lhs.coolDownMsTime + rhs.coolDownMsTime;
			result.criticalCheckMsTime = lhs.criticalCheckMsTime + rhs.criticalCheckMsTime;
			result.stun = lhs.stun || rhs.stun;
			result.dualWeaponEnabled = lhs.dualWeaponEnabled || rhs.dualWeaponEnabled;
		}
	}
}
