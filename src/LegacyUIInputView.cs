/*
 * Implements an on-screen keyboard view that keeps three text buffers (committed input,
 * in-progress edit, and conversion candidate), hands pointer events to whichever of three keyboard
 * objects is current, and draws the result into an attached text field with caret, underline,
 * conversion background and key guides. Public mutators only change buffers and set dirty flags.
 * Update then processes those flags once per frame in a fixed order: keyboard tick, layout,
 * decoration, text, label, guide. A text change marks the label dirty, and the label marks
 * decoration dirty, so caret placement runs on a later frame, after the text generator has
 * rebuilt. Awake must run before any call that reaches the current keyboard, the buttons or the
 * override button.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Briletro
{
	/// <summary>
	/// Pointer-down arrives through the LegacyUIControl override. Pointer-up and drag arrive
	/// through these interfaces. All three are forwarded unchanged to the current keyboard.
	/// </summary>
	public class LegacyUIInputView : LegacyUIControl, IPointerUpHandler, IDragHandler
	{
		/// <summary>
		/// Vertical distance added to a key's anchored y when placing the single-key guide and the
		/// override button above it.
		/// </summary>
		public const float GuideOffsetPosition = 96;
		/// <summary>
		/// Lengths are measured in width units, not characters: a half-width character counts 1 and
		/// any other counts 2. So 30 allows 30 half-width or 15 full-width characters.
		/// </summary>
		public const int DefaultMaxLength = 30;
		public const int DefaultEditMaxLength = 30;

		public delegate void WillShowCallback ();
		public delegate void DidShowCallback ();
		public delegate void WillHideCallback ();
		public delegate void DidHideCallback ();
		public delegate void DidChangeFrameCallback ();

		/// <summary>
		/// One buffer plus its insertion index. The position is a char index from 0 to text.Length.
		/// </summary>
		private class TextInfo
		{
			public string	text;
			public int		position;

			public TextInfo () { Clear (); }
			public void Clear () { text = string.Empty; position = 0; }
		}
		
		/// <summary>
		/// Latest selection reported by the keyboard. flickGuides is read by guide slot index 0..4,
		/// and flickDirection cast to int picks the highlighted slot.
		/// </summary>
		private class GuideParam
		{
			public LegacyUIInputViewButton			select;
			public LegacyUIInputViewButton			prevSelect;
			public LegacyUIKeyboardFlickDirection	flickDirection;
			public string[]							flickGuides;
		}
		
		/// <summary>
		/// Values double as indices into _textInfos, so their order must stay aligned with that
		/// three-element array.
		/// </summary>
		private enum StateId
		{
			Input,
			Edit,
			Conversion,
		};

		private const int ButtonNum	= 37;
		/// <summary>
		/// Five guide slots, one per entry of the flick offset tables in UpdateGuide (center plus
		/// four directions).
		/// </summary>
		private const int GuideNum = 5;
		/// <summary>
		/// Seconds a newly requested guide waits before it first appears.
		/// </summary>
		private const float GuideShowDuration = 0.3f;

		private LegacyUITextField						_textField;
		private bool									_inputGuideEnabled = true;
		private bool									_autoCapitalizationEnabled = true;
		private bool									_romajiAssistanceEnabled = true;
		private bool									_predictiveTextEnabled = true;
		private LegacyUIKeyboardType					_keyboardType;
		private LegacyUIKeyboardInputType				_keyboardInputType;
		private LegacyUIKeyboardLayoutType				_keyboardLayoutType;
		private LegacyUIReturnKeyType					_returnKeyType;
		private bool									_flickOnlyEnabled;
		private bool									_capsLockEnabled;
		private bool									_shiftMode;
		private int										_maxLength = DefaultMaxLength;
		private int										_editMaxLength = DefaultEditMaxLength;
		/// <summary>
		/// Width budget, in half-width units, for the label window around the caret. A value of 0
		/// or less shows the whole text.
		/// </summary>
		private int										_displayLength;
		/// <summary>
		/// Index of the first full-text character shown in the windowed label. UpdateDecoration
		/// subtracts it to map caret indices onto label characters.
		/// </summary>
		private int										_caretOffset;
		private StateId									_state;
		private TextInfo[]								_textInfos = new TextInfo[] { new TextInfo(), new TextInfo(), new TextInfo() };
		/// <summary>
		/// Selects an entry of _conversionClausePositions. In Conversion state it must index that
		/// array validly, because label and decoration code read it directly.
		/// </summary>
		private int										_conversionClauseIndex;
		/// <summary>
		/// Per-clause caret offsets inside the conversion buffer. The empty initial array makes it
		/// a requirement that positions are set before Conversion state is drawn.
		/// </summary>
		private int[]									_conversionClausePositions = new int[ 0 ];
		private float									_guideOffsetPosition = GuideOffsetPosition;
		private LegacyUIInputViewButton[]				_buttons = new LegacyUIInputViewButton[ ButtonNum ];
		private LegacyUIInputViewButton[]				_guides = new LegacyUIInputViewButton[ GuideNum ];
		private GuideParam								_guideParam = new GuideParam();
		/// <summary>
		/// Enlarged copy of a selectable key, shown above it while that key is held.
		/// </summary>
		private LegacyUIInputViewButton					_overrideButton;
		private LegacyUIInputViewButton					_selectingButton;
		private LegacyUIKeyboard[]						_keyboards;
		private LegacyUIKeyboard						_currentKeyboard;
		/// <summary>
		/// Dirty flags consumed by Update. Each one defers its work to the next frame instead of
		/// doing it inside the call that raised it.
		/// </summary>
		private bool 									_updateKeyboardLayout;
		private bool									_updateText;
		private bool									_updateDecoration;
		private bool									_updateLabel;
		private bool									_updateGuide;
		private float									_guideShowDelay;
		private bool									_show;

		/// <summary>
		/// Change is called on the outgoing keyboard before the swap. The enum value is used as an
		/// array index, so the values must match the keyboard order built in Awake.
		/// </summary>
		public void SetKeyboardType (LegacyUIKeyboardType type) { _currentKeyboard.Change (); _keyboardType = type; _currentKeyboard = _keyboards[(int)type]; _updateKeyboardLayout = true; }
		public LegacyUIKeyboardType GetKeyboardType () { return _keyboardType; }
		/// <summary>
		/// The current keyboard is notified through ChangeInput before the new input type is
		/// stored.
		/// </summary>
		public void SetKeyboardInputType (LegacyUIKeyboardInputType type) { _currentKeyboard.ChangeInput(); _keyboardInputType = type; _updateKeyboardLayout = true; }
		public LegacyUIKeyboardInputType GetKeyboardInputType () { return _keyboardInputType; }
		public void SetKeyboardLayoutType (LegacyUIKeyboardLayoutType type) { _keyboardLayoutType = type; }
		public LegacyUIKeyboardLayoutType GetKeyboardLayoutType () { return _keyboardLayoutType; }
		public void SetReturnKeyType (LegacyUIReturnKeyType type) { _returnKeyType = type; }
		public LegacyUIReturnKeyType GetReturnKeyType () { return _returnKeyType; }
		public void SetFlickOnlyEnabled (bool b) { _flickOnlyEnabled = b; }
		public bool IsFlickOnlyEnabled () { return _flickOnlyEnabled; }
		public void SetCapsLockEnabled (bool b) { _capsLockEnabled = b; }
		public bool IsCapsLockEnabled () { return _capsLockEnabled; }
		public void SetInputGuideEnabled (bool b) { _inputGuideEnabled = b; }
		public bool IsInputGuideEnabled () { return _inputGuideEnabled; }
		public void SetAutoCapitalizationEnabled (bool b) { _autoCapitalizationEnabled = b; }
		public bool IsAutoCapitalizationEnabled () { return _autoCapitalizationEnabled; }
		public void SetRomajiAssistanceEnabled (bool b) { _romajiAssistanceEnabled = b; }
		public bool IsRomajiAssistanceEnabled () { return _romajiAssistanceEnabled; }
		public void SetPredictiveTextEnabled (bool b) { _predictiveTextEnabled = b; }
		public bool IsPredictiveTextEnabled () { return _predictiveTextEnabled; }
		public void SetShiftMode (bool b) { _shiftMode = b; _updateKeyboardLayout = true; }
		public bool IsShiftMode () { return _shiftMode; }
		public void SetMaxLength (int length) { _maxLength = length; }
		public int GetMaxLength () { return _maxLength; }
		public void SetEditMaxLength (int length) { _editMaxLength = length; }
		public int GetEditMaxLength () { return _editMaxLength; }
		public void SetDisplayLength (int length) { _displayLength = length; }
		public int GetDisplayLength () { return _displayLength; }
		/// <summary>
		/// These accessors return shared dictionaries from GlobalData, so every view sees the same
		/// instances.
		/// </summary>
		public IMEDictionary GetIMEDictionary () { return GlobalData.japaneseDictionary; }
		public IMEDictionary GetKaomojiDictionary () { return GlobalData.kaomojiDictionary; }
		public LerningDictionary GetLerningDictionary () { return GlobalData.lerningDictionary; }
		public UserDictionary GetUserDictionery () { return GlobalData.userDictionary; }
		public void SetTextField (LegacyUITextField textField) { _textField = textField; }
		public LegacyUITextField GetTextField () { return _textField; }
		public LegacyUIInputViewButton[] GetButtons () { return _buttons; }
		/// <summary>
		/// Hides the override button and clears the selection, so IsSelectedButton returns false
		/// until SetSelectButton sets a selection again.
		/// </summary>
		public void HideSelectedGuide () { _overrideButton.gameObject.SetActive (false); _selectingButton = null; }
		public bool IsSelectedButton () { return _selectingButton != null; }
		/// <summary>
		/// Cycles through the keyboards with wraparound. With three keyboards, type 2 gives (2+1)%3
		/// = 0.
		/// </summary>
		public void NextKeyboard () { if (_keyboards.Length < 1) { return; } int index = ((int)_keyboardType + 1) % _keyboards.Length; SetKeyboardType ((LegacyUIKeyboardType)index); }
		public string GetInputText () { return GetText (StateId.Input); }
		public string GetEditText () { return GetText (StateId.Edit); }
		public string GetConversionText () { return GetText (StateId.Conversion); }
		/// <summary>
		/// Only the committed input buffer fires the text field's editingChanged callback. Edit and
		/// conversion changes do not.
		/// </summary>
		public void AddInputText (string text) { AddText (StateId.Input, text, _maxLength); if (_textField != null && _textField.editingChanged != null) { _textField.editingChanged(_textField); } }
		public void AddEditText (string text) { AddText (StateId.Edit, text, _editMaxLength); }
		public void AddConversionText (string text) { AddText (StateId.Conversion, text, _editMaxLength); }
		public void RemoveInputText (int length) { RemoveText (StateId.Input, length); if (_textField != null && _textField.editingChanged != null) { _textField.editingChanged(_textField); } }
		public void RemoveEditText (int length) { RemoveText (StateId.Edit, length); }
		public void RemoveConversionText (int length) { RemoveText (StateId.Conversion, length); }
		/// <summary>
		/// Resets clause positions to a single 0 entry and index 0, so a later Conversion-state
		/// draw indexes within range.
		/// </summary>
		public void ClearText ()
		{
			ClearEditText ();
			ClearConversionText ();
			ClearInputText();
			SetConversionClausePositions( new int[1] );
			SetConversionClauseIndex( 0 );
			_updateKeyboardLayout = true;
		}
		public void ClearInputText () { ClearText (StateId.Input); if (_textField != null && _textField.editingChanged != null) { _textField.editingChanged(_textField); } }
		public void ClearEditText () { ClearText (StateId.Edit); }
		public void ClearConversionText () { ClearText (StateId.Conversion); }
		public int GetInputPosition () { return GetPosition (StateId.Input); }
		public int GetEditPosition () { return GetPosition (StateId.Edit); }
		public int GetConversionPosition () { return GetPosition (StateId.Conversion); }
		public void MoveInputLeft () { MoveLeft (StateId.Input); }
		public void MoveEditLeft () { MoveLeft (StateId.Edit); }
		public void MoveConversionLeft () { MoveLeft (StateId.Conversion); }
		public void MoveInputRight () { MoveRight (StateId.Input); }
		public void MoveEditRight () { MoveRight (StateId.Edit); }
		public void MoveConversionRight () { MoveRight (StateId.Conversion); }
		public void SetGuideOffsetPosition (float pos) { _guideOffsetPosition = pos; }
		/// <summary>
		/// The state switch marks text dirty because UpdateText composes the field differently for
		/// Input and for the other two states.
		/// </summary>
		public void StartInput () { if (_state != StateId.Input) { _state = StateId.Input; _updateText = true; } }
		public void StartEdit () { if (_state != StateId.Edit) { _state = StateId.Edit; _updateText = true; } }
		public void StartConversion () { if (_state != StateId.Conversion) { _state = StateId.Conversion; _updateText = true; } }
		public bool IsInput () { return _state == StateId.Input; }
		public bool IsEdit () { return _state == StateId.Edit; }
		public bool IsConversion () { return _state == StateId.Conversion; }
		public void SetConversionClausePositions (int[] positions) { _conversionClausePositions = positions; }
		public void SetConversionClauseIndex (int index) { _conversionClauseIndex = index; }
		/// <summary>
		/// Called by keyboards to report the pressed or flicked key. A null select removes every
		/// button highlight.
		/// </summary>
		public void SetSelectButton (LegacyUIInputViewButton select, LegacyUIKeyboardFlickDirection flickDirection, string[] flickGuides)
		{
			if (select == null)
			{
				foreach (LegacyUIInputViewButton button in GetButtons ())
				{
					button.SetHighlighted (false);
				}
			}
			else
			{
				LegacyUIInputViewButton oldSelect = _guideParam.select;
				// Moving to a different key only unhighlights the old one. A key becomes the
				// override-shown _selectingButton only on a first press or a repeat press of the
				// same key, and only if selection is enabled for it.
				if (oldSelect != null && oldSelect != select)
				{
					oldSelect.SetHighlighted (false);
				}
				else if (select.IsSelectEnabled ())
				{
					_selectingButton = select;
				}
				select.SetHighlighted (true);
			}
			
			_guideParam.prevSelect		= _guideParam.select;
			_guideParam.select			= select;
			_guideParam.flickDirection	= flickDirection;
			_guideParam.flickGuides		= flickGuides;
			
			// The delay restarts only when no guide update is pending. Repeated calls while a
			// guide is queued therefore do not push its appearance back.
			if (!_updateGuide)
			{
				_updateGuide = true;
				_guideShowDelay = GuideShowDuration;
			}
		}
		public void SetSelectButton (LegacyUIInputViewButton select) { SetSelectButton (select, LegacyUIKeyboardFlickDirection.Center, null); }
		public void SetConversionButtonEnabled (bool enabled) { for (int i=0; i<_keyboards.Length; ++i) { _keyboards[i].ConversionButtonEnabled (enabled); } }
		public LegacyUIInputViewButton GetSelectButton () { return _guideParam.select; }
		public LegacyUIInputViewButton GetPrevSelectButton () { return _guideParam.prevSelect; }
		public bool IsShow () { return _show; }

		/// <summary>
		/// Losing focus makes the current keyboard reset its own state.
		/// </summary>
		public override void OnFocusChange (Object element, bool hasFocus)
		{
			base.OnFocusChange (element, hasFocus);
			
			if (!hasFocus)
			{
				_currentKeyboard.ResetKeyboard ();
			}
		}
		
		/// <summary>
		/// Reloads the field's text into the cleared input buffer, so the insertion point ends
		/// after it. AddInputText truncates that text to _maxLength width units.
		/// </summary>
		public void Show ()
		{
			ClearInputText ();
			StartInput ();
			
			if (_textField != null)
			{
				AddInputText (_textField.GetText ());
				_textField.GetCaret ().gameObject.SetActive (true);
			}
			
			_updateKeyboardLayout = true;
			_updateLabel = true;
			_currentKeyboard.Show ();
			_show = true;
		}
		
		public void Hide ()
		{
			if (_textField != null)
			{
				_textField.GetCaret ().gameObject.SetActive (false);
				_textField.GetUnderline ().gameObject.SetActive (false);
				_textField.GetConversionBack ().gameObject.SetActive (false);
				_textField.GetPredictiveTextView ().gameObject.SetActive (false);
			}
			_currentKeyboard.Hide ();
			_show = false;
		}
		
		/// <summary>
		/// The base handler runs first, then the current keyboard receives the event.
		/// </summary>
		public override void OnPointerDown (PointerEventData e)
		{
			base.OnPointerDown (e);
			
			_currentKeyboard.ProcessDownEvent (e);
		}
		
		public void OnPointerUp (PointerEventData e)
		{
			_currentKeyboard.ProcessUpEvent (e);
		}
		
		public void OnDrag (PointerEventData e)
		{
			_currentKeyboard.ProcessMoveEvent (e);
		}
		/// <summary>
		/// The first child is the template. It is hidden, given font size 32 and kept as button 0.
		/// Each clone inherits the inactive state: 36 more buttons, 5 guides and one override
		/// button, all reparented without keeping world position.
		/// </summary>
		void Awake ()
		{
			LegacyUIInputViewButton original = transform.GetChild (0).GetComponent<LegacyUIInputViewButton> ();
			original.gameObject.SetActive (false);
			original.SetFontSize (32);
			_buttons[0] = original;

			for (int i=1; i<_buttons.Length; ++i)
			{
				LegacyUIInputViewButton button	= Instantiate<LegacyUIInputViewButton> (original);
				RectTransform rt				= button.GetRectTransform ();
				rt.SetParent(transform, false);
				_buttons[i]						= button;
			}
			
			for (int i=0; i<_guides.Length; ++i)
			{
				LegacyUIInputViewButton guide	= Instantiate<LegacyUIInputViewButton> (original);
				RectTransform rt				= guide.GetRectTransform ();
				rt.SetParent(transform, false);
				_guides[i]						= guide;
			}
			
			LegacyUIInputViewButton overrideButton	= Instantiate<LegacyUIInputViewButton> (original);
			RectTransform overrideRect				= overrideButton.GetRectTransform ();
			overrideRect.SetParent (transform, false);
			_overrideButton							= overrideButton;

			// The array order defines the LegacyUIKeyboardType mapping used by SetKeyboardType and
			// NextKeyboard.
			_keyboards = new LegacyUIKeyboard[]
			{
				new LegacyUIJapaneseKanaKeyboard(this),
				new LegacyUIJapaneseRomajiKeyboard(this),
				new LegacyUIKaomojiKeyboard(this),
			};
			_currentKeyboard = _keyboards[0];
		}

		void Update ()
		{
			float dt = Time.deltaTime;
			
			if (_currentKeyboard != null) { _currentKeyboard.Update (dt); }
			
			if (_updateKeyboardLayout)
			{
				UpdateKeyboardLayout ();
				_updateKeyboardLayout = false;
			}
			
			// Decoration is checked before text and label, so it runs on the frame after the label
			// changed. It returns false and retries each frame until the text generator reports
			// characters.
			if (_updateDecoration)
			{
				if (UpdateDecoration ())
				{
					_updateDecoration = false;
				}
			}
			
			if (_updateText)
			{
				UpdateText ();
				_updateText = false;
				
				_updateLabel = true;
			}
			
			if (_updateLabel)
			{
				UpdateLabel ();
				_updateLabel = false;
				
				_updateDecoration = true;
			}
			
			if (_updateGuide)
			{
				// The countdown is clamped at 0. UpdateGuide returns false while guides are hidden
				// and time remains, which keeps this block retrying.
				_guideShowDelay -= dt;
				if (_guideShowDelay <= 0) { _guideShowDelay = 0; }
				
				if (UpdateGuide ())
				{
					_updateGuide = false;
				}
			}
		}

		private string GetText (StateId state)
		{
			TextInfo info = _textInfos[(int)state];
			return info.text;
		}

		/// <summary>
		/// Adds up the width of the existing buffer, then adds incoming characters one by one. The
		/// incoming text is cut just before the first character that overflows. Example with max
		/// 30: existing width 28, adding "aあ" gives 29 for a and 31 for あ, so only "a" is inserted.
		/// Characters after the cut point are dropped even if they are half-width.
		/// </summary>
		private void AddText (StateId state, string text, int maxLength)
		{
			TextInfo info = _textInfos[(int)state];
			
			int length	= 0;
			for (int i=0; i<info.text.Length; ++i) { length += (CharCode.IsHankaku (info.text[i]))? 1: 2; }
			for (int i=0; i<text.Length; ++i)
			{
				int textLength	= (CharCode.IsHankaku (text[i]))? 1: 2;
				length += textLength;
				if (length > maxLength)
				{
					text = text.Substring (0, i);
					break;
				}
			}
			
			// When nothing is left to insert, the method returns without setting a dirty flag.
			if (text.Length < 1)
			{
				return;
			}
			
			info.text		= info.text.Insert (info.position, text);;
			info.position	+= text.Length;
			_updateText		= true;
		}
		
		/// <summary>
		/// Deletes up to length characters just before the insertion point, clamped at the buffer
		/// start. Example: "abcde" at position 3 with length 5 gives n = 0, the text "de" and
		/// position 0.
		/// </summary>
		private void RemoveText (StateId state, int length)
		{
			TextInfo info = _textInfos[(int)state];

			if (length < 1 || info.position < 1)
			{
				return;
			}

			int n = info.position;
			n -= length;
			if (n < 0)
			{
				n = 0;
			}

			info.text		= info.text.Substring(0, n) + info.text.Substring(info.position, info.text.Length - info.position);
			info.position	= n;
			_updateText		= true;
		}
		
		private void ClearText (StateId state)
		{
			TextInfo info	= _textInfos[(int)state];
			info.Clear ();
			_updateText		= true;
		}
		
		private int GetPosition (StateId state)
		{
			TextInfo info	= _textInfos[(int)state];
			return info.position;
		}
		
		/// <summary>
		/// Cursor moves leave the text unchanged, so only the label is marked dirty. That in turn
		/// re-runs decoration to move the caret.
		/// </summary>
		private void MoveLeft (StateId state)
		{
			TextInfo info = _textInfos[(int)state];
			
			if (info.position > 0)
			{
				--info.position;
				_updateLabel = true;
			}
		}
		
		private void MoveRight (StateId state)
		{
			TextInfo info = _textInfos[(int)state];
			
			if (info.position < info.text.Length)
			{
				++info.position;
				_updateLabel = true;
			}
		}
		
		private void UpdateKeyboardLayout ()
		{
			_currentKeyboard.UpdateLayout ();
		}

		/// <summary>
		/// Outside Input state, the active buffer is spliced into the committed text at the input
		/// position. Example: input "abcd" at position 2 plus edit "xy" gives "abxycd". Only the
		/// field's text is set here. Windowing happens in UpdateLabel.
		/// </summary>
		private void UpdateText ()
		{
			TextInfo info = _textInfos[(int)_state];
			
			string str = string.Empty;
			if (!IsInput())
			{
				TextInfo fixedInfo = _textInfos[(int)StateId.Input];
				str = fixedInfo.text.Substring (0, fixedInfo.position) + info.text + fixedInfo.text.Substring (fixedInfo.position, fixedInfo.text.Length - fixedInfo.position);
			}
			else
			{
				str = info.text;
			}
			
			if (_textField != null)
			{
				_textField.SetText (str);
			}
		}
		
		/// <summary>
		/// The caret index is the input position plus either the edit position or the current
		/// clause offset. The window first grows left from the caret while the running width stays
		/// within _displayLength, then grows right using the same running total, so text left of
		/// the caret takes priority.
		/// </summary>
		private void UpdateLabel ()
		{
			if (_textField != null)
			{
				_caretOffset = 0;
				
				if (_displayLength > 0)
				{
					string str = _textField.GetText (); 
					if (!string.IsNullOrEmpty (str))
					{
						Text text = _textField.GetTextComponent ();
						
						int fixedPos		= GetInputPosition ();
						int caretPos		= fixedPos;
						if (IsEdit ())				{ caretPos += GetEditPosition (); }
						else if (IsConversion ())	{ caretPos += _conversionClausePositions[_conversionClauseIndex]; }
						
						// update text string
						int strLength		= str.Length;
						int length			= 0;
						int startIndex		= caretPos;
						int lastIndex		= startIndex;
						
						for (int i=caretPos - 1; i>=0; --i)
						{
							length		+= (CharCode.IsHankaku (str[i]))? 1: 2;
							if (length > _displayLength)
							{
								break;
							}
							--startIndex;
						}
						
						// Example: displayLength 4, "abcdef" all half-width, caret 3. Going left,
						// c, b and a total 3, so startIndex is 0. Going right, d brings it to 4
						// and e would make 5, so the loop stops with lastIndex 4. The label shows
						// "abcd" and _caretOffset is 0.
						for (int i=caretPos; i<strLength; ++i)
						{
							length		+= (CharCode.IsHankaku (str[i]))? 1: 2;
							if (length > _displayLength)
							{
								break;
							}
							++lastIndex;
						}
						
						int endIndex	= Mathf.Min (lastIndex, strLength);
						int strCount	= endIndex - startIndex;
						if (strCount < strLength)
						{
							str = str.Substring (startIndex, strCount);
						}
						
						// Only the label component is written. The field's own text, returned by
						// GetText, keeps the full string.
						text.text = str;
						_caretOffset = startIndex;
					}
				}
			}
		}
		
		/// <summary>
		/// posA marks the start of the composition (the input position) and posB marks the caret.
		/// Both are shifted by _caretOffset into label indices and clamped at 0. Their x distance,
		/// after scaling, is the composition width.
		/// </summary>
		private bool UpdateDecoration ()
		{
			if (_textField == null)
			{
				return true;
			}
			
			Text text	= _textField.GetTextComponent ();
			
			if (text.cachedTextGenerator.characterCount > 0)
			{
				Vector3 scale	= text.rectTransform.localScale;
				float height	= text.preferredHeight * scale.y;
		
				// compute position
				int fixedPos		= GetInputPosition ();
				int caretPos		= fixedPos;
				if (IsEdit ())				{ caretPos += GetEditPosition (); }
				else if (IsConversion ())	{ caretPos += _conversionClausePositions[_conversionClauseIndex]; }
				fixedPos			-= _caretOffset;
				if (fixedPos < 0)	{ fixedPos = 0; }
				caretPos			-= _caretOffset;
				if (caretPos < 0)	{ caretPos = 0; }
				
				Vector2 posA		= ComputeCaretPosition (text, fixedPos);
				Vector2 posB		= ComputeCaretPosition (text, caretPos);
				
				posA.x				*= scale.x;
				posB.x				*= scale.x;
		
				float width			= posB.x - posA.x;
				// A zero or negative width means there is no composition, which hides the
				// underline and, in Conversion state, the background.
				bool activeFlag		= (width > 0);

				// caret
				Image caret					= _textField.GetCaret ();
				RectTransform rect			= caret.rectTransform;
				Vector2 size				= rect.sizeDelta;
				Vector2 pos					= posB;

				size.y						= height;
				rect.sizeDelta				= size;
				
				pos.y						= 0;
				rect.anchoredPosition		= pos;
				
				// under line
				Image under					= _textField.GetUnderline ();
				RectTransform underRect		= under.rectTransform;
				Vector2 underSize			= underRect.sizeDelta;
				Vector2 underPos			= posB;
				
				// The underline spans from posA.x to posA.x + width, centered by its midpoint, and
				// sits half a line height below the baseline origin.
				if (under.IsActive () != activeFlag) { underRect.gameObject.SetActive (activeFlag); }
				
				underSize.x					= width;
				underRect.sizeDelta			= underSize;

				underPos.x					= posA.x + underSize.x * 0.5f;
				underPos.y					= -height * 0.5f;
				underRect.anchoredPosition	= underPos;

				// conversion back
				Image back					= _textField.GetConversionBack ();
				RectTransform backRect		= back.rectTransform;
				// The conversion background covers the same span at full line height. It is turned
				// off in any other state.
				if (IsConversion ())
				{
					Vector2 backSize			= backRect.sizeDelta;
					Vector2 backPos				= posB;
	
					if (back.IsActive () != activeFlag) { backRect.gameObject.SetActive (activeFlag); }
					
					backSize.x					= width;
					backSize.y					= height;
					backRect.sizeDelta			= backSize;

					backPos.x					= posA.x + backSize.x * 0.5f;
					backPos.y					= 0;
					backRect.anchoredPosition	= backPos;
				}
				else if (back.IsActive ())
				{
					backRect.gameObject.SetActive (false);
				}
				
				_textField.StartCaretAnimation ();
				
				return true;
			}
			
			return false;
		}
		
		/// <summary>
		/// Returns the generator's cursor position for the character at that index. Any index at or
		/// past characterCount yields Vector2.zero.
		/// </summary>
		private Vector2 ComputeCaretPosition (Text text, int count)
		{
			Vector2 pos = Vector2.zero;
			
			if (text.cachedTextGenerator.characterCount > count)
			{
				pos = text.cachedTextGenerator.characters[count].cursorPos;
			}
			else
			{
				return pos;
			}
			
			return pos;
		}
		
		/// <summary>
		/// Returns false only while guides are still hidden and the show delay has not run out.
		/// Once guide 0 is visible, later selections update immediately.
		/// </summary>
		private bool UpdateGuide ()
		{
			LegacyUIInputViewButton select		= _guideParam.select;
			
			// The override copy takes the held key's size, title and button size, with its
			// overwrap image scaled 1.5×. It is placed _guideOffsetPosition above the key.
			if (_selectingButton != null)
			{
				RectTransform selectRect		= _selectingButton.GetRectTransform ();
				Vector2 size					= selectRect.sizeDelta;
				
				LegacyUIInputViewButton button	= _overrideButton;
				RectTransform rect				= button.GetRectTransform ();
				Vector2 pos						= selectRect.anchoredPosition;
				
				button.gameObject.SetActive (true);
			
				rect.sizeDelta					= size;
				pos.y							+= _guideOffsetPosition;
				rect.anchoredPosition			= pos;
			
				button.SetTitle (_selectingButton.GetTitle (), LegacyUIControlState.Normal);
				button.SetHighlighted (false);
				button.SetButtonType (LegacyUIInputViewButtonType.Guide, _selectingButton.GetButtonSize ());
				button.SetTitleColor (Color.white, LegacyUIControlState.Normal);
				
				if (_selectingButton.IsOverwrapImageActive ())
				{
					button.SetOverwrapImage (_selectingButton.GetOverwrapImage ().sprite, _selectingButton.GetOverwrapImage ().rectTransform.sizeDelta * 1.5f);
				}
				else
				{
					button.SetOverwrapImageActive (false);
				}
			}
			
			if (!_inputGuideEnabled || select == null)
			{
				// hide guide...
				for (int i=0; i<_guides.Length; ++i) { LegacyUIInputViewButton button = _guides[i]; button.gameObject.SetActive (true); button.gameObject.SetActive (false); }
			}
			else
			{
				if (!_guides[0].IsActive () && _guideShowDelay > 0)
				{
					return false;
				}
				
				RectTransform selectRect		= select.GetRectTransform ();
				Vector2 size					= selectRect.sizeDelta;

				// The flick guides are laid out as a cross centered two key-heights above the key.
				// Slot 0 is the center, 1 is left, 2 is up, 3 is right and 4 is down. Example: a
				// key at (100,50) of size 80×60 gives center (100,170) and left (20,170).
				if (_guideParam.flickGuides != null)
				{
					float[] xOffsetList		= new float[] { 0, -(size.x), 0, size.x, 0 };
					float[] yOffsetList		= new float[] { 0, 0       , size.y, 0      , -(size.y) };
					Vector2 baseOffset		= new Vector2 (0, size.y + size.y);

					for (int i=0; i<_guides.Length; ++i)
					{
						LegacyUIInputViewButton guide	= _guides[i];
						RectTransform rect				= guide.GetRectTransform ();
						Vector2 pos						= selectRect.anchoredPosition;

						guide.gameObject.SetActive (true);
						
						rect.sizeDelta					= size;
						
						pos.x							+= xOffsetList[i];
						pos.y							+= yOffsetList[i];
						pos								+= baseOffset;
						
						rect.anchoredPosition			= pos;
						
						guide.SetTitle (_guideParam.flickGuides[i], LegacyUIControlState.Normal);
						guide.SetOverwrapImageActive (false);
						
						if (i == (int)_guideParam.flickDirection) { guide.SetHighlighted (true); }
						else { guide.SetHighlighted (false); }
						
						guide.SetButtonType (LegacyUIInputViewButtonType.Guide, select.GetButtonSize ());
						guide.SetTitleColor (Color.white, LegacyUIControlState.Normal);
					}
				}
				else
				{
					// Without flick labels, a key that allows guides gets one guide showing its
					// own title above it, and the other four slots are hidden.
					if (select.IsGuideEnabled ())
					{
						LegacyUIInputViewButton guide	= _guides[0];
						RectTransform rect				= guide.GetRectTransform ();
						Vector2 pos						= selectRect.anchoredPosition;

						guide.gameObject.SetActive (true);
				
						rect.sizeDelta					= size;
						pos.y							+= _guideOffsetPosition;
						rect.anchoredPosition			= pos;
						
						guide.SetTitle (select.GetTitle (), LegacyUIControlState.Normal);
						guide.SetHighlighted (false);
						guide.SetButtonType (LegacyUIInputViewButtonType.Guide, select.GetButtonSize ());
						guide.SetTitleColor (Color.white, LegacyUIControlState.Normal);
						guide.SetOverwrapImageActive (false);
						
						for (int i=1; i<_guides.Length; ++i) { LegacyUIInputViewButton button = _guides[i]; button.gameObject.SetActive (false); }
					}
					else
					{
						for (int i=0; i<_guides.Length; ++i) { LegacyUIInputViewButton button = _guides[i]; button.gameObject.SetActive (false); }
					}
				}
			}
			return true;
		}
		/// <summary>
		/// Forwards the enter action to the current keyboard.
		/// </summary>
		public void Enter ()
		{
			_currentKeyboard.Enter ();
		}
	}

}
