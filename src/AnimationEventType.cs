/*
 * Animation event kinds numbered 1 (IgnoreMove) through 6 (IgnoreLookAt).
 */
using Briletro;

namespace Briletro
{
	public enum AnimationEventType
	{
		IgnoreMove = 1,
		FootPrint,
		Loop,
		Effect,
		SE,
		IgnoreLookAt
	}
}
