/*
 * Passive skill filter choices where None (-1) sits below All (0), and Max (5) equals the count of
 * members 0 to 4.
 */
namespace Briletro
{
	public enum PassiveSkillFilterType : int
	{
		None = -1,
		All = 0,
		Character = 1,
		Skill = 2,
		Job = 3,
		Equip = 4,
		Max = 5,
	}
}
