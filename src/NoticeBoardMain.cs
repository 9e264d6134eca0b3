// Stands in for the missing notice board scene: asks the server for the board's log and shows the board (its title) in a window until the player closes it
namespace Briletro
{
	public class NoticeBoardMain : IScene
	{
		// 閉じたあと Web ショップを開く (FieldSceneDirector が見る)
		public bool nextWebShop;

		private UIPopupWindow _uiPopup;

		public void Start(int noticeBoardId, FieldContext fieldContext, MasterDatas masterDatas, SaveData saveData, UserData userData, GameConfigData gameConfigData, LegacyUICreator uiCreator)
		{
			NoticeBoardData data = masterDatas.masterNoticeBoardData.GetById(noticeBoardId);
			fieldContext.sendBuffer.SendNoticeBoardGetLog(noticeBoardId);
			_uiPopup = UIPopupWindow.createNewPopupWindowWithOK(data != null ? data.Title : string.Empty, string.Empty, fieldContext.messageResource.commonMessage.GetMessage(101));
			UIGlobal.uiManager.instantiateAndAdd(_uiPopup);
		}

		public void Update()
		{
			if (_uiPopup != null && _uiPopup.getResult() != UIPopupWindow.NONE)
			{
				Destroy();
			}
		}

		public bool IsFinished()
		{
			return _uiPopup == null;
		}

		public void Destroy()
		{
			if (_uiPopup != null)
			{
				_uiPopup.setDestroyImmediately();
				_uiPopup = null;
			}
		}
	}
}
