/*
 * Integer ids 1 to 3 for the common pet and rider blend trees.
 */
using Briletro;

namespace Briletro
{
	public static class AnimationBlendTreeConstant
	{
		public const int PetRideCommon = 1;
		public const int MainRiderCommon = 2;
		public const int SubRiderCommon = 3;
	}
}
