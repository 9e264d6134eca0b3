// Stands in for the missing play mode menu: offers the modes the player is not in (bond only with an active bond) and reports the one picked
namespace Briletro
{
	/// <summary>
	/// Use it as follows: Start builds and shows the popup, Update polls it once per frame until a
	/// button is chosen, IsFinished then turns true, and GetResult returns the chosen mode.
	/// </summary>
	public class ChangePlayModeMenuMain : IScene
	{
		/// <summary>
		/// The values double as the button tags; None is the tag of the cancel button.
		/// </summary>
		public enum MenuResult
		{
			None,
			Multi,
			Solo,
			Bond,
		}

		private bool _bootSystemMenu;
		private UIPopupWindow _popup;
		private MenuResult _result;

		public void Start(bool bootSystemMenu, FieldContext fieldContext, UserData userData)
		{
			// Kept only so that IsBootSystemMenu can report it back to the caller.
			_bootSystemMenu = bootSystemMenu;
			FieldMessageResource message = fieldContext.messageResource;
			SoloMode channelType = userData.channelType;

			_popup = UIPopupWindow.createNewPopupWindow(UIPopupWindow.POPUPWINDOW_TYPE.ONLINE_MESSAGE_AND_BUTTON);
			_popup.setColumnMax(1);
			_popup.setTitle(message.systemMenuMessage.GetMessage(108));
			_popup.setText(string.Empty);
			// Multi is offered only when the channel is set and is not UserChannel; None and
			// UserChannel both hide it.
			if (channelType != SoloMode.None && channelType != SoloMode.UserChannel) {
				_popup.addCommand(message.channelMenuMessage.GetMessage(25), (int)MenuResult.Multi);
			}
			if (channelType != SoloMode.Solo) {
				_popup.addCommand(message.channelMenuMessage.GetMessage(24), (int)MenuResult.Solo);
			}
			// Bond needs both conditions: the player is not already in bond mode, and the bond
			// data is active.
			if (channelType != SoloMode.Bond && userData.activeBondData.IsActiveBond()) {
				_popup.addCommand(message.channelMenuMessage.GetMessage(26), (int)MenuResult.Bond);
			}
			// Cancel is always the last button and carries None, so cancelling yields None.
			_popup.addCommandWithSE(message.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_CANCEL), UIGlobal.BUTTON_NO_COLOR, (int)MenuResult.None, (int)SoundManager.SEIndex.SYSTEM_CANCEL);
			// The back key presses the last button, which is cancel.
			_popup.setBackKeyLastButton();
			UIGlobal.uiManager.instantiateAndAdd(_popup);
		}

		public void Update()
		{
			if (_popup == null) {
				return;
			}
			int index = _popup.getResult();
			// -1 means no button has been chosen yet.
			if (index != -1) {
				// The result comes from the button's tag, not its position. In solo mode without a
				// bond the buttons are Multi and Cancel, so index 1 gives None.
				_result = (MenuResult)_popup.getButton(index).buttonTag;
				Destroy();
			}
		}

		public bool IsFinished()
		{
			// Destroy also ends the menu; destroying it before a choice leaves the result at its
			// default, None.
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

		public void GetResult(out MenuResult result)
		{
			result = _result;
		}
	}
}
