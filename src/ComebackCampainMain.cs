// Stands in for the missing comeback campaign scene: shows the notice page in the in-game web view to a returning player; closing it leaves result NONE (no shop page next)
namespace Briletro
{
	public class ComebackCampainMain : IScene
	{
		public AdvertisingResult result = AdvertisingResult.NONE;

		private FieldContext _fieldContext;
		private UIWebView _uiWebView;

		public void Start(FieldContext fieldContext, Authenticate authenticate, GameConfigData gameConfigData, SaveData saveData, LegacyUICreator uiCreator, int topicId, int elapsedDays)
		{
			_fieldContext = fieldContext;
			_uiWebView = new UIWebView(UICanvasManager.getInstance().getCanvas(UICANVAS_LAYER.WEB_VIEW));
			UIGlobal.uiManager.instantiateAndAdd(_uiWebView);
			_uiWebView.setSuspendImmediately();
			_uiWebView.setVisible(true);
			_uiWebView.setOpenCloseAnimation(UIBase.OPEN_CLOSE_ANIMATION.FADE);
			_uiWebView.setTitle(fieldContext.messageResource.systemMenuMessage.GetMessage(2209));
			_uiWebView.loadURL(gameConfigData.GetInformationUrl());
			_uiWebView.resume();
			_fieldContext.networkErrorCheckDisabled = true;
		}

		public void Update()
		{
			if (_uiWebView != null && _uiWebView.getPushedCloseButton()) {
				Destroy();
			}
		}

		public bool IsFinished()
		{
			return _uiWebView == null;
		}

		public void Destroy()
		{
			if (_uiWebView != null) {
				_uiWebView.setDestroyImmediately();
				_uiWebView = null;
				_fieldContext.networkErrorCheckDisabled = false;
			}
		}
	}
}
