/*
 * Holds float constants that pair a first delay with a repeat interval for walk, run and dash foot
 * effects.
 */
namespace Briletro
{
	public class CharacterAnimationEventConstant
	{
		public const float WalkFootEffectTime = 0.13333334f;
		public const float WalkFootEffectPulseTime = 0.6666667f;
		public const float RunFootEffectTime = 0.26666668f;
		public const float RunFootEffectPulseTime = 0.4f;
		public const float DashFootEffectTime = 0.06666667f;
		public const float DashFootEffectPulseTime = 0.33333334f;
	}
}
