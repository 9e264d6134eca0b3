/*
 * Axis choice where None is 0, so a default value selects no axis.
 */
namespace Briletro
{
	public enum SkeletalControllerAxis : int
	{
		None,
		X,
		Y,
		Z
	}
}
