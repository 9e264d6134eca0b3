/*
 * Four int skill categories numbered from zero, Attack through Damage.
 */
namespace Briletro
{
	public enum ShowSkillCategory : int
	{
		Attack,
		Buff,
		Debuff,
		Damage
	}
}
