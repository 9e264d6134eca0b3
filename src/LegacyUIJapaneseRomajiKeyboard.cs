// Stands in for the missing romaji keyboard: a QWERTY layout whose letters go through the Japanese keyboard's romaji-to-kana input
using UnityEngine;

namespace Briletro
{
	public class LegacyUIJapaneseRomajiKeyboard : LegacyUIJapaneseKeyboard
	{
		private const int KeyHorizontalNum = 10;

		// 行ごとのキー (1 行目 10 個、以降 9 個で入力ビューのボタン 37 個)
		private static readonly int[] KeyCodeTable = new int[] {
			'q', 'w', 'e', 'r', 't', 'y', 'u', 'i', 'o', 'p',
			'a', 's', 'd', 'f', 'g', 'h', 'j', 'k', 'l',
			KeyShift, 'z', 'x', 'c', 'v', 'b', 'n', 'm', KeyBackspace,
			KeyChangeKeyboard, KeyChangeInput, KeyLeft, KeyRight, KeySpace, '-', ',', '.', KeyReturn,
		};
		/// <summary>
		/// Each row spans RowStarts[r] up to RowStarts[r+1], giving 10, 9, 9 and 9 keys. The last
		/// value must equal the table length of 37.
		/// </summary>
		private static readonly int[] RowStarts = new int[] { 0, 10, 19, 28, 37 };

		public LegacyUIJapaneseRomajiKeyboard(LegacyUIInputView inputView) : base(inputView)
		{
		}

		public override void UpdateLayout()
		{
			// The base layout runs first. Every button is then shown and placed, or hidden, again
			// below, and the final refresh uses this class's table.
			base.UpdateLayout();
			Vector2 sizeDelta = this.inputView.GetRectTransform().sizeDelta;
			int rows = RowStarts.Length - 1;
			// Key width is always a tenth of the view, so 9-key rows are centered with a half key
			// of margin. In a 600-wide view, a 10-key row starts at -300 and a 9-key row at -270.
			float kw = sizeDelta.x / KeyHorizontalNum;
			float kh = sizeDelta.y / rows;
			var buttons = this.inputView.GetButtons();
			int i = 0;
			for (int row = 0; row < rows; row++)
			{
				int count = RowStarts[row + 1] - RowStarts[row];
				float sx = -kw * count * 0.5f;
				// If the view has fewer than 37 buttons, this guard drops the trailing keys.
				for (int col = 0; col < count && i < buttons.Length; col++, i++)
				{
					var b = buttons[i];
					int code = KeyCodeTable[i];
					RectTransform t = b.GetRectTransform();
					b.gameObject.SetActive(true);
					t.sizeDelta = new Vector2(kw, kh);
					t.anchoredPosition = new Vector2(sx + kw * col + kw * 0.5f, sizeDelta.y * 0.5f - kh * row - kh * 0.5f);
					t.localScale = Vector3.one;
					b.SetViewTag(code);
					LegacyUIInputViewButtonType type = this.GetButtonType(code);
					b.SetButtonType(type, LegacyUIInputViewButtonSize.M);
					string displayName = ((char)code).ToString();
					if (code >= SpecialKeyStart)
					{
						this.GetButtonName(code, type, out displayName);
					}
					b.SetTitle(displayName, LegacyUIControlState.Normal);
					b.SetTitleColor(code >= SpecialKeyStart ? Color.white : Color.black, LegacyUIControlState.Normal);
					b.SetGuideEnabled(false);
				}
			}
			for (; i < buttons.Length; ++i)
			{
				buttons[i].gameObject.SetActive(false);
			}
			this.UpdateEditKeyboard(null, KeyCodeTable);
		}

		// 英字はローマ字として編集中の文字列へ入れる (シフト中は大文字)
		protected override void OnDefault(PressInfo info)
		{
			// Shift is read before base.OnDefault runs, so whatever that call does cannot change
			// the case of this letter.
			bool shift = inputView.IsShiftMode();
			base.OnDefault(info);
			int code = info.GetCurrentCode();
			// Code 0 and special keys are left to the base handler. Letters, '-', ',' and '.' are
			// inserted, and an edit starts first if the view is in plain input; q with shift on
			// gives Q.
			if (code <= 0 || code >= SpecialKeyStart) return;
			string text = ((char)code).ToString();
			if (inputView.IsInput()) StartEdit();
			AddText(shift ? text.ToUpperInvariant() : text);
			this.UpdateEditKeyboard(null, KeyCodeTable);
		}

		protected override void DeleteBackward()
		{
			base.DeleteBackward();
			this.UpdateEditKeyboard(null, KeyCodeTable);
		}
	}
}
