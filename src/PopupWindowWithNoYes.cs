// Button results of the popup UIPopupWindow.createNewPopupWindowWithNoYes builds: No is added first, then Yes.
namespace Briletro
{
	public static class PopupWindowWithNoYes
	{
		public enum StateId
		{
			No = 0,
			Yes = 1,
		}
	}
}
