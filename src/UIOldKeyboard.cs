namespace Briletro
{
	/// <summary>
	/// 旧UI用の文字入力。入力中の文字列を表示し、決定ボタンを押すと入力結果を返す。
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
			_text += text;
			if (_editLength > 0) {
				_text = CharCode.GetLeftByteString(_text, _editLength);
			}
			_uiText.setText(_displayLength > 0 ? CharCode.GetLeftByteString(_text, _displayLength) : _text);
		}

		protected override void updateNormal()
		{
			if (_resultText != null) {
				return;
			}
			// 机の上ではキーボードのキーでも打つ: 英字 (Shift で大文字)、数字、空白。Return は決定ボタンと同じ
			bool shift = InputManager.GetKeyHold(UnityEngine.KeyCode.LeftShift);
			for (UnityEngine.KeyCode key = UnityEngine.KeyCode.A; key <= UnityEngine.KeyCode.Z; key++) {
				if (InputManager.GetKeyDown(key)) {
					AddInputText(((char)((shift ? 'A' : 'a') + (key - UnityEngine.KeyCode.A))).ToString());
				}
			}
			for (UnityEngine.KeyCode key = UnityEngine.KeyCode.Alpha0; key <= UnityEngine.KeyCode.Alpha9; key++) {
				if (InputManager.GetKeyDown(key)) {
					AddInputText(((char)('0' + (key - UnityEngine.KeyCode.Alpha0))).ToString());
				}
			}
			if (InputManager.GetKeyDown(UnityEngine.KeyCode.Space)) {
				AddInputText(" ");
			}
			if (_uiDecideButton.getPushedFlag() || InputManager.GetKeyDown(UnityEngine.KeyCode.Return)) {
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
