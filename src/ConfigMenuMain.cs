// Stands in for the missing config menu scene: a side panel of the config categories, the chosen category's LegacyUIConfigList, and a LegacyUIConfigWindow for a tapped entry; a choice is written to saveData.configData, and closing applies and saves it
namespace Briletro
{
	/// <summary>
	/// Update does nothing once IsFinished turns true; Close or Destroy is what sets it.
	/// </summary>
	public class ConfigMenuMain : ISidePanelMenu, IScene
	{
		// サイドパネルのボタン (タグは LegacyUIConfigList.ListType)
		private static readonly int[] ListTitles = {
			msg.Config_list_title_camera, msg.Config_list_title_drawDetail, msg.Config_list_title_sound, msg.Config_list_title_chat, msg.Config_list_title_other,
		};

		private UIField _uiField;
		private UILogWindowController _uiLogWindowController;
		private MapManager _mapManager;
		/// <summary>
		/// When true, Close picks the far shadow distance instead of the normal one.
		/// </summary>
		private bool _isHousingMode;
		private SaveData _saveData;
		private GameConfigData _gameConfigData;
		private LegacyUIConfigList _uiConfigList;
		private LegacyUIConfigWindow _uiConfigWindow;
		/// <summary>
		/// True while the edit window is up; it sends the back key to the window and makes
		/// side-panel taps do nothing.
		/// </summary>
		private bool _windowOpen;
		private bool _finished;

		/// <summary>
		/// The side panel pushed here is popped only in Close; Destroy on its own leaves it on the
		/// panel stack.
		/// </summary>
		public void Start(UIField uiField, UILogWindowController uiLogWindowController, CharacterLoader characterLoader, CharacterManager characterManager, MapManager mapManager, FieldMessageResource message, FieldResource fieldResource, bool isHousingMode, SaveData saveData, GameConfigData gameConfigData, LegacyUICreator uiCreator)
		{
			_uiField = uiField;
			_uiLogWindowController = uiLogWindowController;
			_mapManager = mapManager;
			_isHousingMode = isHousingMode;
			_saveData = saveData;
			_gameConfigData = gameConfigData;

			SidePanelData sidePanelData = new SidePanelData(this);
			sidePanelData.SetIsRoot(false);
			for (int i = 0; i < ListTitles.Length; i++) {
				sidePanelData.PushButtonData(i, SideMenuIcon.System, message.configMessage.GetMessage(ListTitles[i]));
			}
			// Button 0 is highlighted to match the Camera list loaded below, so the two must stay
			// in step.
			sidePanelData.SelectButton(0);
			_uiField.uiImproveSidePanel.PushPanel(sidePanelData);

			UICanvas uiCanvas = UICanvasManager.getInstance().getCanvas((int)UICanvasManager.LAYER.POPUP);
			_uiConfigList = new LegacyUIConfigList(uiCanvas, message.configMessage, uiCreator);
			_uiConfigList.pointerUpCallBack = OnPointerUpConfig;
			_uiConfigWindow = new LegacyUIConfigWindow(uiCanvas, message, uiCreator);
			_uiConfigWindow.pointerUpSelectedCallBack = OnChangeConfig;
			_uiConfigList.UpdateItemList(LegacyUIConfigList.ListType.Camera, _saveData, _gameConfigData);
			_uiConfigList.SetActive(true);
			_uiConfigList.StartOpenAnimation();
		}

		public void Update()
		{
			if (_finished) {
				return;
			}
			_uiConfigList.Update();
			if (_windowOpen) {
				_uiConfigWindow.Update();
				// 閉じるボタンか戻るキーでウィンドウが閉じたら一覧に戻る
				if (KeyConfig.ActionBackDown() && !_uiConfigWindow.IsAnimation()) {
					_uiConfigWindow.StartCloseAnimation();
				}
				// Control returns to the list only once the close animation has finished and the
				// window is inactive.
				if (!_uiConfigWindow.IsActive()) {
					_windowOpen = false;
					_uiConfigList.SetEnableControl(true);
				}
			}
			else if (KeyConfig.ActionBackDown()) {
				Close();
			}
		}

		public bool IsFinished()
		{
			return _finished;
		}

		public void Destroy()
		{
			// The null checks and nulling let Destroy run twice without touching destroyed
			// objects.
			if (_uiConfigWindow != null) { _uiConfigWindow.Destroy(); _uiConfigWindow = null; }
			if (_uiConfigList != null) { _uiConfigList.Destroy(); _uiConfigList = null; }
			_finished = true;
		}

		// 選択肢かスライダーのウィンドウを開く
		private void OnPointerUpConfig(UIConfigData data)
		{
			_uiConfigWindow.Open(data);
			_uiConfigWindow.SetActive(true);
			_uiConfigWindow.StartOpenAnimation();
			// The list is locked so that taps behind the window cannot open a second entry.
			_uiConfigList.SetEnableControl(false);
			_windowOpen = true;
		}

		private void OnChangeConfig(UIConfigData data)
		{
			SoundManager.PlaySE(SEID.CHANGING_UI_SETTINGS_2);
			// The choice is stored right away but not applied; ApplyAll runs in Close. For chat
			// filter tags the int acts as an on/off switch.
			_saveData.configData.SetUIConfigValue(data.tag, data.GetInt());
			_uiConfigList.UpdateButton(data);
		}

		// 閉じるときに反映して保存する
		private void Close()
		{
			_uiField.uiImproveSidePanel.PopPanel();
			ConfigData configData = _saveData.configData;
			// Order: apply the settings, then shadows for the current mode, then the log window
			// alpha, and save before Destroy tears down the UI.
			configData.ApplyAll();
			if (_isHousingMode) {
				configData.ApplyShadowFar(_mapManager);
			} else {
				configData.ApplyShadow(_mapManager);
			}
			_uiLogWindowController.SetLogWindowAlphaColorByConfig(configData.GetChatLogWindowAlphaColor());
			GlobalData.Save();
			Destroy();
		}

		// システムメニューで選んだ設定のページを開く
		public void SelectList(LegacyUIConfigList.ListType listType)
		{
			_uiField.uiImproveSidePanel.GetCurrentSidePanel().SelectButton((int)listType);
			// Unlike the side-button handler, this refreshes the list even while the window is
			// open.
			_uiConfigList.UpdateItemList(listType, _saveData, _gameConfigData);
		}

		public void OnPointerUpMenuButton(ImproveUISidePanel panel, int tag)
		{
			// Side-panel taps are ignored while a window is open, so the list under it cannot
			// change.
			if (_windowOpen) {
				return;
			}
			_uiConfigList.UpdateItemList((LegacyUIConfigList.ListType)tag, _saveData, _gameConfigData);
		}

		public void OnPointerUpMenuBackButton(bool close)
		{
			// Both values of close end the same way: apply, save and tear down.
			Close();
		}
	}
}
