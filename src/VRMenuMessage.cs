// Message numbers of the VR menu's message table.
namespace Briletro
{
	public static class VRMenuMessage
	{
		// Nothing in src fixes these numbers: numbered in the order VRSelectMenuMain first uses them.
		public static class Text
		{
			public const int VRMenuTitle = 1;
			public const int SelectVRButtonExplanation = 2;
			public const int VRType_1 = 3;
			public const int VRType_2 = 4;
			public const int VRType_3 = 5;
			public const int VRType_4 = 6;
		}
	}
}
