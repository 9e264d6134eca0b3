/*
 * Implements a 4 by 5 kana flick keyboard on the input view's shared button pool. UpdateLayout
 * places the KeyCodeTable keys in a grid, tags each button with its code and hides the rest.
 * OnPointerDown gives kana keys their Candidates row as flick choices. OnDefault turns a tap or
 * flick direction into one character appended to the edit text; for the modifier key, it instead
 * cycles the last edited character through ModifierCycles. Each change ends with
 * UpdateEditKeyboard, so key states follow the edit.
 */
using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// かなフリックキーボード。各行のキーをタップで中央の字、フリックで左・上・右・下の字を編集中の文字列へ入れる
	/// </summary>
	public class LegacyUIJapaneseKanaKeyboard : LegacyUIKeyboard
	{
		private const int KeyVerticalNum = 4;
		private const int KeyHorizontalNum = 5;
		/// <summary>
		/// This code lies inside the Candidates range but never flicks. OnDefault sends it to
		/// Modify instead.
		/// </summary>
		private const int KeyModifier = 10;

		// キーコード → フリック候補 (中央, 左, 上, 右, 下)。空は候補なし
		private static readonly string[][] Candidates = new string[][] {
			null,
			new string[] { "あ", "い", "う", "え", "お" },
			new string[] { "か", "き", "く", "け", "こ" },
			new string[] { "さ", "し", "す", "せ", "そ" },
			new string[] { "た", "ち", "つ", "て", "と" },
			new string[] { "な", "に", "ぬ", "ね", "の" },
			new string[] { "は", "ひ", "ふ", "へ", "ほ" },
			new string[] { "ま", "み", "む", "め", "も" },
			new string[] { "や", "（", "ゆ", "）", "よ" },
			new string[] { "ら", "り", "る", "れ", "ろ" },
			new string[] { "゛", "゜", "小", "", "" },
			new string[] { "わ", "を", "ん", "ー", "" },
			new string[] { "、", "。", "？", "！", "" },
		};

		// 濁点・半濁点・小書きの切り替え順
		private static readonly string[] ModifierCycles = new string[] {
			"あぁ", "いぃ", "うぅゔ", "えぇ", "おぉ", "かが", "きぎ", "くぐ", "けげ", "こご",
			"さざ", "しじ", "すず", "せぜ", "そぞ", "ただ", "ちぢ", "つっづ", "てで", "とど",
			"はばぱ", "ひびぴ", "ふぶぷ", "へべぺ", "ほぼぽ", "やゃ", "ゆゅ", "よょ", "わゎ",
		};

		/// <summary>
		/// Key codes in row-major order for 4 rows of 5 keys. Values 1 to 12 index Candidates, and
		/// the named ones are special keys handled by the base class.
		/// </summary>
		private static readonly int[] KeyCodeTable = new int[] {
			KeyLeft,			1,	2,	3,	KeyBackspace,
			KeyRight,			4,	5,	6,	KeySpace,
			KeyChangeInput,		7,	8,	9,	KeyConversion,
			KeyChangeKeyboard,	KeyModifier,	11,	12,	KeyReturn,
		};

		public LegacyUIJapaneseKanaKeyboard(LegacyUIInputView inputView) : base(inputView)
		{
		}

		public override void UpdateLayout()
		{
			RectTransform rt = this.inputView.GetRectTransform();
			Vector2 sizeDelta = rt.sizeDelta;
			// Keys fill the view evenly from its top-left corner. With a 500 by 400 view each key
			// is 100 by 100, and index 7 (column 2, row 1) centers at (-250 + 200 + 50, 200 - 100
			// - 50) = (0, 50).
			float kw = sizeDelta.x / KeyHorizontalNum;
			float kh = sizeDelta.y / KeyVerticalNum;
			float sx = -sizeDelta.x * 0.5f;
			float y = sizeDelta.y * 0.5f;
			var buttons = this.inputView.GetButtons();
			int i = 0;

			for (int j = 0; j < buttons.Length; j++)
			{
				buttons[j].SetOverwrapImageActive(false);
			}

			// Every table entry indexes the button array directly, so the view must supply at
			// least 20 buttons.
			for (; i < KeyCodeTable.Length; ++i)
			{
				var b = buttons[i];
				RectTransform t = b.GetRectTransform();
				int code = KeyCodeTable[i];
				b.gameObject.SetActive(true);
				t.sizeDelta = new Vector2(kw, kh);
				t.anchoredPosition = new Vector2(sx + kw * (i % KeyHorizontalNum) + kw * 0.5f, y - kh * (i / KeyHorizontalNum) - kh * 0.5f);
				t.localScale = Vector3.one;

				b.SetViewTag(code);
				LegacyUIInputViewButtonType type = this.GetButtonType(code);
				b.SetButtonType(type, LegacyUIInputViewButtonSize.M);
				if (code >= SpecialKeyStart)
				{
					string displayName;
					this.GetButtonName(code, type, out displayName);
					b.SetTitle(displayName, LegacyUIControlState.Normal);
					b.SetTitleColor(Color.white, LegacyUIControlState.Normal);
					b.SetGuideEnabled(false);
				}
				else
				{
					b.SetTitle(code == KeyModifier ? "小゛゜" : Candidates[code][0], LegacyUIControlState.Normal);
					b.SetTitleColor(Color.black, LegacyUIControlState.Normal);
					b.SetGuideEnabled(true);
				}
			}

			for (; i < buttons.Length; ++i)
			{
				buttons[i].gameObject.SetActive(false);
			}

			this.UpdateEditKeyboard(null, KeyCodeTable);
		}

		/// <summary>かなキーはフリックで選ぶ</summary>
		protected override void OnPointerDown(PressInfo info)
		{
			base.OnPointerDown(info);
			int code = info.GetCurrentCode();
			// Code 0 and special codes beyond Candidates get no flick. The modifier key is left
			// out so that OnDefault only ever routes it to Modify.
			if (code > 0 && code < Candidates.Length && code != KeyModifier)
			{
				info.flickable = true;
				info.flickGuides = Candidates[code];
				info.flickCandidates = Candidates[code];
			}
		}

		protected override void OnDefault(PressInfo info)
		{
			base.OnDefault(info);
			int code = info.GetCurrentCode();
			if (code <= 0 || code >= Candidates.Length) return;

			if (code == KeyModifier)
			{
				Modify();
			}
			else
			{
				// The flick direction picks the column: a left flick on code 2 gives き. An empty
				// slot, such as a down flick on code 11, inserts nothing and skips the refresh.
				string text = Candidates[code][FlickIndex(info.flickDirection)];
				if (string.IsNullOrEmpty(text)) return;
				// かなは変換できるよう編集中の文字列へ入れる
				if (inputView.IsInput()) StartEdit();
				AddText(text);
			}
			this.UpdateEditKeyboard(null, KeyCodeTable);
		}

		/// <summary>
		/// Maps a direction to its Candidates column. Any other direction, including no flick,
		/// falls back to 0, the center character.
		/// </summary>
		private static int FlickIndex(LegacyUIKeyboardFlickDirection direction)
		{
			switch (direction)
			{
			case LegacyUIKeyboardFlickDirection.Left:	return 1;
			case LegacyUIKeyboardFlickDirection.Up:		return 2;
			case LegacyUIKeyboardFlickDirection.Right:	return 3;
			case LegacyUIKeyboardFlickDirection.Down:	return 4;
			}
			return 0;
		}

		/// <summary>編集中の最後の字を濁点・半濁点・小書きの次の形にする</summary>
		private void Modify()
		{
			if (!inputView.IsEdit()) return;
			string editText = inputView.GetEditText();
			if (editText.Length == 0) return;
			// The first cycle that contains the last character gives its next form, wrapping at
			// the end. For example, は becomes ば, ぱ wraps back to は, and つ becomes っ. A character
			// in no cycle, such as ん, is left unchanged.
			char last = editText[editText.Length - 1];
			foreach (string cycle in ModifierCycles)
			{
				int index = cycle.IndexOf(last);
				if (index < 0) continue;
				inputView.RemoveEditText(1);
				inputView.AddEditText(cycle[(index + 1) % cycle.Length].ToString());
				return;
			}
		}

		protected override void DeleteBackward()
		{
			base.DeleteBackward();
			this.UpdateEditKeyboard(null, KeyCodeTable);
		}
	}
}
