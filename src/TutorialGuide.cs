// Tutorial sequence values named by the equip item list: the avatar tutorial stays on its side-menu step while the player picks the item.
namespace Briletro
{
	public static class TutorialGuide
	{
		public const int SEQUENCE_SELECT_ITEM = AvatarTutorialFieldMain.SequenceSideMenu;
	}
}
