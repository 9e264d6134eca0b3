/*
 * Owns at most one popup at a time. AlertOK destroys any earlier popup first, and both TryOK and
 * Release drop the reference after destroying it, so a repeated Release does nothing.
 */
namespace Briletro
{
	/// <summary>
	/// ランキング画面の OK だけの警告ポップアップ。TryOK は OK が押された一度だけ true を返して閉じる。
	/// </summary>
	public class UIRankingAlert
	{
		private Message _commonMessage;
		private UIPopupWindow _popup;

		public UIRankingAlert(Message commonMessage)
		{
			_commonMessage = commonMessage;
		}

		// 表示中のものがあれば置き換える
		public void AlertOK(string message)
		{
			Release();
			_popup = UIPopupWindow.createNewPopupWindowWithOK(string.Empty, message, _commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_OK));
			UIGlobal.uiManager.instantiateAndAdd(_popup);
		}

		public bool TryOK()
		{
			// Returns false while the popup is unanswered, and also before any AlertOK.
			if (_popup == null || _popup.getResult() == UIPopupWindow.NONE)
			{
				return false;
			}
			Release();
			return true;
		}

		public void Release()
		{
			if (_popup != null)
			{
				_popup.setDestroyImmediately();
				_popup = null;
			}
		}
	}
}
