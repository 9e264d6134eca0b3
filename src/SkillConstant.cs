/*
 * Holds skill enums and two int constants. The conditional, area and flag enums give each member
 * one bit, so members combine with |; for example, SkillEffectArea.All equals 0b01 | 0b10 = 3.
 */
namespace Briletro
{
	public enum SkillConditionalType
	{
		None		 = 0b0000_0000,
		ElementalOr	 = 0b0000_0001,
		ElementalAnd = 0b0000_0010,
		SkillOr		 = 0b0000_0100,
		SkillAnd	 = 0b0000_1000,
		All			 = 0b1111_1111
	}

	public enum SkillEffectArea
	{
		/// <summary>
		/// Field is zero, so it can only be tested by equality, because ANDing any value with zero
		/// yields zero.
		/// </summary>
		Field		= 0b00,
		Targets		= 0b01,
		Attackers	= 0b10,
		All			= Targets | Attackers
	}

	public enum SkillFlag
	{
		None                 = 0b00000,
		WeaponMotionEnabled  = 0b00001
	}

	public static class SkillConstant
	{
		public const int SKILL_COMMAND_ESCAPE = 5;
		public const int SKILL_CHAIN = 7;
	}

	public enum SkillMotionState : int
	{
		Idle,
		Attack,
		AriaStart,
		Magic,
		DefenseStart,
		Damage,
		Dead,
		AvoidStart
	}

	public enum SkillGlobalPosition : int
	{
		SetAreaTargets,
		SetCharacter,
		SetEffect
	}
}
