// Stands in for the missing system menu scene: lists the UISystemMenu items; a mode change is picked here and handed back, the others open their own menu on top of this one
namespace Briletro
{
	public class SystemMenuMain : IScene, ISidePanelMenu
	{
		/// <summary>
		/// Values double as popup button tags, and None means cancelled or no change.
		/// </summary>
		public enum ChangeModeResult
		{
			None,
			Multi,
			Solo,
			Bond,
		}

		private FieldMain _field;
		private UserData _userData;
		private FieldMessageResource _message;
		private UISystemMenu _uiSystemMenu;
		private UIPopupWindow _modePopup;
		/// <summary>
		/// Stays None unless a mode is picked in the popup, and callers read it through
		/// GetChangeModeResult after the menu finishes.
		/// </summary>
		private ChangeModeResult _changeModeResult;
		private bool _finished;

		public void Start(FieldMain field, FieldContext fieldContext, Authenticate authenticate, SaveData saveData, UserData userData, GameConfigData gameConfigData, LegacyUICreator uiCreator)
		{
			_field = field;
			_userData = userData;
			_message = fieldContext.messageResource;
			// Built on the popup-layer canvas, sized, filled from the save data and opened with
			// input on.
			_uiSystemMenu = new UISystemMenu(UICanvasManager.getInstance().getCanvas((int)UICanvasManager.LAYER.POPUP), fieldContext, _message, uiCreator);
			_uiSystemMenu.SetSize(UISystemMenu.Width, UISystemMenu.Height);
			_uiSystemMenu.UpdateItemList(saveData);
			_uiSystemMenu.SetPointerUpCallBack(OnPointerUp);
			_uiSystemMenu.SetActive(true);
			_uiSystemMenu.SetEnableControl(true);
			_uiSystemMenu.StartOpenAnimation();
			// 閉じるのはサイドパネルの戻る・閉じる
			fieldContext.uiField.uiImproveSidePanel.PushPanel(new SidePanelData(this));
		}

		/// <summary>
		/// Side panel menu buttons do nothing here.
		/// </summary>
		public void OnPointerUpMenuButton(ImproveUISidePanel panel, int tag)
		{
		}

		/// <summary>
		/// Back and close both end the menu, whatever close says.
		/// </summary>
		public void OnPointerUpMenuBackButton(bool close)
		{
			Destroy();
		}

		private void OnPointerUp(UISystemMenuItemData data)
		{
			// itemType is cast to the item enum, and types not listed are ignored.
			switch ((UISystemMenu.ItemType)data.itemType) {
			// The mode popup opens over the menu without closing it.
			case UISystemMenu.ItemType.ChangeMode: OpenModePopup(); break;
			// 閉じてから撮る (撮り終えるとメニューの状態からサイドパネルへ戻る)
			case UISystemMenu.ItemType.ScreenShot: Destroy(); _field.TransitionScreenshotMode(ScreenshotType.Default); break;
			case UISystemMenu.ItemType.VR: _field.sceneDirector.TransitionVRSelectMode(true); break;
			case UISystemMenu.ItemType.Config:
			case UISystemMenu.ItemType.ConfigCamera:
			case UISystemMenu.ItemType.ConfigDraw:
			case UISystemMenu.ItemType.ConfigSound:
			case UISystemMenu.ItemType.ConfigChat:
			case UISystemMenu.ItemType.ConfigOther:
				// The offset from ConfigCamera picks the list, so ConfigCamera itself gives 0, and
				// a type ordered before it would give a negative number that Max clamps to 0.
				_field.sceneDirector.TransitionConfigMenuMode();
				// ConfigCamera から ListType の順 (Config はカメラ)
				_field.sceneList.configMenu.SelectList((LegacyUIConfigList.ListType)System.Math.Max(0, data.itemType - (int)UISystemMenu.ItemType.ConfigCamera));
				// Config items, like VR and the help items, open their menu while this one stays
				// on the side panel.
				break;
			case UISystemMenu.ItemType.LiveStreaming: _field.sceneDirector.TransitionLiveStreamingMenuMode(true); break;
			case UISystemMenu.ItemType.Information: _field.sceneDirector.TransitionHelpMenuMode(HelpType.Information); break;
			case UISystemMenu.ItemType.Enquete: _field.sceneDirector.TransitionHelpMenuMode(HelpType.Enquete); break;
			case UISystemMenu.ItemType.Help: _field.sceneDirector.TransitionHelpMenuMode(HelpType.Help); break;
			case UISystemMenu.ItemType.FAQ: _field.sceneDirector.TransitionHelpMenuMode(HelpType.FAQ); break;
			case UISystemMenu.ItemType.Contact: _field.sceneDirector.TransitionHelpMenuMode(HelpType.Contact); break;
			case UISystemMenu.ItemType.Terms: _field.sceneDirector.TransitionHelpMenuMode(HelpType.Terms); break;
			case UISystemMenu.ItemType.PrivacyPolicy: _field.sceneDirector.TransitionHelpMenuMode(HelpType.PrivacyPolicy); break;
			case UISystemMenu.ItemType.Logout: _field.sceneDirector.TransitionLogoutMenuMode(true); break;
			}
		}

