/*
 * Polls the keyboard each frame and routes every typed character through AddInputText into
 * SetText, which alone applies the length limits. Once the decide button or Return sets
 * _resultText, updateNormal returns at once, so later keys change nothing.
 */
using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// 旧UI用の文字入力。端末のキーボードで打った英数字・空白を足し (BackSpace で一文字消す)、
	/// 入力中の文字列を表示し、決定ボタンか Return で入力結果を返す。
	/// 文字数は editLength バイトまで、表示は displayLength バイトまで(0の時は無効)。
	/// </summary>
	public class UIOldKeyboard : UIControllable
	{
		private UIWrapText _uiText;
		private UIWrapButton _uiDecideButton;
		private string _text = string.Empty;
		private string _resultText;
		private int _editLength;
		private int _displayLength;

		public UIOldKeyboard(UICanvas _uiCanvas) : base(_uiCanvas)
		{
			_uiText = new UIWrapText(uiCanvas);
			_uiText.setText(string.Empty);
			_uiDecideButton = new UIWrapButton(uiCanvas);
		}

		protected override void createObjects()
		{
			addOptionalUIAndInstantiate(_uiText);
			addOptionalUIAndInstantiate(_uiDecideButton);
			_uiDecideButton.setSize(UIInputTextArea.DEFAULT_HEIGHT * 2, UIInputTextArea.DEFAULT_HEIGHT);
		}

		public override void setPosition(int _x, int _y)
		{
			base.setPosition(_x, _y);
			_uiText.setPosition(x, y);
			_uiDecideButton.setPosition(x, y + UIInputTextArea.DEFAULT_HEIGHT);
		}

		public void setEditLength(int editLength)
		{
			_editLength = editLength;
		}

		public void SetDisplayLength(int displayLength)
		{
			_displayLength = displayLength;
		}

		public void AddInputText(string text)
		{
			SetText(_text + text);
		}

		private void SetText(string text)
		{
			// A limit of 0 or less leaves the text untrimmed. The stored text is trimmed by
			// _editLength and the shown copy further by _displayLength, so the shown text can be
			// shorter than the stored text.
			_text = _editLength > 0 ? CharCode.GetLeftByteString(text, _editLength) : text;
			_uiText.setText(_displayLength > 0 ? CharCode.GetLeftByteString(_text, _displayLength) : _text);
		}

		protected override void updateNormal()
		{
			if (_resultText != null) {
				return;
			}
			// Only the left Shift key gives capitals.
			bool shift = InputManager.GetKeyHold(KeyCode.LeftShift);
			for (KeyCode key = KeyCode.A; key <= KeyCode.Z; key++) {
				// KeyCode.A to KeyCode.Z are consecutive, so the offset picks the letter:
				// KeyCode.C is 2 past A, giving 'c', or 'C' with Shift.
				if (InputManager.GetKeyDown(key)) AddInputText(((char)((shift ? 'A' : 'a') + (key - KeyCode.A))).ToString());
			}
			for (KeyCode key = KeyCode.Alpha0; key <= KeyCode.Alpha9; key++) {
				// Alpha0 to Alpha9 are consecutive as well, so KeyCode.Alpha7 gives '7'.
				if (InputManager.GetKeyDown(key)) AddInputText(((char)('0' + (key - KeyCode.Alpha0))).ToString());
			}
			if (InputManager.GetKeyDown(KeyCode.Space)) AddInputText(" ");
			// The length check avoids calling Substring on an empty text. One UTF-16 character is
			// removed at a time.
			if (InputManager.GetKeyDown(KeyCode.Backspace) && _text.Length > 0) SetText(_text.Substring(0, _text.Length - 1));
			// This check runs after the character keys, so a key pressed on the same frame as the
			// decide is included in the result.
			if (_uiDecideButton.getPushedFlag() || InputManager.GetKeyDown(KeyCode.Return)) {
				_resultText = _text;
			}
		}

		// 入力中は null、決定したら入力された文字列
		public string getResultText()
		{
			return _resultText;
		}
	}
}
