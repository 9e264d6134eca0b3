/*
 * Active skill categories numbered 0 (None) through 7 (Escape).
 */
using Briletro;

namespace Briletro
{
	public enum ActiveSkillType
	{
		None,
		PhysicalAttack,
		MagicalAttack,
		PhysicalAndMagicalAttack,
		Support,
		Defense,
		Avoid,
		Escape
	}
}
