// Message numbers of visiting_list_menu.msg named by the visiting list screens.
namespace Briletro
{
	public static class VisitListMenuMsgNo
	{
		// Nothing in src fixes these numbers: numbered in the order callers first use them, after VisitingListMenuMessage's 1 and 2
		public const int TitleFriend = 3;	// followed by Bond, Random, Favorite in VisitingListType order
		public const int MoveConfirm = 7;

		public static string GetTitleMessage(FieldMessageResource message, VisitingListType listType)
		{
			return message.visitingListMenuMessage.GetMessage(TitleFriend + (int)listType);
		}
	}
}
