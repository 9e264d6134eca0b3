// Stands in for the missing channel change scene: runs the channel change popup and reports whether the player moved to another channel or picked a play mode
namespace Briletro
{
	public class ChannelChengeMenu : IScene
	{
		private UIFieldChannelChange _uiChannelChange;
		private UserData _userData;
		private SoloMode _startChannelType;
		private int _startChannelId;
		private UIFieldChannelChange.ChangeModeResult _changeModeResult;

		public void Start(FieldContext fieldContext, UserData userData)
		{
			_userData = userData;
			_startChannelType = userData.channelType;
			_startChannelId = userData.channelId;
			_uiChannelChange = new UIFieldChannelChange(UICanvasManager.getInstance().getCanvas((int)UICanvasManager.LAYER.POPUP), fieldContext, userData);
			UIGlobal.uiManager.instantiateAndAdd(_uiChannelChange);
		}

		public void Update()
		{
			if (_uiChannelChange != null && _uiChannelChange.IsFinished()) {
				_changeModeResult = _uiChannelChange.GetChangeModeResult();
				Destroy();
			}
		}

		public bool IsFinished()
		{
			return _uiChannelChange == null;
		}

		public void Destroy()
		{
			if (_uiChannelChange != null) {
				_uiChannelChange.setDestroyImmediately();
				_uiChannelChange = null;
			}
		}

		// 別チャンネルへ移った (表示される他プレイヤーが変わるのでマップを読み直す)
		public void GetResult(out bool isVisibleSetting)
		{
			isVisibleSetting = _userData.channelType != _startChannelType || _userData.channelId != _startChannelId;
		}

		public void GetChangeModeResult(out UIFieldChannelChange.ChangeModeResult result)
		{
			result = _changeModeResult;
		}
	}
}
