/*
 * Ability effect flags numbered in sequence: None 0, SkillLevelPowerUp 1, SubEquipEnabled 2.
 */
using Briletro;

namespace Briletro
{
	public enum AbilityEffectFlag
	{
		None,
		SkillLevelPowerUp,
		SubEquipEnabled
	}
}
