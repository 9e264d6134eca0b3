/*
 * Builds a chat input bar from a background image, a prefab that holds the text field and its
 * input view, and four buttons, so Initialize must run before Update or any member that touches
 * those parts. Each frame Update polls the buttons: log and emotion toggle a status, range cycles
 * the speaking range, and send, like the field's return key, runs Send. Status requests all pass
 * through ChangeStatus, which gives them to the OnChangeStatus listener when one is set and
 * otherwise applies them through SetStatus. With a listener, the bar's own status changes only
 * when the listener calls SetStatus back. Button and input visibility is recomputed by
 * UpdateButtonActive from the force-invisible, minimum, mode and per-button flags whenever one of
 * their setters runs.
 */
using System;
using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// チャット入力バー (入力欄、送信、ログ開閉、範囲、エモーションの各ボタンとソフトウェアキーボード)
	/// </summary>
	public class LegacyUIChatInputBar : MonoBehaviour
	{
		public enum ChatMode
		{
			Chat,
			MessageBoard,
		}

		public delegate void OnChangeStatusDelegate(UILogWindowController.ChangingChatStatus status);

		public Action<string> OnAddTextAct;
		public Action<int> OnAddEmotionAct;
		public OnChangeStatusDelegate OnChangeStatus;
		public Action OnChangeLogWindowSize;

		/// <summary>発言範囲の切り替え順</summary>
		static readonly ChatType[] Ranges = { ChatType.Say, ChatType.Guild, ChatType.Party };

		ChatMode _chatMode = ChatMode.Chat;
		UILogWindowController.ChangingChatStatus _status = UILogWindowController.ChangingChatStatus.Minimum;
		RectTransform _rectTransform;
		UICanvas _uiCanvas;
		GameObject _inputRoot;
		LegacyUITextField _textField;
		LegacyUIInputView _inputView;
		LegacyUIRawImage _background;
		LegacyUIRawImageButton _sendButton;
		LegacyUIRawImageButton _logButton;
		LegacyUIRawImageButton _rangeButton;
		LegacyUIRawImageButton _emotionButton;
		bool _enableChatRangeButton = true;
		bool _enableChatEmotionButton = true;
		bool _enableChatMinimum;
		/// <summary>
		/// Overrides every other flag in UpdateButtonActive; only ForceVisibleUi and
		/// ForceInVisibleUi change it.
		/// </summary>
		bool _forceInvisible;
		ChatType _chatRange = ChatType.Say;

		public LegacyUIInputView InputView { get { return _inputView; } }

		public float KeyboardHeight
		{
			// Zero before Initialize, when no input view exists yet; otherwise the input view's
			// current height.
			get { return _inputView != null ? _inputView.GetRectTransform().sizeDelta.y : 0f; }
		}

		public bool EnableChatRangeButton
		{
			get { return _enableChatRangeButton; }
			// Before Initialize the buttons are null, so this only stores the flag and Initialize
			// applies it later.
			set { _enableChatRangeButton = value; UpdateButtonActive(); }
		}

		public bool EnaleChatEmotionButton
		{
			get { return _enableChatEmotionButton; }
			set { _enableChatEmotionButton = value; UpdateButtonActive(); }
		}

		/// <summary>入力欄を畳んだ最小表示</summary>
		public bool EnableChatMinimum
		{
			get { return _enableChatMinimum; }
			set { _enableChatMinimum = value; UpdateButtonActive(); }
		}

		public ChatType ChatRange
		{
			get { return _chatRange; }
			set
			{
				_chatRange = value;
				// Before Initialize only the field changes; Initialize later labels the range
				// button from it.
				if (_rangeButton != null) _rangeButton.SetText(value.ToString());
			}
		}

		public void SetChatMode(ChatMode mode)
		{
			// Does not call UpdateButtonActive, so the range and log buttons keep their visibility
			// until a flag setter, ForceVisibleUi or ForceInVisibleUi runs.
			_chatMode = mode;
		}

		public void Initialize(UICanvas uiCanvas, Message message, MasterDatas masterDatas, SaveData saveData, UserData userData, GameConfigData gameConfigData, RectTransform rectTransform, LegacyUICreator uiCreator)
		{
			_uiCanvas = uiCanvas;
			_rectTransform = rectTransform;

			_background = new LegacyUIRawImage(LegacyUIRawImage.ImageType.Normal, uiCreator);
			_background.SetParent(transform);
			_background.SetColor(new Color(0f, 0f, 0f, UIChatLogDefine.CHAT_LOG_WINDOW_BACKGROUND_IMAGE_TRANSPARENCY));

			// 入力欄とキーボードはプレハブから
			_inputRoot = Instantiate(Resources.Load<GameObject>("LegacyUI/ChatInputBar"));
			// Passing false keeps the prefab's own local layout instead of preserving its world
			// position.
			_inputRoot.transform.SetParent(transform, false);
			_textField = _inputRoot.GetComponentInChildren<LegacyUITextField>();
			_inputView = _inputRoot.GetComponentInChildren<LegacyUIInputView>();
			_textField.SetInputView(_inputView);
			// Beginning to edit asks for ShowingKeyboard; with a listener set, the keyboard opens
			// only when the listener calls SetStatus.
			_textField.editingDidBegin = sender => ChangeStatus(UILogWindowController.ChangingChatStatus.ShowingKeyboard);
			_textField.shouldReturn = Send;

			_sendButton = CreateButton(uiCreator, string.Empty);
			_logButton = CreateButton(uiCreator, string.Empty);
			_rangeButton = CreateButton(uiCreator, _chatRange.ToString());
			_emotionButton = CreateButton(uiCreator, string.Empty);
			// Applies any flags that were set before the buttons existed.
			UpdateButtonActive();
		}

		LegacyUIRawImageButton CreateButton(LegacyUICreator uiCreator, string text)
		{
			LegacyUIRawImageButton button = new LegacyUIRawImageButton(uiCreator);
			button.SetParent(transform);
			// Every bar button is twice as wide as it is tall, which SetChatBarPosition relies on
			// to place them edge to edge.
			button.SetSizeAndColliderSize(UIChatLogDefine.CHAT_LOG_BAR_IMAGE_HEIGHT * 2, UIChatLogDefine.CHAT_LOG_BAR_IMAGE_HEIGHT);
			button.SetText(text);
			return button;
		}

		void Update()
		{
			if (Pushed(_sendButton)) Send();
			if (Pushed(_logButton))
			{
				// Minimum goes to Chat; any other status, such as Emotion or ShowingKeyboard, goes
				// to Minimum.
				ChangeStatus(_status == UILogWindowController.ChangingChatStatus.Minimum
					? UILogWindowController.ChangingChatStatus.Chat
					: UILogWindowController.ChangingChatStatus.Minimum);
			}
			if (Pushed(_rangeButton))
			{
				// Example: from Guild (index 1) the next is Party; from Party (index 2), (2 + 1) %
				// 3 wraps to Say. A range not in the list gives -1, so the next is Say.
				int index = Array.IndexOf(Ranges, _chatRange);
				ChatRange = Ranges[(index + 1) % Ranges.Length];
			}
			if (Pushed(_emotionButton))
			{
				// Emotion goes back to Chat; any other status goes to Emotion.
				ChangeStatus(_status == UILogWindowController.ChangingChatStatus.Emotion
					? UILogWindowController.ChangingChatStatus.Chat
					: UILogWindowController.ChangingChatStatus.Emotion);
			}
		}

		static bool Pushed(LegacyUIRawImageButton button)
		{
			// Clearing the flag consumes the push so it acts once; a push on a missing or inactive
			// button is not consumed here.
			if (button == null || !button.IsActive() || !button.GetPushedFlag()) return false;
			button.ClearPushedStatus();
			return true;
		}

		void ChangeStatus(UILogWindowController.ChangingChatStatus status)
		{
			if (OnChangeStatus != null) OnChangeStatus(status);
			else SetStatus(status);
		}

		/// <summary>入力欄の文字を送る (キーボードは閉じてフィールドへ返す)</summary>
		void Send()
		{
			string text = _textField.GetText();
			// Runs before the empty check, so even an empty send leaves keyboard status for Chat.
			if (_status == UILogWindowController.ChangingChatStatus.ShowingKeyboard) ChangeStatus(UILogWindowController.ChangingChatStatus.Chat);
			// Empty text ends here without clearing the field or calling OnAddTextAct.
			if (string.IsNullOrEmpty(text)) return;
			// The field is cleared before the callback, so the callback receives the text but sees
			// an empty field.
			ClearText();
			if (OnAddTextAct != null) OnAddTextAct(text);
		}

		void UpdateButtonActive()
		{
			bool visible = !_forceInvisible;
			// The range button appears only in Chat mode, and it is hidden in minimum mode like
			// the emotion and send buttons.
			if (_rangeButton != null) _rangeButton.SetActive(visible && !_enableChatMinimum && _enableChatRangeButton && _chatMode == ChatMode.Chat);
			if (_emotionButton != null) _emotionButton.SetActive(visible && !_enableChatMinimum && _enableChatEmotionButton);
			// The log button ignores minimum mode, so it stays visible to expand the bar again.
			if (_logButton != null) _logButton.SetActive(visible && _chatMode == ChatMode.Chat);
			if (_sendButton != null) _sendButton.SetActive(visible && !_enableChatMinimum);
			if (_inputRoot != null) _inputRoot.SetActive(visible && !_enableChatMinimum);
		}

		public void SetEditLength(int length)
		{
			// Edit limit and overall limit are kept equal.
			_inputView.SetEditMaxLength(length);
			_inputView.SetMaxLength(length);
		}

		public void SetDisplayLength(int length)
		{
			_inputView.SetDisplayLength(length);
		}

		public void SetAnchoredPosition(Vector2 position)
		{
			_rectTransform.anchoredPosition = position;
		}

		/// <summary>画面幅に合わせて入力欄とボタンを並べる</summary>
		public void SetChatBarPosition()
		{
			// Full width is the right edge x doubled, so the layout assumes x = 0 at the canvas
			// centre.
			float width = _uiCanvas.getCoords().getRightX() * 2f;
			float h = UIChatLogDefine.CHAT_LOG_BAR_IMAGE_HEIGHT;
			float y = UIChatLogDefine.CHANGE_STATUS_BUTTON_OFFSET_Y;
			_background.SetSize(width, UIChatLogDefine.INPUT_BAR_OFFSET_Y);
			_background.SetPosition(0f, y);
			// With buttons 2h wide, a centre at -width/2 + h puts the log button flush with the
			// left edge, and range sits right after it at 3h.
			_logButton.SetPosition(-width * 0.5f + h, y);
			_rangeButton.SetPosition(-width * 0.5f + h * 3, y);
			((RectTransform)_inputRoot.transform).anchoredPosition = new Vector2(-width * 0.5f + UIChatLogDefine.TEXT_FIELD_PARENT_POSITION_X + h * 2, y);
			// Mirrors the left side: send flush with the right edge and emotion just inside it.
			_emotionButton.SetPosition(width * 0.5f - h * 3, y);
			_sendButton.SetPosition(width * 0.5f - h, y);
		}

		public void SetStatus(UILogWindowController.ChangingChatStatus status)
		{
			_status = status;
			// Every status other than ShowingKeyboard hides the keyboard.
			if (status == UILogWindowController.ChangingChatStatus.ShowingKeyboard) _inputView.Show();
			else CloseKeyboard();
		}

		public UILogWindowController.ChangingChatStatus GetStatus()
		{
			return _status;
		}

		public void CloseKeyboard()
		{
			_inputView.Hide();
		}

		public void ForceVisibleUi()
		{
			_forceInvisible = false;
			UpdateButtonActive();
		}

		public void ForceInVisibleUi()
		{
			_forceInvisible = true;
			UpdateButtonActive();
		}

		public void ClearText()
		{
			_textField.SetText(string.Empty);
			// Both the field and the input view hold text, so both are cleared.
			_inputView.ClearText();
		}

		public void SetLogWindowAlphaColor(float alpha)
		{
			// The alpha scales the bar's base transparency, so 1 restores the value set in
			// Initialize.
			_background.SetAlphaColor(alpha * UIChatLogDefine.CHAT_LOG_WINDOW_BACKGROUND_IMAGE_TRANSPARENCY);
		}

		/// <summary>破棄の前に呼ぶ</summary>
		public void Release()
		{
			// Detaches the input view and drops all listeners so nothing calls back into this bar.
			if (_textField != null) _textField.SetInputView(null);
			OnAddTextAct = null;
			OnAddEmotionAct = null;
			OnChangeStatus = null;
			OnChangeLogWindowSize = null;
		}
	}
}
