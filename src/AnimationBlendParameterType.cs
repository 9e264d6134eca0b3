/*
 * Blend parameter kinds; Max (2) lies one past MoveElapsedTime (1).
 */
using Briletro;

namespace Briletro
{
	public enum AnimationBlendParameterType
	{
		MoveElapsedTime = 1,
		Max
	}
}
