/*
 * Skill action trigger kinds, where None is 0, the default value.
 */
namespace Briletro
{
	public enum SkillActionTrigger : int
	{
		None,
		Use,
		AttackWarning
	}
}
