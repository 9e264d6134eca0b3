// Stands in for the missing dungeon exit menu: asks yes/no under the place name; yes (1) leaves the dungeon, or gives up the quest event while one runs
namespace Briletro
{
	public class DungeonExitMenuMain : IScene
	{
		private UIPopupWindow _alertYesNo;
		private int _result;

		public void Start(FieldContext fieldContext, MasterDatas masterDatas, SaveData saveData, UserData userData, bool isQuestEvent, string placeName)
		{
			FieldMessageResource message = fieldContext.messageResource;
			_alertYesNo = UIPopupWindow.createNewPopupWindowWithNoYes(placeName, string.Empty, message.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_NO), message.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_YES));
			UIGlobal.uiManager.instantiateAndAdd(_alertYesNo);
		}

		public void Update()
		{
			if (_alertYesNo == null || _alertYesNo.getSuspendFlag()) {
				return;
			}
			// 0: いいえ (留まる), 1: はい (退場)
			int result = _alertYesNo.getResult();
			if (result != UIPopupWindow.NONE) {
				_result = result;
				Destroy();
			}
		}

		public bool IsFinished()
		{
			return _alertYesNo == null;
		}

		public void Destroy()
		{
			if (_alertYesNo != null) {
				_alertYesNo.setDestroyImmediately();
				_alertYesNo = null;
			}
		}

		public void GetResult(out int result)
		{
			result = _result;
		}
	}
}
