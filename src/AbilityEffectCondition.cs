/*
 * Conditions for applying an ability effect; None and Empty alias Always (0), and numbering jumps
 * to 6 at EquippedWeapon.
 */
using Briletro;

namespace Briletro
{
	public enum AbilityEffectCondition
	{
		Always,
		AtDamageCalculationByEnemyFamilyWeak,
		EquippedWeapon = 6,
		AtDamageCalculationByCardOfJobFamily,
		EquippedWeaponFamily,
		BuffEffectGroupUnder,
		BuffEffectGroupOver,
		DualWeaponMainEquippedWeaponFamily,
		DualWeaponSubEquippedWeaponFamily,
		Constant,
		None = Always,
		Empty = Always
	}
}
