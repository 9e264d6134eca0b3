/*
 * Shows the job change menu's popups through UIGlobal.uiManager and reads their answers. Each
 * popup is created the first time it is needed and afterwards reused with setText and resume. The
 * Try methods poll the results: for the Yes/No window the code treats result 1 as Yes and 0 as No.
 * On a match the window is suspended at once. Release destroys both, and the next Alert call then
 * creates fresh ones.
 */
namespace Briletro
{
	/// <summary>
	/// The job change menu's popups: one Yes/No and one OK, created on first use and shown again
	/// with new text afterwards.
	/// </summary>
	public class UIJobChangeMenuAlert
	{
		private UIPopupWindow _alertYesNo;
		private UIPopupWindow _alertOK;
		private Message _commonMessage;

		public UIJobChangeMenuAlert(Message commonMessage)
		{
			_commonMessage = commonMessage;
		}

		public void AlertYesNo(string text)
		{
			if (_alertYesNo == null)
			{
				// The buttons are passed as No then Yes, with an empty title.
				_alertYesNo = UIPopupWindow.createNewPopupWindowWithNoYes(string.Empty, text, _commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_NO)/* No */, _commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_YES)/* Yes */);
				UIGlobal.uiManager.instantiateAndAdd(_alertYesNo);
			}
			else
			{
				_alertYesNo.setText(text);
				_alertYesNo.resume();
			}
		}

		public void AlertOK(string text)
		{
			if (_alertOK == null)
			{
				_alertOK = UIPopupWindow.createNewPopupWindowWithOK(string.Empty, text, _commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_OK)/* OK */);
				UIGlobal.uiManager.instantiateAndAdd(_alertOK);
			}
			else
			{
				_alertOK.setText(text);
				_alertOK.resume();
			}
		}

		public bool TryYes()
		{
			// Suspended immediately on a match, so the window closes as soon as the answer is
			// taken.
			if (_alertYesNo != null && _alertYesNo.getResult() == 1)
			{
				_alertYesNo.setSuspendImmediately();
				return true;
			}
			return false;
		}

		public bool TryNo()
		{
			if (_alertYesNo != null && _alertYesNo.getResult() == 0)
			{
				_alertYesNo.setSuspendImmediately();
				return true;
			}
			return false;
		}

		public bool TryOK()
		{
			// The OK window's only button reads as result 0.
			if (_alertOK != null && _alertOK.getResult() == 0)
			{
				_alertOK.setSuspendImmediately();
				return true;
			}
			return false;
		}

		public void Release()
		{
			// References are cleared, so a later AlertYesNo or AlertOK builds a new window.
			if (_alertYesNo != null) { _alertYesNo.setDestroyImmediately(); _alertYesNo = null; }
			if (_alertOK != null) { _alertOK.setDestroyImmediately(); _alertOK = null; }
		}
	}
}
