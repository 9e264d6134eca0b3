/*
 * Shows the group finder's waiting button with the content name and the player count; pressing it
 * cancels the entry. Create builds the button, and each setter stores its value and calls Refresh,
 * which rewrites the text, control state and visibility. Until Create runs, _button is null, so
 * the setters only store their values. Update is polled every frame through UIField.updateNormal.
 * The static CreateButton is also used by UIField for its exit buttons.
 */
namespace Briletro
{
	// フィールドに出すグループ探しのマッチング待ち表示: コンテンツ名と人数、押すと参加申請を取り消す
	public class UIGroupFinderStateInfo
	{
		public GroupFinderData contentData;
		public int playerNum;
		private bool _active;
		private bool _enableControl;
		private FieldMain _field;
		private FieldMessageResource _message;
		private LegacyUIRawImageButton _button;

		// 画面の部品を作る (UIField.createField から)
		public void Create(FieldMain field, FieldMessageResource message, LegacyUICreator uiCreator)
		{
			_field = field;
			_message = message;
			_button = CreateButton(uiCreator, 125);
			Refresh();
		}

		// 右下のボタンの列 (高さ 45) の上、画面の下端から bottom の高さに出す黒いボタン (この表示と UIField の出口のボタン)
		public static LegacyUIRawImageButton CreateButton(LegacyUICreator uiCreator, int bottom)
		{
			// The button goes on the system button canvas, not on the canvas of the screen that
			// creates it.
			UICanvas canvas = UICanvasManager.getInstance().getCanvas((int)UICanvasManager.CANVAS.SYSTEM_BUTTON);
			var button = new LegacyUIRawImageButton(uiCreator);
			button.SetParent(canvas.canvasTransform);
			button.SetAnchor(RectTransformAnchor.LowerRight);
			button.baseImage.SetImage(UIResource.getResource(UIResource.NUM.TITLE_ILLUST_ALPHA));
			button.baseImage.SetUVPixel(0, 0, 56, 56);
			button.baseImage.SetNinePatchBorder(28, 28, 28, 28);
			button.baseImage.SetColor(UIGlobal.IMAGE_COLOR_BLACK);
			button.baseImage.SetAlphaColor(0.75f);
			button.SetSize(240, 56);
			// The touch area is 80 tall, taller than the 56-tall image, so a press slightly above
			// or below it still counts.
			button.SetColliderSize(240, 80);
			button.SetTextColor(UIGlobal.NORMAL_TEXT_COLOR_WHITE);
			button.SetFontSize(20);
			button.SetTextAlignment(UnityEngine.TextAnchor.MiddleCenter);
			// bottom raises the button above the canvas bottom edge: 125 here and 185 for the exit
			// buttons, 60 apart, enough for the 56-tall button.
			button.SetPosition((int)-canvas.getCoords().getRightX() - 144, (int)canvas.getCoords().getBottomY() + bottom);
			return button;
		}

		public void SetContentData(int mstGroupFinderId, MasterDatas masterDatas)
		{
			// When contentData is null, Refresh leaves the button text as it was.
			contentData = masterDatas.masterGroupFinderData.GetById(mstGroupFinderId);
			Refresh();
		}

		public void SetPlayerNum(int num)
		{
			playerNum = num;
			Refresh();
		}

		public void SetEnableControl(bool enable)
		{
			_enableControl = enable;
			Refresh();
		}

		public void SetActiveEnabled(bool active)
		{
			_active = active;
			Refresh();
		}

		public bool IsActive()
		{
			return _active;
		}

		// 歩いている間に押されたら参加申請の取り消しを送る (答えは FieldNetworkReceiver.OnRecvGroupFinderEntryCancel)
		public void Update()
		{
			// Reacts only in the normal walking state. Control is switched off before sending, so
			// the button does not send again on later frames; it stays off until
			// SetEnableControl(true) is called.
			if (_button != null && _active && _enableControl && _button.GetPushedFlag() && _field.GetState() == FieldState.WalkNormal)
			{
				SetEnableControl(false);
				_field.fieldContext.sendBuffer.SendGroupFinderEntryCancel(_field.groupFinderInfoList.GetContentId());
			}
		}

		public void Destroy()
		{
			if (_button != null)
			{
				_button.Destroy();
				_button = null;
			}
		}

		private void Refresh()
		{
			if (_button == null)
			{
				return;
			}
			if (contentData != null)
			{
				// TextUtil.Replace fills the message with the current player count and the
				// content's maximum.
				_button.SetText(contentData.contentName + "  " + TextUtil.Replace(_message.groupFinderMenuMessage.GetMessage(302), playerNum.ToString(), contentData.maxPlayerNum.ToString()));
			}
			_button.SetEnableControl(_enableControl);
			_button.SetActive(_active);
		}
	}
}
