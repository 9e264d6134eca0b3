/*
 * Lays out and drives a paged kaomoji keyboard: a grid of five columns and four rows whose first
 * fifteen keys show shortcuts from the input view's kaomoji dictionary, followed by custom keys
 * and page controls. UpdateLayout sizes and places buttons from the view's rect and the current
 * page, and OnDefault maps a pressed code back to its slot to turn pages or append a dictionary
 * phrase. The page index is shared state between the two, and page turns call NextInput.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Briletro
{
	public class LegacyUIKaomojiKeyboard : LegacyUIKeyboard
	{
		#region Constants

		private const int KeyVerticalNum = 4;
		private const int KeyHorizontalNum = 5;
		private const int KeyMargin = 0;

		/// <summary>
		/// Page keys use codes 100 to 102, above the kaomoji slot codes 1 to 15 and below the
		/// custom codes of 1000 or more, so a test such as code &lt; KeyPrevPage picks out the
		/// kaomoji slots.
		/// </summary>
		private const int KeyPrevPage = 100;
		private const int KeyNextPage = 101;
		private const int KeyPage = 102;

		#endregion

		#region Fields

		/// <summary>
		/// Zero-based page of the dictionary, fifteen entries per page.
		/// </summary>
		int _page;

		#endregion

		#region Constructors

		public LegacyUIKaomojiKeyboard(LegacyUIInputView inputView) : base(inputView)
		{
		}

		#endregion

		#region Desktop keycode -> Custom keycode table

		// Key code array.
		private static readonly int[] KeyCodeTable = new int[] {
			  1,   2,   3,		4,   5,
			  6,   7,   8,		9,	10,
			 11,  12,  13,		14,	15,
			1008,KeyPrevPage,KeyPage,KeyNextPage,
			1004,
		};

		#endregion

		public override void UpdateLayout()
		{
			RectTransform rt = this.inputView.GetRectTransform();
			Vector2 sizeDelta = rt.sizeDelta;
			float kw = sizeDelta.x / KeyHorizontalNum;
			float kh = sizeDelta.y / KeyVerticalNum;
			int i = 0;
			// Starts at the top-left corner of the view, measured from its centre, and moves right
			// then down.
			float sx = -sizeDelta.x * 0.5f;
			float sy = sizeDelta.y * 0.5f;
			float x = sx;
			float y = sy;

			var buttons = this.inputView.GetButtons();
			Vector3 scale = Vector3.one;
			int pageMax = 15;
			int codeIndex = _page * pageMax;
			IMEDictionary dic = inputView.GetKaomojiDictionary();
			// Count divided by fifteen plus one: 32 entries give 3 pages, while exactly 30 give 3
			// pages with an empty last page.
			int maxPage = dic.GetCount()/pageMax + 1;

			for (int j = 0; j < buttons.Length; j++) {
				buttons[j].SetOverwrapImageActive (false);
			}

			for (; i < KeyCodeTable.Length; ++i) {
				var b = buttons [i];
				RectTransform t = b.GetRectTransform ();
				Vector2 anchoredPosition = t.anchoredPosition;
				Vector2 s = t.sizeDelta;
				int w = 1;
				int code = KeyCodeTable [i];

				// if there is no emoticon left for this key
				if (code < KeyPrevPage && codeIndex >= dic.GetCount ()) {
					b.gameObject.SetActive (false);
				} else {
					b.gameObject.SetActive(true);

					// calc size
					s.x = kw * w + KeyMargin * (w - 1);
					s.y = kh;
					t.sizeDelta = s;

					// calc position
					anchoredPosition.x = x + s.x * 0.5f;
					anchoredPosition.y = y + -s.y * 0.5f;
					t.anchoredPosition = anchoredPosition;
					t.localScale = scale;

					// Key code.
					b.SetViewTag (code);
					LegacyUIInputViewButtonType type = this.GetButtonType (code);
					LegacyUIInputViewButtonSize size = LegacyUIInputViewButtonSize.M;
					b.SetButtonType (type, size);

					// Set the custom key.
					if (code >= 1000) {
						string displayName;
						this.GetButtonName (code, type, out displayName);
						b.SetTitle (displayName, LegacyUIControlState.Normal);
					} else if (code == KeyPrevPage) {
						b.SetTitle ("←", LegacyUIControlState.Normal);
					} else if (code == KeyNextPage) {
						b.SetTitle ("→", LegacyUIControlState.Normal);
					} else if (code == KeyPage) {
						// Shows the one-based page over the page count, such as page 0 of 3 as one
						// third.
						b.SetTitle (TextUtil.CommonFraction(_page+1, maxPage), LegacyUIControlState.Normal);
					} else {
						// Set the emoticon shortcut on the key.
						b.SetTitle (dic.GetDictionaryInfoByIndex (codeIndex++).shortcut , LegacyUIControlState.Normal);
					}

					// Font color
					if (code >= 1000) {
						b.SetTitleColor (Color.white, LegacyUIControlState.Normal);
						b.SetGuideEnabled (false);
					} else {
						b.SetTitleColor (Color.black, LegacyUIControlState.Normal);
						if (code == KeyPrevPage || code == KeyNextPage || code == KeyPage) {
							b.SetGuideEnabled (false);
						} else {
							b.SetGuideEnabled (true);
						}
					}
				}

				// Next key.
				if (i % KeyHorizontalNum == KeyHorizontalNum - 1) {
					// Go to next line.
					x = sx;
					// After every fifth key the cursor drops one row; the twenty table entries
					// fill exactly four rows.
					y -= kh;
				} else {
					// Go to next key.
					x += s.x;
				}
			}

			// Hide unused buttons
			for (; i < buttons.Length; ++i) {
				// Buttons past the twenty table entries stay hidden.
				buttons [i].gameObject.SetActive (false);
			}

			// Update the display content of the text view.
			this.UpdateEditKeyboard ();
		}

		protected override void OnDefault(PressInfo info)
		{
			int code = info.GetCurrentCode();
			int listIndex = -1;
			base.OnDefault(info);

			// Find the original key from the custom keycode.
			for (int i = 0; i < KeyCodeTable.Length; ++i)
			{
				if (KeyCodeTable[i] == code)
				{
					listIndex = i;
					break;
				}
			}

			// Custom codes and codes absent from the table are left to the base handling already
			// run above.
			if (listIndex < 0 || code >= 1000) {
				return;
			}

			IMEDictionary dic = this.inputView.GetKaomojiDictionary ();

			int pageMax = 15;
			int maxPage = dic.GetCount() / pageMax + 1;

			if (code == KeyPrevPage) {
				// Adding maxPage minus one before the modulo wraps backwards without a negative
				// remainder: with 3 pages, page 0 goes to page 2.
				_page = (_page+maxPage-1) % maxPage;
				NextInput ();
			} else if (code == KeyNextPage) {
				_page = (_page+1) % maxPage;
				NextInput ();
			} else if (code == KeyPage) {
			} else {
				// Kaomoji codes 1 to 15 sit at table indices 0 to 14, so the index is the slot on
				// the page: page 1, slot 3 gives entry 18.
				int index = _page * pageMax + listIndex;
				// Slots past the end of the dictionary on the last page add nothing.
				if (index < dic.GetCount ()) {
					inputView.AddInputText (dic.GetDictionaryInfoByIndex (index).phrase);

					// Update the display content of the text view.
					this.UpdateEditKeyboard ();
				}
			}
		}

		protected override void DeleteBackward ()
		{
			base.DeleteBackward ();

			// Update the display content of the text view.
			this.UpdateEditKeyboard ();
		}

		protected override void NextInput()
		{
			// Re-applies the view's current input type rather than switching to another one.
			inputView.SetKeyboardInputType (inputView.GetKeyboardInputType());
		}

		/// <summary>Update the display content of the text view.</summary>
		private void UpdateEditKeyboard()
		{
			// Update the display content of the text view.
			this.UpdateEditKeyboard (null, KeyCodeTable);
		}
	}
}
