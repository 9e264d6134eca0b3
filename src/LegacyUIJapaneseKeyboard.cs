/*
 * Turns romaji keystrokes into hiragana or katakana for a Unity on-screen keyboard built on
 * LegacyUIKeyboard, and offers conversion and prediction candidates from three dictionaries.
 * AddText matches the text before the edit cursor against RomajiTable and rewrites the edit text
 * with the matching KanaTable entry. It also keeps _textBlocks, a list pairing each shown piece of
 * kana with the romaji that produced it, in step with that edit text. DeleteBackward, Enter and
 * AddPhraseList read and trim the same list by character position through GetTextBlockIndex, and
 * StartInput empties it. After most key actions UpdatePredictiveText rebuilds the candidate bar,
 * whose taps come back through OnClickPrediction, while SetCapitalization adjusts shift for ASCII
 * input.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;
using System.Collections.Generic;

namespace Briletro
{
	public class LegacyUIJapaneseKeyboard : LegacyUIKeyboard
	{
		private const int RomajiNum = 280;
		/// <summary>
		/// Returned by GetTextBlockIndex when a position lies past every block, and used in AddText
		/// to mean that no romaji entry matched.
		/// </summary>
		private const int InvalidTextBlockIndex = -1;

		/// <summary>
		/// Block texts, read in order, are expected to spell the edit text, because
		/// GetTextBlockIndex turns an edit position into a block by summing their lengths.
		/// </summary>
		private List<TextBlock> _textBlocks = new List<TextBlock>();
		/// <summary>
		/// Holds the candidate list last shown so that OnClickPrediction can turn a tapped button's
		/// tag back into its DictionaryInfo.
		/// </summary>
		private PredictionInfo _predictionInfo = new PredictionInfo();

		public LegacyUIJapaneseKeyboard(LegacyUIInputView inputView) : base(inputView)
		{
		}

		/// <summary>
		/// Parallel to KanaTable: entry i here produces KanaTable[i]. Several spellings share one
		/// kana (ka and ca, si and shi, ltu and xtu), so the reverse lookup in KanaToRonaji returns
		/// the first spelling found.
		/// </summary>
		protected static readonly string[] RomajiTable = new string[]
		{
			"a", "i", "u", "e", "o",
			"ka", "ki", "ku", "ke", "ko",
			"sa", "si", "su", "se", "so",
			"ta", "ti", "tu", "te", "to",
			"na", "ni", "nu", "ne", "no",
			"nn",
			"ha", "hi", "hu", "he", "ho",
			"ma", "mi", "mu", "me", "mo",
			"ya", "yi", "yu", "ye", "yo",
			"ra", "ri", "ru", "re", "ro",
			"wa", "wi", "wu", "we", "wo",
			"ca", "ci", "cu", "ce", "co",
			"ga", "gi", "gu", "ge", "go",
			"za", "zi", "zu", "ze", "zo",
			"da", "di", "du", "de", "do",
			"ba", "bi", "bu", "be", "bo",
			"pa", "pi", "pu", "pe", "po",
			"la", "li", "lu", "le", "lo",
			"xa", "xi", "xu", "xe", "xo",
			"ltu", "ltsu",
			"lka",
			"lke",
			"lwa",
			"lya", "lyi", "lyu", "lye", "lyo",
			"xya", "xyi", "xyu", "xye", "xyo",
			"wha", "whi", "whu", "whe", "who",
			"kya", "kyi", "kyu", "kye", "kyo",
			"qa", "qi", "qu", "qe", "qo",
			"qya", "qyi", "qyu", "qye", "qyo",
			"sya", "syi", "syu", "sye", "syo",
			"sha", "shi", "shu", "she", "sho",
			"tya", "tyi", "tyu", "tye", "tyo",
			"cya", "cyi", "cyu", "cye", "cyo",
			"cha", "chi", "chu", "che", "cho",
			"tha", "thi", "thu", "the", "tho",
			"tsa", "tsi", "tsu", "tse", "tso",
			"nya", "nyi", "nyu", "nye", "nyo",
			"hya", "hyi", "hyu", "hye", "hyo",
			"fa", "fi", "fu", "fe", "fo",
			"mya", "myi", "myu", "mye", "myo",
			"rya", "ryi", "ryu", "rye", "ryo",
			"gya", "gyi", "gyu", "gye", "gyo",
			"ja", "ji", "ju", "je", "jo",
			"jya", "jyi", "jyu", "jye", "jyo",
			"zya", "zyi", "zyu", "zye", "zyo",
			"dya", "dyi", "dyu", "dye", "dyo",
			"dha", "dhi", "dhu", "dhe", "dho",
			"bya", "byi", "byu", "bye", "byo",
			"pya", "pyi", "pyu", "pye", "pyo",
			"va", "vi", "vu", "ve", "vo",
			"vya", "vyi", "vyu", "vye", "vyo",
			"qwa", "qwi", "qwu", "qwe", "qwo",
			"swa", "swi", "swu", "swe", "swo",
			"twa", "twi", "twu", "twe", "two",
			"fwa", "fwi", "fwu", "fwe", "fwo",
			"gwa", "gwi", "gwu", "gwe", "gwo",
			"dwa", "dwi", "dwu", "dwe", "dwo",
			"fya", "fyi", "fyu", "fye", "fyo",
			"kwa",
			"xwa",
			"xn",
			"wyi",
			"wye",
			"xka",
			"xke",
			"xtu", "xtsu",
		};

		/// <summary>
		/// Kana results by index of RomajiTable; an entry may be more than one character (kya gives
		/// きゃ). Stored as hiragana, with a few katakana small forms, and converted for katakana
		/// mode by the private HiraganaToKatakana.
		/// </summary>
		protected static readonly string[] KanaTable = new string[]
		{
			"あ", "い", "う", "え", "お",
			"か", "き", "く", "け", "こ",
			"さ", "し", "す", "せ", "そ",
			"た", "ち", "つ", "て", "と",
			"な", "に", "ぬ", "ね", "の",
			"ん",
			"は", "ひ", "ふ", "へ", "ほ",
			"ま", "み", "む", "め", "も",
			"や", "い", "ゆ", "いぇ", "よ",
			"ら", "り", "る", "れ", "ろ",
			"わ", "うぃ", "う", "うぇ", "を",
			"か", "し", "く", "せ", "こ",
			"が", "ぎ", "ぐ", "げ", "ご",
			"ざ", "じ", "ず", "ぜ", "ぞ",
			"だ", "ぢ", "づ", "で", "ど",
			"ば", "び", "ぶ", "べ", "ぼ",
			"ぱ", "ぴ", "ぷ", "ぺ", "ぽ",
			"ぁ", "ぃ", "ぅ", "ぇ", "ぉ",
			"ぁ", "ぃ", "ぅ", "ぇ", "ぉ",
			"っ", "っ",
			"ヵ",
			"ヶ",
			"ゎ",
			"ゃ", "ぃ", "ゅ", "ぇ", "ょ",
			"ゃ", "ぃ", "ゅ", "ぇ", "ょ",
			"うぁ", "うぃ", "う", "うぇ", "うぉ",
			"きゃ", "きぃ", "きゅ", "きぇ", "きょ",
			"くぁ", "くぃ", "く", "くぇ", "くぉ",
			"くゃ", "くぃ", "くゅ", "くぇ", "くょ",
			"しゃ", "しぃ", "しゅ", "しぇ", "しょ",
			"しゃ", "し", "しゅ", "しぇ", "しょ",
			"ちゃ", "ちぃ", "ちゅ", "ちぇ", "ちょ",
			"ちゃ", "ちぃ", "ちゅ", "ちぇ", "ちょ",
			"ちゃ", "ち", "ちゅ", "ちぇ", "ちょ",
			"てゃ", "てぃ", "てゅ", "てぇ", "てょ",
			"つぁ", "つぃ", "つ", "つぇ", "つぉ",
			"にゃ", "にぃ", "にゅ", "にぇ", "にょ",
			"ひゃ", "ひぃ", "ひゅ", "ひぇ", "ひょ",
			"ふぁ", "ふぃ", "ふ", "ふぇ", "ふぉ",
			"みゃ", "みぃ", "みゅ", "みぇ", "みょ",
			"りゃ", "りぃ", "りゅ", "りぇ", "りょ",
			"ぎゃ", "ぎぃ", "ぎゅ", "ぎぇ", "ぎょ",
			"じゃ", "じ", "じゅ", "じぇ", "じょ",
			"じゃ", "じぃ", "じゅ", "じぇ", "じょ",
			"じゃ", "じぃ", "じゅ", "じぇ", "じょ",
			"ぢゃ", "ぢぃ", "ぢゅ", "ぢぇ", "ぢょ",
			"でゃ", "でぃ", "でゅ", "でぇ", "でょ",
			"びゃ", "びぃ", "びゅ", "びぇ", "びょ",
			"ぴゃ", "ぴぃ", "ぴゅ", "ぴぇ", "ぴょ",
			"ヴぁ", "ヴぃ", "ヴ", "ヴぇ", "ヴぉ",
			"ヴゃ", "ヴぃ", "ヴゅ", "ヴぇ", "ヴょ",
			"くぁ", "くぃ", "くぅ", "くぇ", "くぉ",
			"すぁ", "すぃ", "すぅ", "すぇ", "すぉ",
			"とぁ", "とぃ", "とぅ", "とぇ", "とぉ",
			"ふぁ", "ふぃ", "ふぅ", "ふぇ", "ふぉ",
			"ぐぁ", "ぐぃ", "ぐぅ", "ぐぇ", "ぐぉ",
			"どぁ", "どぃ", "どぅ", "どぇ", "どぉ",
			"ふゃ", "ふぃ", "ふゅ", "ふぇ", "ふょ",
			"くぁ",
			"ゎ",
			"ん",
			"ゐ",
			"ゑ",
			"ヵ",
			"ヶ",
			"っ", "っ",
		};

		/// <summary>
		/// Turns off the overlay image on every button of the input view.
		/// </summary>
		public override void UpdateLayout()
		{
			LegacyUIInputViewButton[] buttons = inputView.GetButtons();
			for (int i = 0; i < buttons.Length; i++)
			{
				buttons[i].SetOverwrapImageActive(false);
			}
		}

		/// <summary>
		/// Switching layouts hides the candidate bar and clears its used-button count.
		/// </summary>
		public override void Change()
		{
			base.Change();
			ResetAutoCorrect();
		}

		/// <summary>
		/// Besides hiding candidates, re-evaluates auto-capitalization, since the new input type
		/// may be ASCII.
		/// </summary>
		public override void ChangeInput()
		{
			base.ChangeInput();
			ResetAutoCorrect();
			SetCapitalization();
		}

		/// <summary>
		/// IsConversion is read before the base call runs. The block list is emptied because any
		/// pending edit text starts over.
		/// </summary>
		protected override void StartInput()
		{
			if (inputView.IsConversion())
			{
				ResetAutoCorrect();
			}
			base.StartInput();
			_textBlocks.Clear();
		}

		/// <summary>
		/// Expects a non-empty editText, since its last character is indexed. A trailing romaji n
		/// is first turned into the syllabic n so dictionary lookups see kana. After the base call,
		/// shortcut and textBlockIndex are the values it returns. Blocks from textBlockIndex are
		/// then joined until their kana length reaches the shortcut length. For example, shortcut
		/// きゃく over blocks きゃ(kya) and く(ku) gives j = 2, then 3, so the candidate kyaku is
		/// produced and textBlockIndex advances by two.
		/// </summary>
		protected override void AddPhraseList(string editText, int shortcutLength, List<string> phrases, ref int textBlockIndex, out string shortcut)
		{
			LegacyUIKeyboardInputType type = inputView.GetKeyboardInputType();
			shortcut = editText;
			if (type == LegacyUIKeyboardInputType.Katakana)
			{
				shortcut = CharCode.KatakanaToHiragana(shortcut);
			}
			if (shortcut[shortcut.Length - 1] == 'n')
			{
				shortcut = shortcut.Substring(0, shortcut.Length - 1);
				shortcut = shortcut + GetSyllabic();
			}

			base.AddPhraseList(shortcut, shortcutLength, phrases, ref textBlockIndex, out shortcut);

			string romaji = string.Empty;
			for (int i = textBlockIndex, j = 0 ; i < _textBlocks.Count ; i++)
			{
				TextBlock textBlock = _textBlocks[i];
				j += textBlock.text.Length;
				romaji += textBlock.romaji;
				if (j >= shortcut.Length)
				{
					// The last block ran past the shortcut's end, so its romaji belongs partly to
					// the next clause and no romaji candidate is offered.
					if (j != shortcut.Length)
					{
						romaji = string.Empty;
					}
					textBlockIndex = i + 1;
					break;
				}
			}

			if (romaji.Length > 0 && !phrases.Contains(romaji))
			{
				phrases.Add(romaji);
			}

			// Candidates are appended romaji first, then the hiragana reading in katakana mode,
			// then the katakana form. Each is skipped if already present.
			if (type == LegacyUIKeyboardInputType.Katakana && shortcut.Length > 0 && !phrases.Contains(shortcut))
			{
				phrases.Add(shortcut);
			}
			string converted = CharCode.HiraganaToKatakana(shortcut);
			if (converted.Length > 0 && !phrases.Contains(converted))
			{
				phrases.Add(converted);
			}
		}

		/// <summary>
		/// For hiragana and katakana input, the typed character is first stored as its own block.
		/// The text before the cursor plus the new character is then checked for a completed romaji
		/// syllable. Whatever kana results replaces the romaji letters in both the edit text and
		/// the block list, before text is handed to the view.
		/// </summary>
		protected override void AddText(string text)
		{
			LegacyUIKeyboardInputType type = inputView.GetKeyboardInputType();
			string romaji = text;
			bool isEdit = IsEditable(type);
			if (isEdit)
			{
				StartEdit();
			}
			if (type == LegacyUIKeyboardInputType.Default || type == LegacyUIKeyboardInputType.Katakana)
			{
				int editPosition = inputView.GetEditPosition();
				string str = inputView.GetEditText().Substring(0, editPosition);
				int romajiCount = 0;
				int romajiIndex = InvalidTextBlockIndex;
				str += text;
				// Keeps the longest entry that the text ends with; on equal length the earlier
				// index wins because the test is strict. Typing a after k gives kak? no, just ka:
				// both a and ka match, and ka (length 2, index 5) is kept.
				for (int i = 0; i < RomajiTable.Length; i++)
				{
					string tmp = RomajiTable[i];
					if (CharCode.EndsWith(str, tmp))
					{
						if (romajiCount < tmp.Length)
						{
							romajiCount = tmp.Length;
							romajiIndex = i;
						}
					}
				}

				TextBlock textBlock = null;
				int count = 0;
				int textBlockIndex = GetTextBlockIndex(editPosition, out count);
				if (textBlockIndex != InvalidTextBlockIndex)
				{
					textBlock = _textBlocks[textBlockIndex];
					// The cursor sits at the end of this block, so the new character goes after
					// it.
					if (count >= textBlock.text.Length)
					{
						textBlockIndex++;
					}
					else
					{
						// The cursor falls inside a multi-character block. The block is split into
						// one block per character, each with its romaji looked up again, and the
						// insertion point moves past the first of them.
						if (count > 0)
						{
							string blockText = textBlock.text;
							_textBlocks.RemoveAt(textBlockIndex);
							for (int i = 0; i < blockText.Length ; i++)
							{
								textBlock = new TextBlock();
								textBlock.text = new string(blockText[i], 1);
								textBlock.romaji = KanaToRonaji(textBlock.text);
								_textBlocks.Insert(textBlockIndex + i, textBlock);
							}
							textBlockIndex++;
						}
					}
				}
				else
				{
					// No block covers the cursor, so the edit position itself is used as the list
					// index.
					textBlockIndex = editPosition;
				}

				textBlock = new TextBlock();
				textBlock.romaji = romaji;
				textBlock.text = text;
				_textBlocks.Insert(textBlockIndex, textBlock);
				
				if (romajiIndex != InvalidTextBlockIndex)
				{
					text = string.Empty;
					// The earlier romaji letters are each one-character blocks just before the new
					// one. romajiCount - 1 characters come off the edit text, and those blocks
					// plus the new one collapse into a single block. For k then y then a, two
					// letters are removed and three blocks become one.
					if (romajiCount > 1)
					{
						romaji = RomajiTable[romajiIndex];
						inputView.RemoveEditText(romajiCount - 1);
						int removeOffset = textBlockIndex - (romajiCount - 1);
						textBlock.romaji = romaji;
						_textBlocks.RemoveRange(removeOffset, romajiCount);
						_textBlocks.Insert(removeOffset, textBlock);
						// A repeated leading consonant, as in kka, turns the preceding letter into
						// a small tsu. The edit text then ends up with っ followed by か.
						if (removeOffset > 0 && _textBlocks[removeOffset - 1].text == new string(romaji[0], 1))
						{
							inputView.RemoveEditText(1);
							str = GetDoubleConsonant();
							_textBlocks[removeOffset - 1].text = str;
							text += str;
						}
					}
					textBlock.text = HiraganaToKatakana(KanaTable[romajiIndex]);
					text += textBlock.text;
				}
				else if (textBlockIndex > 0 && _textBlocks[textBlockIndex - 1].text == "n")
				{
					bool flag = false;
					int length = (str.Length - editPosition) + 1;
					foreach (string tmp in RomajiTable)
					{
						if (string.Compare(str, editPosition - 1, tmp, 0, length) == 0)
						{
							flag = true;
							break;
						}
					}
					if (!flag)
					{
						inputView.RemoveEditText(1);
						str = GetSyllabic();
						_textBlocks[textBlockIndex - 1].text = str;
						text = str + text;
					}
				}
				else if (textBlockIndex + 1 < _textBlocks.Count && text == "n")
				{
					// An n typed just before an existing n merges with it. The cursor steps over
					// the old n and deletes it, and that block becomes the syllabic n with romaji
					// nn.
					if (_textBlocks[textBlockIndex + 1].text == "n")
					{
						inputView.MoveEditRight();
						inputView.RemoveEditText(1);
						str = GetSyllabic();
						_textBlocks.RemoveAt(textBlockIndex);
						_textBlocks[textBlockIndex].text = str;
						_textBlocks[textBlockIndex].romaji = "nn";
						text = str;
					}
					else
					{
						str = GetSyllabic();
						textBlock.text = str;
						text = str;
					}
				}
			}
			// Input types that are not editable, such as numbers and punctuation, go straight to
			// the committed text.
			if (isEdit)
			{
				inputView.AddEditText(text);
			}
			else
			{
				inputView.AddInputText(text);
			}
			UpdateRomajiAssistance();
			UpdatePredictiveText();
			SetCapitalization();
		}

		/// <summary>
		/// The block bookkeeping runs before base.DeleteBackward, while the edit position still
		/// points just past the character to be removed.
		/// </summary>
		protected override void DeleteBackward()
		{
			bool isEdit = inputView.IsEdit();
			if (isEdit)
			{
				int editPosition = inputView.GetEditPosition();
				if (editPosition > 0)
				{
					int count = 0;
					int textBlockIndex = GetTextBlockIndex(editPosition, out count);
					if (textBlockIndex != InvalidTextBlockIndex)
					{
						TextBlock textBlock = _textBlocks[textBlockIndex];
						// A one-character block disappears whole. A longer one loses the character
						// at offset count - 1, and its romaji is looked up again from the
						// remaining kana, which yields an empty string if that kana is not in the
						// table.
						if (textBlock.text.Length < 2)
						{
							_textBlocks.Remove(textBlock);
						}
						else
						{
							string[] strs = new string[] { textBlock.text.Substring(0, count - 1), textBlock.text.Substring(count) };
							textBlock.text = strs[0] + strs[1];
							textBlock.romaji = KanaToRonaji(textBlock.text);
						}
					}
				}
			}
			base.DeleteBackward();
			// Once the last edit character is gone, editing has ended, so the key scaling and
			// candidate bar are reset instead of refreshed.
			if (isEdit)
			{
				if (inputView.IsEdit())
				{
					UpdateRomajiAssistance();
					UpdatePredictiveText();
				}
				else
				{
					ResetRomajiAssistance();
					ResetAutoCorrect();
				}
			}
			SetCapitalization();
		}

		/// <summary>
		/// Moving the cursor changes the text before it, which drives both candidates and
		/// capitalization.
		/// </summary>
		protected override void Left()
		{
			base.Left();
			UpdateRomajiAssistance();
			UpdatePredictiveText();
			SetCapitalization();
		}

		protected override void Right()
		{
			base.Right();
			UpdateRomajiAssistance();
			UpdatePredictiveText();
			SetCapitalization();
		}

		/// <summary>
		/// In conversion, the blocks that spell the current clause are dropped from the front of
		/// the list before base.Enter commits it. A clause ending on a block boundary removes
		/// blocks 0 through that index. Otherwise, the blocks before it are removed, and the
		/// straddling block loses the character at count - 1.
		/// </summary>
		public override void Enter()
		{
			bool isEdit = inputView.IsEdit();
			bool isConversion = inputView.IsConversion();
			if (isConversion)
			{
				string clause = conversionInfo.CurrentClause();
				int count = 0;
				int textBlockIndex = GetTextBlockIndex(clause.Length, out count);
				if (textBlockIndex != InvalidTextBlockIndex)
				{
					TextBlock textBlock = _textBlocks[textBlockIndex];
					if (textBlock.text.Length < 2 || count >= textBlock.text.Length)
					{
						_textBlocks.RemoveRange(0, textBlockIndex + 1);
					}
					else
					{
						string[] strs = new string[] { textBlock.text.Substring(0, count - 1), textBlock.text.Substring(count) };
						textBlock.text = strs[0] + strs[1];
						textBlock.romaji = KanaToRonaji(textBlock.text);
						_textBlocks.RemoveRange(0, textBlockIndex );
					}
				}
			}
			base.Enter();
			// After committing, candidates follow whichever state base.Enter left: more clauses to
			// convert, a remaining edit text, or plain input.
			if (isEdit || isConversion)
			{
				if (inputView.IsConversion())
				{
					UpdatePredictiveText();
				}
				else if (inputView.IsEdit())
				{
					UpdateRomajiAssistance();
					UpdatePredictiveText();
				}
				else
				{
					ResetRomajiAssistance();
					ResetAutoCorrect();
				}
			}
			SetCapitalization();
		}

		protected override void Space()
		{
			base.Space();
			SetCapitalization();
		}

		/// <summary>
		/// A conversion started from editing resets the key scaling, then shows candidates for the
		/// first clause. A later conversion refreshes them only when the phrase index has returned
		/// to 0.
		/// </summary>
		protected override void Conversion(bool reverse)
		{
			bool isEdit = inputView.IsEdit();
			base.Conversion(reverse);
			if (isEdit)
			{
				ResetRomajiAssistance();
				UpdatePredictiveText();
			}
			else if (conversionInfo.phraseIndex == 0)
			{
				UpdatePredictiveText();
			}
		}

		/// <summary>
		/// Hook for subclasses, called after the edit text or cursor changes. The base version does
		/// nothing.
		/// </summary>
		protected virtual void UpdateRomajiAssistance()
		{
			// Nothing to do.
		}

		/// <summary>
		/// Returns every button to unit scale, undoing whatever sizing UpdateRomajiAssistance
		/// applied.
		/// </summary>
		protected void ResetRomajiAssistance()
		{
			Vector3 scale = Vector3.one;
			LegacyUIInputViewButton[] buttons = inputView.GetButtons();
			foreach (LegacyUIInputViewButton button in buttons)
			{
				button.transform.localScale = scale;
			}
		}

		/// <summary>
		/// While editing, the kana before the edit cursor is searched as a prefix in the learning
		/// dictionary. In conversion, the current clause is searched for exactly. The IME and user
		/// dictionaries always use BinarySearch. The used-button count is cleared before the
		/// empty-text return, so empty text leaves no buttons counted.
		/// </summary>
		protected void UpdatePredictiveText()
		{
			if (!inputView.IsPredictiveTextEnabled())
			{
				return;
			}

			string text;
			bool isPrediction;
			if (inputView.IsEdit())
			{
				int editPosition = inputView.GetEditPosition();
				if (editPosition <= 0)
				{
					text = string.Empty;
				}
				else
				{
					text = inputView.GetEditText().Substring(0, editPosition);
				}
				isPrediction = true;
			}
			else if (inputView.IsConversion())
			{
				text = conversionInfo.CurrentClause();
				isPrediction = false;
			}
			else
			{
				return;
			}

			LegacyUIPredictiveTextView predictiveTextView = inputView.GetTextField().GetPredictiveTextView();
			predictiveTextView.ClearUsedButtonCount();

			if (text.Length < 1)
			{
				return;
			}

			LerningDictionary lernDict = inputView.GetLerningDictionary();
			IMEDictionary imeDict = inputView.GetIMEDictionary();
			UserDictionary userDict = inputView.GetUserDictionery();

			int lernFirstIndex, lernLastIndex;
			if (isPrediction)
			{
				lernDict.BinarySearchForPrediction(text, out lernFirstIndex, out lernLastIndex);
			}
			else
			{
				lernDict.BinarySearch(text, out lernFirstIndex, out lernLastIndex);
			}

			int imeFirstIndex, imeLastIndex;
			imeDict.BinarySearch(text, out imeFirstIndex, out imeLastIndex);

			int userFirstIndex, userLastIndex;
			userDict.BinarySearch(text, out userFirstIndex, out userLastIndex);

			List<string> phrases = new List<string>();
			List<DictionaryInfo> dictInfos = new List<DictionaryInfo>();
			// Each search yields a half-open index range. Results are merged in the order
			// learning, IME, user, and a phrase already listed keeps the first dictionary's entry.
			// phrases and dictInfos gain items together, so their indices stay aligned for
			// OnClickPrediction.
			for (int index = lernFirstIndex; index < lernLastIndex; index++)
			{
				DictionaryInfo info = lernDict.GetDictionaryInfoByIndex(index);
				string phrase = info.phrase;
				if (phrase.Length > 0 && !phrases.Contains(phrase))
				{
					phrases.Add(phrase);
					dictInfos.Add(info);
				}
			}
			for (int index = imeFirstIndex; index < imeLastIndex; index++)
			{
				DictionaryInfo info = imeDict.GetDictionaryInfoByIndex(index);
				string phrase = info.phrase;
				if (phrase.Length > 0 && !phrases.Contains(phrase))
				{
					phrases.Add(phrase);
					dictInfos.Add(info);
				}
			}
			for (int index = userFirstIndex; index < userLastIndex; index++)
			{
				DictionaryInfo info = userDict.GetDictionaryInfoByIndex(index);
				string phrase = info.phrase;
				if (phrase.Length > 0 && !phrases.Contains(phrase))
				{
					phrases.Add(phrase);
					dictInfos.Add(info);
				}
			}

			LegacyUIKeyboardInputType type = inputView.GetKeyboardInputType();
			string htok = CharCode.HiraganaToKatakana(text);
			// The reading itself and its katakana form are appended last, when not already
			// present. Katakana mode lists the katakana first, and hiragana mode lists the reading
			// first.
			if (type == LegacyUIKeyboardInputType.Katakana)
			{
				if (htok.Length > 0 && !phrases.Contains(htok))
				{
					phrases.Add(htok);
					DictionaryInfo info = new DictionaryInfo();
					info.shortcut = htok;
					info.phrase = htok;
					dictInfos.Add(info);
				}
				if (text.Length > 0 && !phrases.Contains(text))
				{
					phrases.Add(text);
					DictionaryInfo info = new DictionaryInfo();
					info.shortcut = text;
					info.phrase = text;
					dictInfos.Add(info);
				}
			}
			else if (type == LegacyUIKeyboardInputType.Default)
			{
				if (text.Length > 0 && !phrases.Contains(text))
				{
					phrases.Add(text);
					DictionaryInfo info = new DictionaryInfo();
					info.shortcut = text;
					info.phrase = text;
					dictInfos.Add(info);
				}
				if (htok.Length > 0 && !phrases.Contains(htok))
				{
					phrases.Add(htok);
					DictionaryInfo info = new DictionaryInfo();
					info.shortcut = htok;
					info.phrase = htok;
					dictInfos.Add(info);
				}
			}

			_predictionInfo.Init(phrases, dictInfos);

			predictiveTextView.gameObject.SetActive(true);
			predictiveTextView.SetUsedButtonCount(phrases.Count);
			predictiveTextView.pointerUpInside = new LegacyUIPredictiveTextView.PointerUpInsideCallback(OnClickPrediction);
			// The view receives the committed input followed by the text searched, not the search
			// text alone.
			text = inputView.GetInputText() + text;
			predictiveTextView.ShowSimpleView(text, phrases);
		}

		/// <summary>
		/// Hides the candidate bar and clears its used-button count.
		/// </summary>
		protected void ResetAutoCorrect()
		{
			LegacyUIPredictiveTextView predictiveTextView = inputView.GetTextField().GetPredictiveTextView();
			predictiveTextView.ClearUsedButtonCount();
			predictiveTextView.gameObject.SetActive(false);
		}

		/// <summary>
		/// Unlisted input types fall through to the hiragana label together with Default.
		/// </summary>
		protected string GetInputLabel(LegacyUIKeyboardInputType type)
		{
			string label;
			switch (type)
			{
				case LegacyUIKeyboardInputType.Default:
				default:
					label = "あ";
					break;

				case LegacyUIKeyboardInputType.Katakana:
					label = "ア";
					break;

				case LegacyUIKeyboardInputType.ASCII:
					label = "A";
					break;

				case LegacyUIKeyboardInputType.NumbersAndPunctuation:
					label = "123";
					break;
			}
			return label;
		}

		/// <summary>
		/// ASCII counts as editable, so it goes through the edit text, but AddText converts romaji
		/// only for Default and Katakana.
		/// </summary>
		protected bool IsEditable(LegacyUIKeyboardInputType type)
		{
			return type == LegacyUIKeyboardInputType.Default || type == LegacyUIKeyboardInputType.Katakana || type == LegacyUIKeyboardInputType.ASCII;
		}

		/// <summary>
		/// textPosition returns the cursor's offset inside the found block. With blocks か and きゃ,
		/// position 2 gives running totals 1, then 3 &gt;= 2, so it returns index 1 with offset 2 -
		/// (3 - 2) = 1. Position 0 selects the first block with offset 0, and an empty list returns
		/// InvalidTextBlockIndex.
		/// </summary>
		private int GetTextBlockIndex(int position, out int textPosition)
		{
			textPosition = 0;
			for (int i = 0; i < _textBlocks.Count; i++)
			{
				TextBlock textBlock = _textBlocks[i];
				textPosition += textBlock.text.Length;
				if (textPosition >= position)
				{
					textPosition = textBlock.text.Length - (textPosition - position);
					return i;
				}
			}
			return InvalidTextBlockIndex;
		}

		/// <summary>
		/// Katakana is folded to hiragana, then the first KanaTable entry equal to the whole string
		/// decides the result, so か gives ka rather than ca. Any kana that is not in the table
		/// gives an empty string.
		/// </summary>
		private string KanaToRonaji(string s)
		{
			LegacyUIKeyboardInputType type = inputView.GetKeyboardInputType();
			if (type == LegacyUIKeyboardInputType.Katakana)
			{
				s = CharCode.KatakanaToHiragana(s);
			}
			for (int i = 0; i < KanaTable.Length; i++)
			{
				if (s == KanaTable[i])
				{
					return RomajiTable[i];
				}
			}
			return string.Empty;
		}

		/// <summary>
		/// Unlike CharCode.HiraganaToKatakana, this converts only in katakana mode and otherwise
		/// returns s unchanged.
		/// </summary>
		private string HiraganaToKatakana(string s)
		{
			LegacyUIKeyboardInputType type = inputView.GetKeyboardInputType();
			if (type == LegacyUIKeyboardInputType.Katakana)
			{
				return CharCode.HiraganaToKatakana(s);
			}
			return s;
		}

		/// <summary>
		/// Small tsu in the script of the current input mode.
		/// </summary>
		private string GetDoubleConsonant()
		{
			LegacyUIKeyboardInputType type = inputView.GetKeyboardInputType();
			if (type == LegacyUIKeyboardInputType.Katakana)
			{
				return "ッ";
			}
			else
			{
				return "っ";
			}
		}

		/// <summary>
		/// Syllabic n in the script of the current input mode.
		/// </summary>
		private string GetSyllabic()
		{
			LegacyUIKeyboardInputType type = inputView.GetKeyboardInputType();
			if (type == LegacyUIKeyboardInputType.Katakana)
			{
				return "ン";
			}
			else
			{
				return "ん";
			}
		}

		/// <summary>
		/// Only applies to ASCII when shift is not held, caps lock is off and auto-capitalization
		/// is on. Shift is turned on when the committed text before the cursor, plus the edit text
		/// before the edit cursor, trims to nothing. Otherwise it is turned off. An empty field
		/// sets shift, while Hi followed by a space clears it.
		/// </summary>
		private void SetCapitalization()
		{
			LegacyUIKeyboardInputType type = inputView.GetKeyboardInputType();
			if (type != LegacyUIKeyboardInputType.ASCII)
			{
				return;
			}

			if (IsPressShift())
			{
				return;
			}

			if (inputView.IsCapsLockEnabled())
			{
				return;
			}

			if (!inputView.IsAutoCapitalizationEnabled())
			{
				return;
			}

			bool isShift = inputView.IsShiftMode();
			int position = inputView.GetInputPosition();
			string text = inputView.GetInputText().Substring(0, position);
			if (inputView.IsEdit())
			{
				int editPosition = inputView.GetEditPosition();
				string editText = inputView.GetEditText().Substring(0, editPosition);
				text += editText;
			}
			text = text.Trim();
			if (text.Length <= 0)
			{
				if (!isShift)
				{
					inputView.SetShiftMode(true);
				}
			}
			else
			{
				if (isShift)
				{
					inputView.SetShiftMode(false);
				}
			}
		}

		/// <summary>
		/// The button's view tag indexes the lists kept by the last UpdatePredictiveText. During
		/// editing, the chosen pair is learned and the phrase is committed. The edit text is then
		/// cleared, and StartInput empties the block list. During conversion, the phrase replaces
		/// the current clause and Enter commits it.
		/// </summary>
		private void OnClickPrediction(LegacyUIView sender, PointerEventData e)
		{
			if (inputView.IsEdit())
			{
				DictionaryInfo info = _predictionInfo.dictInfos[sender.GetViewTag()];
				ResetAutoCorrect();
				LerningDictionary lernDict = inputView.GetLerningDictionary();
				lernDict.Add(info.shortcut, info.phrase);
				inputView.AddInputText(info.phrase);
				inputView.ClearEditText();
				StartInput();
				playSEId = KeyBackspace;
			}
			else if (inputView.IsConversion())
			{
				DictionaryInfo info = _predictionInfo.dictInfos[sender.GetViewTag()];
				conversionInfo.phrases[conversionInfo.phraseIndex] = info.phrase;
				Enter();
				playSEId = KeyBackspace;
			}
		}

		/// <summary>
		/// One unit of edit text: the kana or letter shown, and the romaji typed to produce it.
		/// </summary>
		private class TextBlock
		{
			public string romaji = string.Empty;
			public string text = string.Empty;
		}

		/// <summary>
		/// Keeps the candidate list and its DictionaryInfo entries index-aligned; Init stores the
		/// given lists as they are.
		/// </summary>
		private class PredictionInfo
		{
			public List<string> phrases;
			public List<DictionaryInfo> dictInfos;

			public void Init(List<string> phrases, List<DictionaryInfo> dictInfos)
			{
				this.phrases = phrases;
				this.dictInfos = dictInfos;
			}
		}
	}
}
