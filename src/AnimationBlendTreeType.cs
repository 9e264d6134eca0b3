/*
 * Blend tree kinds numbered from 1 (Simple1D) to 5 (Direct).
 */
using Briletro;

namespace Briletro
{
	public enum AnimationBlendTreeType
	{
		Simple1D = 1,
		SimpleDirectional2D,
		FreeformDirectional2D,
		FreeformCartesian2D,
		Direct
	}
}
