// Stands in for the missing logout menu: asks yes/no; a yes tells the server, and its answer ends the field so GameMain returns to the title
namespace Briletro
{
	/// <summary>
	/// Select holds while the yes/no popup is up, WaitLogout follows the logout request, and Null
	/// means finished.
	/// </summary>
	public class LogoutMenuMain : IScene
	{
		private enum StateId
		{
			Null,
			Select,
			WaitLogout,
		}

		private StateId _state;
		/// <summary>
		/// Is kept only so that IsBootSystemMenu can report it.
		/// </summary>
		private bool _bootSystemMenu;
		private FieldMain _field;
		private FieldContext _fieldContext;
		private UIPopupWindow _alertYesNo;

		public void Start(bool bootSystemMenu, FieldMain field, FieldContext fieldContext)
		{
			_bootSystemMenu = bootSystemMenu;
			_field = field;
			_fieldContext = fieldContext;

			FieldMessageResource message = fieldContext.messageResource;
			string title = message.systemMenuMessage.GetMessage(109);
			_alertYesNo = UIPopupWindow.createNewPopupWindowWithNoYes(title, string.Empty, message.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_NO), message.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_YES));
			UIGlobal.uiManager.instantiateAndAdd(_alertYesNo);
			_state = StateId.Select;
		}

		public void Update()
		{
			if (_state == StateId.WaitLogout) {
				// Checks every Update until the net field yields a logout event, then logs the
				// field out and finishes.
				if (_field.netField.PopLogoutEvent() != null) {
					_field.Logout();
					Destroy();
				}
				return;
			}
			// No answer is read while the popup is suspended; a result other than 0 or 1 is
			// checked again on the next frame.
			if (_state != StateId.Select || _alertYesNo.getSuspendFlag()) {
				return;
			}
			// 1: はい (ログアウト), 0: いいえ
			int result = _alertYesNo.getResult();
			if (result == 1) {
				// The popup is nulled before sending, so a later Destroy does not destroy it
				// again.
				_alertYesNo.setDestroyImmediately();
				_alertYesNo = null;
				_fieldContext.sendBuffer.SendLogout();
				_state = StateId.WaitLogout;
			}
			else if (result == 0) {
				Destroy();
			}
		}

		public bool IsFinished()
		{
			return _state == StateId.Null;
		}

		public void Destroy()
		{
			if (_alertYesNo != null) {
				_alertYesNo.setDestroyImmediately();
				_alertYesNo = null;
			}
			// Both a declined logout and a completed one end here, and IsFinished then reports
			// true.
			_state = StateId.Null;
		}

		// システムメニューから開いたか (閉じたらサイドメニューへ戻る)
		public bool IsBootSystemMenu()
		{
			return _bootSystemMenu;
		}
	}
}
