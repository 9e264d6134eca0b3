/*
 * Two culling modes: AlwaysAnimate (0) and CullCompletely (1).
 */
using Briletro;

namespace Briletro
{
	public enum AnimationCullingMode
	{
		AlwaysAnimate,
		CullCompletely
	}
}
