// Stands in for the missing live streaming menu: streaming runs through a phone streaming app, so on this platform the menu shows its title and closes
namespace Briletro
{
	public class LiveStreamingMenuMain : IScene
	{
		private bool _bootSystemMenu;
		private UIPopupWindow _popup;

		public void Start(bool bootSystemMenu, FieldContext fieldContext, GameConfigData gameConfigData, LegacyUICreator uiCreator)
		{
			_bootSystemMenu = bootSystemMenu;
			FieldMessageResource message = fieldContext.messageResource;
			_popup = UIPopupWindow.createNewPopupWindowWithOK(message.systemMenuMessage.GetMessage(110), string.Empty, message.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_CLOSE));
			UIGlobal.uiManager.instantiateAndAdd(_popup);
		}

		public void Update()
		{
			if (_popup != null && _popup.getResult() != UIPopupWindow.NONE) {
				Destroy();
			}
		}

		public bool IsFinished()
		{
			return _popup == null;
		}

		public void Destroy()
		{
			if (_popup != null) {
				_popup.setDestroyImmediately();
				_popup = null;
			}
		}

		public bool IsBootSystemMenu()
		{
			return _bootSystemMenu;
		}
	}
}
