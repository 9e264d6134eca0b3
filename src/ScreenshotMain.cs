// Stands in for the missing screenshot scene: asks for the permission to save first when it is not given (Screenshot.GetAuthorizationStatus,
// RequestAuthorization), saves one screenshot (named by the time) through Screenshot, and says so when it could not be saved (no permission,
// Screenshot.IsError); finishes when the save has ended or that message is closed
namespace Briletro
{
	public class ScreenshotMain : IScene
	{
		// commonMessage の番号 (CommonMsgNo に無いので 152 から)
		private const int MsgSaveError = 152;
		private const int MsgNotAuthorized = 153;

		private bool _requesting;
		private bool _saving;
		private UIPopupWindow _alert;

		public void Start(ScreenshotType type)
		{
			if (Screenshot.GetAuthorizationStatus() == ScreenshotAuthorizationStatus.Authorized) {
				Save();
			} else {
				Screenshot.RequestAuthorization();
				_requesting = true;
			}
		}

		public void Update()
		{
			// 許可の要求が終わったら、許可されたときだけ撮る
			if (_requesting && Screenshot.IsRequestAuthorizationFinished()) {
				_requesting = false;
				if (Screenshot.GetAuthorizationStatus() == ScreenshotAuthorizationStatus.Authorized) {
					Save();
				} else {
					ShowAlert(MsgNotAuthorized);
				}
			}
			Screenshot.Update();
			if (_saving && Screenshot.IsFinished()) {
				_saving = false;
				if (Screenshot.IsError()) {
					ShowAlert(MsgSaveError);
				}
			}
			if (_alert != null && _alert.getResult() != UIPopupWindow.NONE) {
				_alert.setDestroyImmediately();
				_alert = null;
			}
		}

		public bool IsFinished()
		{
			return !_requesting && !_saving && _alert == null;
		}

		public void Destroy()
		{
			_requesting = false;
			_saving = false;
			if (_alert != null) {
				_alert.setDestroyImmediately();
				_alert = null;
			}
		}

		private void Save()
		{
			Screenshot.Save("screenshot_" + System.DateTime.Now.ToString("yyyyMMddHHmmss") + ".png");
			_saving = true;
		}

		private void ShowAlert(int messageId)
		{
			Message message = GlobalData.messageResource.commonMessage;
			_alert = UIPopupWindow.createNewPopupWindowWithOK(string.Empty, message.GetMessage(messageId), message.GetMessage(101));
			UIGlobal.uiManager.instantiateAndAdd(_alert);
		}
	}
}