		// 今いないモードだけ選べる (絆は有効な絆があるとき)
		private void OpenModePopup()
		{
			// The current channel type decides which modes are offered.
			SoloMode channelType = _userData.channelType;
			_modePopup = UIPopupWindow.createNewPopupWindow(UIPopupWindow.POPUPWINDOW_TYPE.ONLINE_MESSAGE_AND_BUTTON);
			_modePopup.setColumnMax(1);
			_modePopup.setTitle(_message.systemMenuMessage.GetMessage(108));
			_modePopup.setText(string.Empty);
			// Multi is offered unless the channel type is None or UserChannel.
			if (channelType != SoloMode.None && channelType != SoloMode.UserChannel) {
				_modePopup.addCommand(_message.channelMenuMessage.GetMessage(25), (int)ChangeModeResult.Multi);
			}
			// Solo is offered whenever the player is not already in Solo.
			if (channelType != SoloMode.Solo) {
				_modePopup.addCommand(_message.channelMenuMessage.GetMessage(24), (int)ChangeModeResult.Solo);
			}
			// Bond needs both a channel type other than Bond and an active bond.
			if (channelType != SoloMode.Bond && _userData.activeBondData.IsActiveBond()) {
				_modePopup.addCommand(_message.channelMenuMessage.GetMessage(26), (int)ChangeModeResult.Bond);
			}
			// Cancel is always added last with tag None and the cancel sound, and
			// setBackKeyLastButton lets the back key choose it.
			_modePopup.addCommandWithSE(_message.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_CANCEL), UIGlobal.BUTTON_NO_COLOR, (int)ChangeModeResult.None, (int)SoundManager.SEIndex.SYSTEM_CANCEL);
			_modePopup.setBackKeyLastButton();
			UIGlobal.uiManager.instantiateAndAdd(_modePopup);
			// Menu input stays off while the popup is up, and Update turns it back on only after a
			// cancel.
			_uiSystemMenu.SetEnableControl(false);
		}

		public void Update()
		{
			// After Destroy, Update does nothing.
			if (_finished) {
				return;
			}
			if (_modePopup != null) {
				// A pressed button's tag is cast back to ChangeModeResult.
				int index = _modePopup.getResult();
				if (index != UIPopupWindow.NONE) {
					_changeModeResult = (ChangeModeResult)_modePopup.getButton(index).buttonTag;
					_modePopup.setDestroyImmediately();
					_modePopup = null;
					// A picked mode closes the whole menu, and the caller then reads the result.
					if (_changeModeResult != ChangeModeResult.None) {
						Destroy();
						return;
					}
					_uiSystemMenu.SetEnableControl(true);
				}
				// While the popup is open, the side panel count and the back key are not checked.
				return;
			}
			// ここから開いたメニューの閉じるでサイドパネルが全部閉じたら、このメニューも閉じる
			if (_field.fieldContext.uiField.uiImproveSidePanel.GetPanelCount() == 0) {
				Destroy();
				return;
			}
			// The menu updates before the back key is read, and back closes the menu.
			_uiSystemMenu.Update();
			if (KeyConfig.ActionBackDown()) {
				Destroy();
			}
		}

		public bool IsFinished()
		{
			return _finished;
		}

		public void Destroy()
		{
			// The popup and menu are each checked and cleared, then the panel pushed in Start is
			// popped.
			if (_modePopup != null) { _modePopup.setDestroyImmediately(); _modePopup = null; }
			if (_uiSystemMenu != null) { _uiSystemMenu.Destroy(); _uiSystemMenu = null; }
			_field.fieldContext.uiField.uiImproveSidePanel.PopPanel();
			// 押したときに止めたサイドパネルを戻す
			_field.fieldContext.uiField.uiImproveSidePanel.TotalizedEnableStatedChanged(true);
			// Marks the menu finished, which IsFinished reports and which stops Update.
			_finished = true;
		}

		public ChangeModeResult GetChangeModeResult()
		{
			return _changeModeResult;
		}
	}
}
