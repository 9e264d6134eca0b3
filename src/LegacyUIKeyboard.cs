/*
 * Turns pointer, pad and hardware-key input into changes to a LegacyUIInputView's text, which is
 * in one of three modes checked by IsInput, IsEdit and IsConversion. Pointer events create
 * PressInfo records in pressInfos. Update runs each frame: it polls the pad and keys, advances key
 * repeat and long-press timing on those records, and plays at most one queued sound. A release
 * goes through Decide, which dispatches on the button's view tag to handlers that call the
 * mode-specific routines. Conversion builds candidate phrases from the learning and IME
 * dictionaries and keeps them in conversionInfo, and Enter writes each chosen phrase back into the
 * learning dictionary.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Briletro
{
	public partial class LegacyUIKeyboard
	{
		/// <summary>
		/// Button view tags below SpecialKeyStart are ordinary character keys, and GetButtonType
		/// returns Normal for them. Tags from SpecialKeyStart upward are control keys.
		/// </summary>
		public const int KeyInvalid = -1;
		/// <summary>
		/// SpecialKeyStart has the same value as KeyShift, so every comparison against it (in
		/// ProcessDownEvent and IsPressShift) is really a test for the shift key.
		/// </summary>
		public const int SpecialKeyStart = 1000;
		public const int KeyShift = 1000;
		public const int KeyLeft = 1001;
		public const int KeyRight = 1002;
		public const int KeyBackspace = 1003;
		public const int KeyReturn = 1004;
		public const int KeySpace = 1005;
		public const int KeyConversion = 1006;
		public const int KeyChangeInput = 1007;
		public const int KeyChangeKeyboard = 1008;
		public const int KeyReserve = 1100;

		/// <summary>
		/// A conversion key held this many seconds converts in reverse once (in UpdatePress), and
		/// its release is then ignored (in OnConversion).
		/// </summary>
		public const float ReverseConversionPressTime = 0.5f;
		/// <summary>
		/// Minimum drag distance, in pointer position units, before UpdateFlick picks a direction.
		/// The comparison uses the squared length, so 30 becomes 900.
		/// </summary>
		public const float FlickLength = 30;
		public const float ToggleTimeout = 1.0f;

		/// <summary>
		/// An extra key code that Press treats the same as Return.
		/// </summary>
		private const KeyCode KeyEnter = (KeyCode)10;
		/// <summary>
		/// A shift press held at least this long turns on caps lock when released, provided caps
		/// lock is enabled in the config.
		/// </summary>
		private const float CapsLockHoldTime = 0.5f;

		/// <summary>
		/// Each row gives a hardware key, its unshifted text and its shifted text. Rows with empty
		/// texts are keys that Press handles by name rather than by inserting text.
		/// </summary>
		private static readonly KeyMapping[] USKeyMappings = new KeyMapping[]
		{
			new KeyMapping(KeyCode.BackQuote, "`", "~"),
			new KeyMapping(KeyCode.Alpha1, "1", "!"),
			new KeyMapping(KeyCode.Alpha2, "2", "@"),
			new KeyMapping(KeyCode.Alpha3, "3", "#"),
			new KeyMapping(KeyCode.Alpha4, "4", "$"),
			new KeyMapping(KeyCode.Alpha5, "5", "%"),
			new KeyMapping(KeyCode.Alpha6, "6", "^"),
			new KeyMapping(KeyCode.Alpha7, "7", "&"),
			new KeyMapping(KeyCode.Alpha8, "8", "*"),
			new KeyMapping(KeyCode.Alpha9, "9", "("),
			new KeyMapping(KeyCode.Alpha0, "0", ")"),
			new KeyMapping(KeyCode.Minus, "-", "_"),
			new KeyMapping(KeyCode.Equals, "=", "+"),

			new KeyMapping(KeyCode.Q, "q", "Q"),
			new KeyMapping(KeyCode.W, "w", "W"),
			new KeyMapping(KeyCode.E, "e", "E"),
			new KeyMapping(KeyCode.R, "r", "R"),
			new KeyMapping(KeyCode.T, "t", "T"),
			new KeyMapping(KeyCode.Y, "y", "Y"),
			new KeyMapping(KeyCode.U, "u", "U"),
			new KeyMapping(KeyCode.I, "i", "I"),
			new KeyMapping(KeyCode.O, "o", "O"),
			new KeyMapping(KeyCode.P, "p", "P"),
			new KeyMapping(KeyCode.LeftBracket, "[", "{"),
			new KeyMapping(KeyCode.RightBracket, "]", "}"),
			new KeyMapping(KeyCode.Backslash, "\\", "|"),

			new KeyMapping(KeyCode.A, "a", "A"),
			new KeyMapping(KeyCode.S, "s", "S"),
			new KeyMapping(KeyCode.D, "d", "D"),
			new KeyMapping(KeyCode.F, "f", "F"),
			new KeyMapping(KeyCode.G, "g", "G"),
			new KeyMapping(KeyCode.H, "h", "H"),
			new KeyMapping(KeyCode.J, "j", "J"),
			new KeyMapping(KeyCode.K, "k", "K"),
			new KeyMapping(KeyCode.L, "l", "L"),
			new KeyMapping(KeyCode.Semicolon, ";", ":"),
			new KeyMapping(KeyCode.Quote, "'", "\""),

			new KeyMapping(KeyCode.Z, "z", "Z"),
			new KeyMapping(KeyCode.X, "x", "X"),
			new KeyMapping(KeyCode.C, "c", "C"),
			new KeyMapping(KeyCode.V, "v", "V"),
			new KeyMapping(KeyCode.B, "b", "B"),
			new KeyMapping(KeyCode.N, "n", "N"),
			new KeyMapping(KeyCode.M, "m", "M"),
			new KeyMapping(KeyCode.Comma, ",", "<"),
			new KeyMapping(KeyCode.Period, ".", ">"),
			new KeyMapping(KeyCode.Slash, "/", "?"),

			new KeyMapping(KeyCode.Space, string.Empty, string.Empty),
			new KeyMapping(KeyCode.Backspace, string.Empty, string.Empty),
			new KeyMapping(KeyEnter, string.Empty, string.Empty),
			new KeyMapping(KeyCode.Return, string.Empty, string.Empty),
			new KeyMapping(KeyCode.LeftArrow, string.Empty, string.Empty),
			new KeyMapping(KeyCode.RightArrow, string.Empty, string.Empty),
		};

		private static readonly KeyMapping[] USForJapaneseKeyMappings = new KeyMapping[]
		{
			new KeyMapping(KeyCode.Alpha1, "1", "!"),
			new KeyMapping(KeyCode.Alpha2, "2", "\""),
			new KeyMapping(KeyCode.Alpha3, "3", "#"),
			new KeyMapping(KeyCode.Alpha4, "4", "$"),
			new KeyMapping(KeyCode.Alpha5, "5", "%"),
			new KeyMapping(KeyCode.Alpha6, "6", "&"),
			new KeyMapping(KeyCode.Alpha7, "7", "'"),
			new KeyMapping(KeyCode.Alpha8, "8", "("),
			new KeyMapping(KeyCode.Alpha9, "9", ")"),
			new KeyMapping(KeyCode.Alpha0, "0", "0"),
			new KeyMapping(KeyCode.Minus, "-", "="),
			new KeyMapping(KeyCode.Equals, "^", "~"),

			new KeyMapping(KeyCode.Q, "q", "Q"),
			new KeyMapping(KeyCode.W, "w", "W"),
			new KeyMapping(KeyCode.E, "e", "E"),
			new KeyMapping(KeyCode.R, "r", "R"),
			new KeyMapping(KeyCode.T, "t", "T"),
			new KeyMapping(KeyCode.Y, "y", "Y"),
			new KeyMapping(KeyCode.U, "u", "U"),
			new KeyMapping(KeyCode.I, "i", "I"),
			new KeyMapping(KeyCode.O, "o", "O"),
			new KeyMapping(KeyCode.P, "p", "P"),
			new KeyMapping(KeyCode.LeftBracket, "@", "`"),
			new KeyMapping(KeyCode.RightBracket, "[", "{"),

			new KeyMapping(KeyCode.A, "a", "A"),
			new KeyMapping(KeyCode.S, "s", "S"),
			new KeyMapping(KeyCode.D, "d", "D"),
			new KeyMapping(KeyCode.F, "f", "F"),
			new KeyMapping(KeyCode.G, "g", "G"),
			new KeyMapping(KeyCode.H, "h", "H"),
			new KeyMapping(KeyCode.J, "j", "J"),
			new KeyMapping(KeyCode.K, "k", "K"),
			new KeyMapping(KeyCode.L, "l", "L"),
			new KeyMapping(KeyCode.Semicolon, ";", "+"),
			new KeyMapping(KeyCode.Quote, ":", "*"),
			new KeyMapping(KeyCode.Backslash, "]", "}"),

			new KeyMapping(KeyCode.Z, "z", "Z"),
			new KeyMapping(KeyCode.X, "x", "X"),
			new KeyMapping(KeyCode.C, "c", "C"),
			new KeyMapping(KeyCode.V, "v", "V"),
			new KeyMapping(KeyCode.B, "b", "B"),
			new KeyMapping(KeyCode.N, "n", "N"),
			new KeyMapping(KeyCode.M, "m", "M"),
			new KeyMapping(KeyCode.Comma, ",", "<"),
			new KeyMapping(KeyCode.Period, ".", ">"),
			new KeyMapping(KeyCode.Slash, "/", "?"),

			new KeyMapping(KeyCode.Space, string.Empty, string.Empty),
			new KeyMapping(KeyCode.Backspace, string.Empty, string.Empty),
			new KeyMapping(KeyEnter, string.Empty, string.Empty),
			new KeyMapping(KeyCode.Return, string.Empty, string.Empty),
			new KeyMapping(KeyCode.LeftArrow, string.Empty, string.Empty),
			new KeyMapping(KeyCode.RightArrow, string.Empty, string.Empty),
		};

		private static readonly KeyMapping[] JISKeyMappings = new KeyMapping[]
		{
			new KeyMapping(KeyCode.Alpha1, "1", "!"),
			new KeyMapping(KeyCode.Alpha2, "2", "\""),
			new KeyMapping(KeyCode.Alpha3, "3", "#"),
			new KeyMapping(KeyCode.Alpha4, "4", "$"),
			new KeyMapping(KeyCode.Alpha5, "5", "%"),
			new KeyMapping(KeyCode.Alpha6, "6", "&"),
			new KeyMapping(KeyCode.Alpha7, "7", "'"),
			new KeyMapping(KeyCode.Alpha8, "8", "("),
			new KeyMapping(KeyCode.Alpha9, "9", ")"),
			new KeyMapping(KeyCode.Alpha0, "0", "0"),
			new KeyMapping(KeyCode.Minus, "-", "="),
			new KeyMapping(KeyCode.Quote, "^", "~"),
			new KeyMapping(KeyCode.Backslash, "\\", "|"),

			new KeyMapping(KeyCode.Q, "q", "Q"),
			new KeyMapping(KeyCode.W, "w", "W"),
			new KeyMapping(KeyCode.E, "e", "E"),
			new KeyMapping(KeyCode.R, "r", "R"),
			new KeyMapping(KeyCode.T, "t", "T"),
			new KeyMapping(KeyCode.Y, "y", "Y"),
			new KeyMapping(KeyCode.U, "u", "U"),
			new KeyMapping(KeyCode.I, "i", "I"),
			new KeyMapping(KeyCode.O, "o", "O"),
			new KeyMapping(KeyCode.P, "p", "P"),
			new KeyMapping(KeyCode.BackQuote, "@", "`"),
			new KeyMapping(KeyCode.LeftBracket, "[", "{"),

			new KeyMapping(KeyCode.A, "a", "A"),
			new KeyMapping(KeyCode.S, "s", "S"),
			new KeyMapping(KeyCode.D, "d", "D"),
			new KeyMapping(KeyCode.F, "f", "F"),
			new KeyMapping(KeyCode.G, "g", "G"),
			new KeyMapping(KeyCode.H, "h", "H"),
			new KeyMapping(KeyCode.J, "j", "J"),
			new KeyMapping(KeyCode.K, "k", "K"),
			new KeyMapping(KeyCode.L, "l", "L"),
			new KeyMapping(KeyCode.Semicolon, ";", "+"),
			new KeyMapping(KeyCode.Equals, ":", "*"),
			new KeyMapping(KeyCode.RightBracket, "]", "}"),

			new KeyMapping(KeyCode.Z, "z", "Z"),
			new KeyMapping(KeyCode.X, "x", "X"),
			new KeyMapping(KeyCode.C, "c", "C"),
			new KeyMapping(KeyCode.V, "v", "V"),
			new KeyMapping(KeyCode.B, "b", "B"),
			new KeyMapping(KeyCode.N, "n", "N"),
			new KeyMapping(KeyCode.M, "m", "M"),
			new KeyMapping(KeyCode.Comma, ",", "<"),
			new KeyMapping(KeyCode.Period, ".", ">"),
			new KeyMapping(KeyCode.Slash, "/", "?"),

			new KeyMapping(KeyCode.Space, string.Empty, string.Empty),
			new KeyMapping(KeyCode.Backspace, string.Empty, string.Empty),
			new KeyMapping(KeyEnter, string.Empty, string.Empty),
			new KeyMapping(KeyCode.Return, string.Empty, string.Empty),
			new KeyMapping(KeyCode.LeftArrow, string.Empty, string.Empty),
			new KeyMapping(KeyCode.RightArrow, string.Empty, string.Empty),
		};

		/// <summary>
		/// UpdateInput indexes this array as 1 when the system language is Japanese and 0
		/// otherwise.
		/// </summary>
		private static readonly KeyMapping[][] KeyMappings = new KeyMapping[][]
		{
			USKeyMappings,
			USForJapaneseKeyMappings,
			JISKeyMappings,
		};

		/// <summary>
		/// Sentinel for _keyMapping that means no hardware key is being held for repeat.
		/// </summary>
		private static readonly KeyMapping UnknownKeyMapping = new KeyMapping(KeyCode.None, string.Empty, string.Empty);

		protected LegacyUIInputView inputView;
		/// <summary>
		/// Sound id queued for Update to play. Zero means nothing is queued, and several sets
		/// within one frame still produce a single sound.
		/// </summary>
		protected int playSEId;
		/// <summary>
		/// Holds the state of the conversion in progress: its clauses, its candidates and the text
		/// already committed in this run.
		/// </summary>
		protected ConversionInfo conversionInfo = new ConversionInfo();

		/// <summary>
		/// Active pointer presses in the order they went down. Index 0 is the oldest, and
		/// IsPressShift treats it as the held shift key.
		/// </summary>
		protected List<PressInfo> pressInfos = new List<PressInfo>();
		/// <summary>
		/// The hardware key currently auto-repeating, paired with _keyRepTime as its countdown to
		/// the next repeat.
		/// </summary>
		private KeyMapping _keyMapping = UnknownKeyMapping;
		private float _keyRepTime;
		/// <summary>
		/// When false, UpdateEditKeyboard leaves the space key as Space even in Japanese or
		/// Katakana mode instead of turning it into the conversion key.
		/// </summary>
		private bool enableConversionButton = true;

		public LegacyUIKeyboard(LegacyUIInputView inputView)
		{
			this.inputView = inputView;
		}

		/// <summary>
		/// Order per frame: pad and key polling first, then each pointer press's repeat and hold
		/// timing, then the queued sound. Setting playSEId back to zero makes the sound play once,
		/// not every frame.
		/// </summary>
		public virtual void Update(float deltaTime)
		{
			UpdateInput(deltaTime);

			for (int i = 0, count = pressInfos.Count; i < count; i++)
			{
				PressInfo info = pressInfos[i];
				// The base UpdatePress returns false, so the loop visits every press. The break
				// only takes effect if an override returns true.
				if (UpdatePress(deltaTime, info))
				{
					break;
				}
			}

			if (playSEId != 0)
			{
				SoundManager.PlaySE(playSEId);
				playSEId = 0;
			}
		}

		/// <summary>
		/// Pad: direction moves the selected key, Circle presses it. Hardware keys go through the
		/// mapping table (JIS-symbol table on a Japanese system); a held key repeats like
		/// UpdatePress, 0.3 s then every 0.1 s.
		/// </summary>
		private void UpdateInput(float deltaTime)
		{
			// Only the shown keyboard takes keys: a hidden one (the field's chat) would take the walking keys as text.
			if (!inputView.IsShow())
			{
				return;
			}
			PadData pad = InputManager.GetPad(0);
			// Builds the direction from buttons pressed this frame only (pad.down), so holding a
			// direction moves the selection once. For example, Right plus Up gives (1, 1), and
			// Left plus Right cancels to 0 on x.
			Vector2 dir = new Vector2(((pad.down & PadButton.Right) != 0 ? 1f : 0f) - ((pad.down & PadButton.Left) != 0 ? 1f : 0f), ((pad.down & PadButton.Up) != 0 ? 1f : 0f) - ((pad.down & PadButton.Down) != 0 ? 1f : 0f));
			// A pad move or Circle press uses up the frame, so hardware keys are not read in the
			// same frame.
			if (PadMove(dir))
			{
				return;
			}
			if ((pad.down & PadButton.Circle) != 0)
			{
				PadEnter();
				return;
			}

			// Applies one hardware key. Shift comes from the physical left shift key or from the
			// view's shift mode. Space types a space in input mode; in the other modes it
			// converts, and shift makes the conversion run in reverse.
			void Press(KeyMapping mapping)
			{
				bool shift = InputManager.GetKeyHold(KeyCode.LeftShift) || inputView.IsShiftMode();
				switch (mapping.key)
				{
				case KeyCode.Space:
					if (inputView.IsInput()) { Space(); } else { Conversion(shift); }
					break;
				case KeyCode.Backspace: DeleteBackward(); break;
				case KeyCode.Return:
				case KeyEnter: Enter(); break;
				case KeyCode.LeftArrow: Left(); break;
				case KeyCode.RightArrow: Right(); break;
				default: AddText(shift ? mapping.shiftText : mapping.text); break;
				}
			}

			// The chosen table is scanned in order, and only the first key found down this frame
			// is taken.
			KeyMapping[] mappings = KeyMappings[(Application.systemLanguage == SystemLanguage.Japanese) ? 1 : 0];
			for (int i = 0; i < mappings.Length; i++)
			{
				if (InputManager.GetKeyDown(mappings[i].key))
				{
					_keyMapping = mappings[i];
					// A fresh press fires at once and then waits 0.3 s before its first repeat.
					_keyRepTime = 0.3f;
					Press(_keyMapping);
					return;
				}
			}

			if (_keyMapping.key == KeyCode.None)
			{
				return;
			}
			// Once the key is released, repeat stops until a new key goes down.
			if (!InputManager.GetKeyHold(_keyMapping.key))
			{
				_keyMapping = UnknownKeyMapping;
				return;
			}
			_keyRepTime -= deltaTime;
			// Repeats every 0.1 s after that. For example, with 1/60 s frames the first repeat
			// comes about 18 frames after the press.
			if (_keyRepTime <= 0)
			{
				_keyRepTime = 0.1f;
				Press(_keyMapping);
			}
		}

		public virtual void UpdateLayout()
		{
		}

		public void Show()
		{
			StartKeyboard();
		}

		public void Hide()
		{
		}

		public virtual void Change()
		{
			StartKeyboard();
		}

		public virtual void ChangeInput()
		{
			StartKeyboard();
		}

		/// <summary>
		/// Drops every tracked pointer press and clears the highlighted button, so no timer or
		/// pending release survives a keyboard switch.
		/// </summary>
		public virtual void ResetKeyboard()
		{
			pressInfos.Clear();

			SetSelectButton(null);
		}

		/// <summary>
		/// A pad press is built with no pointer event, so its pointerId is -100 and IsPointerable
		/// is false. Decide therefore fires Left, Right and Backspace as well, which for pointer
		/// presses are handled by UpdatePress instead. The record is never added to pressInfos.
		/// </summary>
		public void OnPadEnter(LegacyUIInputViewButton select)
		{
			PressInfo info = new PressInfo(null, select);

			Decide(info);

			playSEId = KeyBackspace;
		}

		/// <summary>
		/// A new touch first settles the earlier press, so only one ordinary key is ever pending.
		/// If the oldest press is a control key other than shift, the new touch is ignored. If the
		/// oldest press is shift, it stays held: shift, input change, keyboard change and return
		/// are ignored, and any other key settles the second press if there is one. If the oldest
		/// press is an ordinary key, it is released at once through Decide.
		/// </summary>
		public void ProcessDownEvent(PointerEventData e)
		{
			LegacyUIInputViewButton button = GetNearButton(e);
			if (button == null)
			{
				return;
			}

			if (pressInfos.Count > 0)
			{
				PressInfo info = pressInfos[0];
				int code1 = info.GetCurrentCode();
				int code2 = button.GetViewTag();
				if (code1 >= SpecialKeyStart)
				{
					if (code1 != SpecialKeyStart)
					{
						return;
					}
					if (code2 == SpecialKeyStart)
					{
						return;
					}
					if (code2 == KeyChangeInput)
					{
						return;
					}
					if (code2 == KeyChangeKeyboard)
					{
						return;
					}
					if (code2 == KeyReturn)
					{
						return;
					}
					if (pressInfos.Count > 1)
					{
						info = pressInfos[1];
					}
					else
					{
						info = null;
					}
				}
				if (info != null)
				{
					pressInfos.Remove(info);
					Decide(info);
				}
			}

			PressInfo newInfo = new PressInfo(e, button);
			pressInfos.Add(newInfo);

			// OnPointerDown runs while info.down is still true, which is how OnShift tells a press
			// from a release.
			OnPointerDown(newInfo);
			SetSelectButton(newInfo);
			playSEId = KeyBackspace;
		}

		public void ProcessUpEvent(PointerEventData e)
		{
			// If no button is selected, the release is dropped and its press stays in pressInfos.
			LegacyUIInputViewButton buttonPrev = inputView.GetSelectButton();
			if (buttonPrev == null)
			{
				return;
			}

			PressInfo info = null;
			for (int i = 0, count = pressInfos.Count; i < count; i++)
			{
				PressInfo currentInfo = pressInfos[i];
				if (currentInfo.pointerId == e.pointerId)
				{
					info = currentInfo;
					break;
				}
			}

			if (info == null)
			{
				return;
			}

			if (info.flickable)
			{
				// Reads the final pointer position so the flick direction reflects where the
				// finger was lifted.
				UpdateFlick(info, e);
			}

			pressInfos.Remove(info);
			// The highlight moves to the most recent remaining press before Decide acts on the
			// released one.
			if (pressInfos.Count > 0)
			{
				SetSelectButton(pressInfos[pressInfos.Count - 1]);
			}
			else
			{
				SetSelectButton(null);
			}

			Decide(info);
		}

		public void ProcessMoveEvent(PointerEventData e)
		{
			PressInfo info = null;
			for (int i = 0, count = pressInfos.Count; i < count; i++)
			{
				PressInfo currentInfo = pressInfos[i];
				if (currentInfo.pointerId == e.pointerId)
				{
					info = currentInfo;
					break;
				}
			}

			if (info == null)
			{
				return;
			}

			// A flickable press stays on its first key and only updates its direction. Other
			// presses slide to whichever button is under the pointer.
			if (info.flickable)
			{
				UpdateFlick(info, e);
				SetSelectButton(info);
			}
			else
			{
				LegacyUIInputViewButton button = GetNearButton(e);
				if (button == null)
				{
					return;
				}

				// Moving to a different key zeroes both timers. Because currentRepTime is 0, the
				// next UpdatePress triggers a repeat, but the action in UpdatePress runs only
				// while the current key matches the first key.
				if (info.currentObject != button)
				{
					info.currentObject = button;
					info.currentRepTime = 0;
					info.currentTotalTime = 0;
				}
				SetSelectButton(info);
			}
		}

		/// <summary>
		/// Selecting a new button plays the sound. Moving toward the already-selected button, which
		/// is what PadMove passes when no button lies in that direction, calls the text field's
		/// padMoveExit with the direction instead.
		/// </summary>
		protected virtual void OnPadMove(LegacyUIInputViewButton select, Vector2 dir)
		{
			LegacyUIInputViewButton buttonPrev = inputView.GetSelectButton();
			if (buttonPrev != select)
			{
				inputView.SetSelectButton(select);
				playSEId = KeyBackspace;
			}
			else
			{
				LegacyUITextField textField = inputView.GetTextField();
				if (textField != null)
				{
					var d = textField.padMoveExit;
					if (d != null)
					{
						d(dir);
					}
				}
			}
		}

		protected virtual void OnPointerDown(PressInfo info)
		{
			int code = info.GetCurrentCode();
			switch (code)
			{
			case KeyShift:
				OnShift(info);
				break;
			}
		}

		/// <summary>
		/// On press (down true), toggles shift and clears caps lock. On release (down false,
		/// because UpdatePress cleared it), turns on caps lock and shift for a long enough hold if
		/// the config allows it. If Decide reaches this before any UpdatePress has run for the
		/// press, down is still true and the toggle runs a second time.
		/// </summary>
		protected virtual void OnShift(PressInfo info)
		{
			if (!info.down)
			{
				if (GlobalData.saveData.configData.IsCapsLockEnabled() && (info.currentTotalTime >= CapsLockHoldTime))
				{
					inputView.SetCapsLockEnabled(true);
					inputView.SetShiftMode(true);
				}
			}
			else
			{
				inputView.SetShiftMode(!inputView.IsShiftMode());
				inputView.SetCapsLockEnabled(false);
			}
		}

		protected void OnLeft(PressInfo info)
		{
			Left();
		}

		protected void OnRight(PressInfo info)
		{
			Right();
		}

		protected void OnBackspace(PressInfo info)
		{
			DeleteBackward();
		}

		protected void OnReturn(PressInfo info)
		{
			Enter();
		}

		protected void OnSpace(PressInfo info)
		{
			Space();
		}

		/// <summary>
		/// With shift held, the release converts in reverse. Without shift, a hold of at least 0.5
		/// s is ignored here because UpdatePress already did the reverse conversion when the hold
		/// crossed that mark.
		/// </summary>
		protected void OnConversion(PressInfo info)
		{
			bool reverse;
			if (IsPressShift())
			{
				reverse = true;
			}
			else
			{
				if (info.currentTotalTime >= ReverseConversionPressTime)
				{
					return;
				}

				reverse = false;
			}

			Conversion(reverse);
		}

		protected void OnChangeInput(PressInfo info)
		{
			NextInput();
		}

		protected void OnChangeKeyboard(PressInfo info)
		{
			NextKeyboard();
		}

		/// <summary>
		/// One-shot shift is turned off after a character key unless a shift key is physically held
		/// or caps lock is on. A key pressed during conversion first commits the conversion text to
		/// input.
		/// </summary>
		protected virtual void OnDefault(PressInfo info)
		{
			bool shift = inputView.IsShiftMode();

			if (!IsPressShift() && !inputView.IsCapsLockEnabled() && shift)
			{
				inputView.SetShiftMode(false);
			}

			if (inputView.IsConversion())
			{
				StartInput();
			}
		}

		/// <summary>
		/// Commits pending text and returns to input mode. The text is read before the mode is
		/// switched. Leaving conversion also resets the accumulated committed clause and phrase
		/// that Enter uses for chained learning.
		/// </summary>
		protected virtual void StartInput()
		{
			if (inputView.IsEdit())
			{
				string text = inputView.GetEditText();
				inputView.StartInput();
				inputView.AddInputText(text);
			}
			else if (inputView.IsConversion())
			{
				string text = inputView.GetConversionText();
				inputView.StartInput();
				inputView.AddInputText(text);
				conversionInfo.completeShortcut = string.Empty;
				conversionInfo.completePhrase = string.Empty;
			}
		}

		/// <summary>
		/// Coming from input mode, edit starts with empty text. Coming from conversion, the
		/// existing edit text is kept; Enter relies on this after putting the unconverted remainder
		/// back.
		/// </summary>
		protected virtual void StartEdit()
		{
			if (inputView.IsInput())
			{
				inputView.StartEdit();
				inputView.ClearEditText();
			}
			else if (inputView.IsConversion())
			{
				inputView.StartEdit();
			}
		}

		/// <summary>
		/// Splits the edit text into the leading clause being converted and the rest, then shows
		/// the first candidate. For example, edit text "abcd" with shortcut "ab" gives clauses
		/// ["ab", "cd"]. A shortcutLength of 0 lets AddPhraseList choose the clause length.
		/// </summary>
		protected virtual void StartConversion(int shortcutLength)
		{
			if (!inputView.IsConversion())
			{
				inputView.StartConversion();
			}

			List<string> phraseList = new List<string>();
			string editText = inputView.GetEditText();

			string shortcut;
			GetPhraseList(editText, shortcutLength, phraseList, out shortcut);

			string[] clauses = new string[] { shortcut, editText.Substring(shortcut.Length, editText.Length - shortcut.Length) };
			conversionInfo.Init(clauses, phraseList);

			UpdateConversionClause();
		}

		/// <summary>
		/// Finds the clause and its candidates. A positive shortcutLength is clamped to the edit
		/// text and used as the fixed clause length. A length of 0 starts from the whole text and
		/// drops one trailing character at a time until either dictionary has entries.
		/// Learning-dictionary phrases come before IME phrases, with empty strings and duplicates
		/// skipped. For example, for "abc" with no match on "abc" but a match on "ab", the clause
		/// becomes "ab". If nothing matches down to length 0, the whole text is used as the clause.
		/// </summary>
		protected virtual void AddPhraseList(string editText, int shortcutLength, List<string> phrases, ref int textBlockIndex, out string shortcut)
		{
			LerningDictionary lerningDictionary = inputView.GetLerningDictionary();
			IMEDictionary imeDictionary = inputView.GetIMEDictionary();

			shortcut = editText;

			if (shortcutLength > 0)
			{
				if (shortcutLength < 1)
				{
					shortcutLength = 1;
				}
				else if (shortcutLength > editText.Length)
				{
					shortcutLength = editText.Length;
				}
				shortcut = shortcut.Substring(0, shortcutLength);
			}

			while (shortcut.Length > 0)
			{
				int lStart;
				int lEnd;
				// The search yields a half-open index range [start, end), so end minus start is
				// the number of entries for this key.
				lerningDictionary.BinarySearch(shortcut, out lStart, out lEnd);

				int iStart;
				int iEnd;
				imeDictionary.BinarySearch(shortcut, out iStart, out iEnd);

				if (((lEnd - lStart) > 0) || ((iEnd - iStart) > 0))
				{
					for (int i = lStart; i < lEnd; i++)
					{
						string phrase = lerningDictionary.GetDictionaryInfoByIndex(i).phrase;
						if ((phrase.Length > 0) && !phrases.Contains(phrase))
						{
							phrases.Add(phrase);
						}
					}

					for (int i = iStart; i < iEnd; i++)
					{
						string phrase = imeDictionary.GetDictionaryInfoByIndex(i).phrase;
						if ((phrase.Length > 0) && !phrases.Contains(phrase))
						{
							phrases.Add(phrase);
						}
					}

					break;
				}

				// With a fixed length, a miss stops here and the clause keeps its requested length
				// with no dictionary phrases.
				if (shortcut.Length == shortcutLength)
				{
					break;
				}

				shortcut = shortcut.Substring(0, shortcut.Length - 1);
			}

			if (shortcut.Length < 1)
			{
				shortcut = editText;
			}
		}

		protected void NextKeyboard()
		{
			inputView.NextKeyboard();
		}

		/// <summary>
		/// The first frame of a press fires immediately and starts a 0.3 s delay, after which the
		/// press repeats every 0.1 s. Left, Right and Backspace act on these triggers only while
		/// the pointer is still on the key where the press began. The conversion key fires a
		/// reverse conversion once, on the frame its hold crosses 0.5 s. For example, a total of
		/// 0.45 s plus a delta of 0.1 s crosses the mark.
		/// </summary>
		protected virtual bool UpdatePress(float deltaTime, PressInfo info)
		{
			bool trigger = info.down;

			if (trigger)
			{
				info.currentRepTime = 0.3f;
				info.down = false;
			}
			else
			{
				info.currentRepTime -= deltaTime;
				if (info.currentRepTime <= 0)
				{
					info.currentRepTime = 0.1f;
					trigger = true;
				}
			}

			int code = info.GetCurrentCode();
			int firstCode = info.GetFirstCode();

			if (firstCode == code)
			{
				switch (code)
				{
				case KeyLeft:
					if (trigger)
					{
						OnLeft(info);
					}
					break;

				case KeyRight:
					if (trigger)
					{
						OnRight(info);
					}
					break;

				case KeyBackspace:
					if (trigger)
					{
						OnBackspace(info);
					}
					break;

				case KeyConversion:
					if (info.currentTotalTime < ReverseConversionPressTime &&
						(info.currentTotalTime + deltaTime) >= ReverseConversionPressTime &&
						!IsPressShift())
					{
						Conversion(true);
					}
					break;
				}
			}

			// The total is advanced after the checks, so the conversion test above compares the
			// value before this frame with the value after it.
			info.currentTotalTime += deltaTime;

			return false;
		}

		protected virtual void AddText(string text)
		{
			if (inputView.IsInput())
			{
				inputView.AddInputText(text);
			}
			else if (inputView.IsEdit())
			{
				inputView.AddEditText(text);
			}
		}

		/// <summary>
		/// In edit mode, deleting the last character falls back to input mode. In conversion, the
		/// conversion text is discarded and the mode returns to input.
		/// </summary>
		protected virtual void DeleteBackward()
		{
			if (inputView.IsInput())
			{
				inputView.RemoveInputText(1);
			}
			else if (inputView.IsEdit())
			{
				inputView.RemoveEditText(1);
				string editText = inputView.GetEditText();
				if (editText.Length < 1)
				{
					StartInput();
				}
			}
			else if (inputView.IsConversion())
			{
				inputView.ClearConversionText();
				StartInput();
			}
		}

		protected virtual void Left()
		{
			if (inputView.IsInput())
			{
				inputView.MoveInputLeft();
			}
			else if (inputView.IsEdit())
			{
				inputView.MoveEditLeft();
			}
			else if (inputView.IsConversion())
			{
				// Shortens the clause being converted by one character, never below one, and
				// rebuilds its candidates.
				string text = conversionInfo.CurrentClause();
				if (text.Length > 1)
				{
					StartConversion(text.Length - 1);
				}
			}
		}

		protected virtual void Right()
		{
			if (inputView.IsInput())
			{
				inputView.MoveInputRight();
			}
			else if (inputView.IsEdit())
			{
				inputView.MoveEditRight();
			}
			else if (inputView.IsConversion())
			{
				string text1 = inputView.GetEditText();
				string text2 = conversionInfo.CurrentClause();
				// Grows the clause by one character, up to the full edit text.
				if (text2.Length < text1.Length)
				{
					StartConversion(text2.Length + 1);
				}
			}
		}

		/// <summary>
		/// In input mode, Enter hands off to the text field's shouldReturn callback. In edit mode,
		/// the text is learned as mapping to itself and then committed. In conversion, the chosen
		/// phrase is committed and learned.
		/// </summary>
		public virtual void Enter()
		{
			if (inputView.IsInput())
			{
				LegacyUITextField textField = inputView.GetTextField();
				if (textField != null)
				{
					var d = textField.shouldReturn;
					if (d != null)
					{
						d();
					}
				}
			}
			else if (inputView.IsEdit())
			{
				LerningDictionary lerningDictionary = inputView.GetLerningDictionary();
				string editText = inputView.GetEditText();
				lerningDictionary.Add(editText, editText);
				StartInput();
			}
			else if (inputView.IsConversion())
			{
				LerningDictionary lerningDictionary = inputView.GetLerningDictionary();
				string editText = inputView.GetEditText();
				string clause = conversionInfo.CurrentClause();
				string phrase = conversionInfo.CurrentPhrase();
				lerningDictionary.Add(clause, phrase);
				// The committed clause and phrase accumulate across a chain of conversions. For
				// example, committing "ab" as P1 and then "cd" as P2 also learns "abcd" as P1
				// followed by P2, because the total is then longer than the current clause.
				conversionInfo.completeShortcut += clause;
				conversionInfo.completePhrase += phrase;
				if (conversionInfo.completeShortcut.Length > clause.Length)
				{
					lerningDictionary.Add(conversionInfo.completeShortcut, conversionInfo.completePhrase);
				}
				inputView.AddInputText(phrase);
				// If unconverted text remains, it becomes the new edit text and the user can
				// convert it next.
				if (clause.Length < editText.Length)
				{
					inputView.ClearEditText();
					inputView.AddEditText(editText.Substring(clause.Length, editText.Length - clause.Length));
					StartEdit();
				}
				else
				{
					inputView.ClearConversionText();
					StartInput();
				}
			}
		}

		/// <summary>
		/// Outside input mode, a space first commits the pending text and is then appended.
		/// </summary>
		protected virtual void Space()
		{
			if (inputView.IsInput())
			{
				inputView.AddInputText(" ");
			}
			else
			{
				StartInput();
				inputView.AddInputText(" ");
			}
		}

		/// <summary>
		/// From edit mode, starts converting with an automatic clause length. Forward steps to the
		/// next candidate; past the last one, the clause shrinks by one character, and from a
		/// single character it jumps back to the whole text. Reverse steps back; below the first
		/// candidate, the clause grows by one character (wrapping to 1 at full length) and the last
		/// candidate of the new list is selected.
		/// </summary>
		protected virtual void Conversion(bool reverse)
		{
			if (inputView.IsEdit())
			{
				StartConversion(0);
			}
			else if (inputView.IsConversion())
			{
				if (!reverse)
				{
					if (++conversionInfo.phraseIndex < conversionInfo.phrases.Count)
					{
						UpdateConversionClause();
					}
					else
					{
						string text1 = conversionInfo.CurrentClause();
						if (text1.Length > 1)
						{
							StartConversion(text1.Length - 1);
						}
						else
						{
							string text2 = inputView.GetEditText();
							StartConversion(text2.Length);
						}
					}
				}
				else
				{
					if (--conversionInfo.phraseIndex >= 0)
					{
						UpdateConversionClause();
					}
					else
					{
						string text1 = conversionInfo.CurrentClause();
						string text2 = inputView.GetEditText();
						if (text1.Length < text2.Length)
						{
							StartConversion(text1.Length + 1);
						}
						else
						{
							StartConversion(1);
						}
						// StartConversion resets phraseIndex to 0, so the index is set to the last
						// candidate only afterwards.
						conversionInfo.phraseIndex = conversionInfo.phrases.Count - 1;
						UpdateConversionClause();
					}
				}
			}
		}

		protected virtual void NextInput()
		{
			// do nothing
		}

		protected void SetSelectButton(PressInfo info)
		{
			if (info != null)
			{
				inputView.SetSelectButton(info.currentObject, info.flickDirection, info.flickGuides);
			}
			else
			{
				inputView.SetSelectButton(null);
			}
		}

		/// <summary>
		/// True only while the oldest active pointer press is on the shift key.
		/// </summary>
		protected bool IsPressShift()
		{
			if ((pressInfos.Count > 0) && (pressInfos[0].GetCurrentCode() == SpecialKeyStart))
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		protected LegacyUIInputViewButtonType GetButtonType(int code)
		{
			LegacyUIInputViewButtonType buttonType = LegacyUIInputViewButtonType.Normal;

			if (code >= SpecialKeyStart)
			{
				if (code == KeyBackspace)
				{
					buttonType = LegacyUIInputViewButtonType.Backspace;
				}
				else if (code == KeyChangeKeyboard)
				{
					buttonType = LegacyUIInputViewButtonType.Keyboard;
				}
				else if (code == KeyReturn)
				{
					LegacyUIReturnKeyType returnKeyType = inputView.GetReturnKeyType();
					if (returnKeyType == LegacyUIReturnKeyType.Done)
					{
						buttonType = LegacyUIInputViewButtonType.Return;
					}
					else if (returnKeyType == LegacyUIReturnKeyType.Send)
					{
						buttonType = LegacyUIInputViewButtonType.Send;
					}
					else
					{
						buttonType = LegacyUIInputViewButtonType.Special;
					}
				}
				else if (code == KeySpace)
				{
					buttonType = LegacyUIInputViewButtonType.Space;
				}
				else if (code == KeyShift)
				{
					buttonType = LegacyUIInputViewButtonType.Shift1;
				}
				else if (code == KeyLeft)
				{
					buttonType = LegacyUIInputViewButtonType.Left;
				}
				else if (code == KeyRight)
				{
					buttonType = LegacyUIInputViewButtonType.Right;
				}
				else
				{
					buttonType = LegacyUIInputViewButtonType.Special;
				}
			}

			return buttonType;
		}

		/// <summary>
		/// Looks up the caption for the return key (number chosen by Send versus other types) and
		/// for the conversion key in the common message resource. Every other key gets an empty
		/// caption.
		/// </summary>
		protected void GetButtonName(int code, LegacyUIInputViewButtonType buttonType, out string text)
		{
			int msgNo = -1;
			switch (code)
			{
			case KeyReturn:
				if (buttonType == LegacyUIInputViewButtonType.Send)
				{
					msgNo = 2;
				}
				else
				{
					msgNo = 1;
				}
				break;

			case KeyConversion:
				msgNo = 3;
				break;
			}

			if (msgNo != -1)
			{
				text = GlobalData.messageResource.commonMessage.GetMessage(msgNo);
			}
			else
			{
				text = string.Empty;
			}
		}

		/// <summary>
		/// codes and buttons are parallel arrays, so buttons must have at least codes.Length
		/// entries. Only the space, shift and return buttons are rewritten. Each of their branch
		/// sets buttonType, and the button's view tag is set to the possibly changed code, which is
		/// how space becomes the conversion key.
		/// </summary>
		protected void UpdateEditKeyboard(string[] names, int[] codes)
		{
			LegacyUIKeyboardInputType inputType = inputView.GetKeyboardInputType();
			LegacyUIInputViewButton[] buttons = inputView.GetButtons();
			string buttonName = string.Empty;
			int code;
			LegacyUIInputViewButtonType buttonType = LegacyUIInputViewButtonType.Normal;
			for (int i = 0; i < codes.Length; i++)
			{
				code = codes[i];

				if (code == KeySpace)
				{
					if (inputType == LegacyUIKeyboardInputType.Japanese || inputType == LegacyUIKeyboardInputType.Katakana)
					{
						if (!inputView.IsInput() && enableConversionButton)
						{
							code = KeyConversion;
							buttonType = LegacyUIInputViewButtonType.Conversion;
						}
						else
						{
							buttonType = LegacyUIInputViewButtonType.Space;
						}
					}
					else
					{
						buttonType = LegacyUIInputViewButtonType.Space;
					}
					GetButtonName(code, buttonType, out buttonName);
				}
				else if (code == KeyShift)
				{
					if (inputType == LegacyUIKeyboardInputType.Japanese || inputType == LegacyUIKeyboardInputType.Katakana || inputType == LegacyUIKeyboardInputType.ASCII)
					{
						// Caps lock takes priority over shift mode when choosing the shift key's
						// look.
						if (inputView.IsCapsLockEnabled())
						{
							buttonType = LegacyUIInputViewButtonType.Shift3;
						}
						else if (inputView.IsShiftMode())
						{
							buttonType = LegacyUIInputViewButtonType.Shift2;
						}
						else
						{
							buttonType = LegacyUIInputViewButtonType.Shift1;
						}
					}
					else
					{
						buttonType = LegacyUIInputViewButtonType.Shift1;
					}
					GetButtonName(code, buttonType, out buttonName);
				}
				else if (codes[i] == KeyReturn)
				{
					LegacyUIReturnKeyType returnKeyType = inputView.GetReturnKeyType();

					// Only a Send-type return key is rewritten. It shows as Send when there is
					// input text or a button is selected, and as Return otherwise.
					if (returnKeyType == LegacyUIReturnKeyType.Send)
					{
						if (inputView.IsInput() && (inputView.GetInputText().Length > 0))
						{
							buttonType = LegacyUIInputViewButtonType.Send;
						}
						else if (inputView.IsSelectedButton())
						{
							buttonType = LegacyUIInputViewButtonType.Send;
						}
						else
						{
							buttonType = LegacyUIInputViewButtonType.Return;
						}
					}
					else
					{
						continue;
					}

					GetButtonName(code, buttonType, out buttonName);
				}
				else
				{
					continue;
				}

				LegacyUIInputViewButton button = buttons[i];
				button.SetTitle(buttonName, LegacyUIControlState.Normal);
				button.SetButtonType(buttonType, button.GetButtonSize());
				button.SetViewTag(code);
			}
		}

		/// <summary>
		/// Fills phrases with dictionary candidates for the chosen clause, adds the clause itself
		/// as a candidate if it is not already there, and moves learned entries to the front. Both
		/// exits of the loop break, so its body runs once.
		/// </summary>
		protected void GetPhraseList(string editText, int shortcutLength, List<string> phrases, out string shortcut)
		{
			string topPhrase = string.Empty;

			shortcut = editText;

			int textBlockIndex = 0;
			while (true)
			{
				AddPhraseList(shortcut, shortcutLength, phrases, ref textBlockIndex, out shortcut);
				if ((shortcut.Length > 0) && !phrases.Contains(shortcut))
				{
					phrases.Add(shortcut);
				}

				SortPhrase(shortcut, phrases);

				if ((shortcutLength <= 0) && (shortcut.Length < editText.Length))
				{
					topPhrase = phrases[0];
					break;
				}
				break;
			}

			if ((topPhrase.Length > 0) && !phrases.Contains(topPhrase))
			{
				phrases.Insert(0, topPhrase);
			}
		}

		/// <summary>
		/// Walks the learned range from the end back to the start, moving each found phrase to the
		/// front, so learned phrases end up first in dictionary order. For example, a learned range
		/// [X, Y] and list [A, Y, X] becomes [Y, A, X] and then [X, Y, A].
		/// </summary>
		protected void SortPhrase(string shortcut, List<string> phrases)
		{
			LerningDictionary lerningDictionary = inputView.GetLerningDictionary();

			int sIndex, eIndex;
			if (lerningDictionary.BinarySearch(shortcut, out sIndex, out eIndex))
			{
				for (int i = eIndex - 1; i >= sIndex; i--)
				{
					string phrase = lerningDictionary.GetDictionaryInfoByIndex(i).phrase;

					int pIndex = phrases.IndexOf(phrase);
					if (pIndex != -1)
					{
						string p = phrases[pIndex];
						phrases.RemoveAt(pIndex);
						phrases.Insert(0, p);
					}
				}
			}
		}

		/// <summary>
		/// Commits any pending text before clearing presses, so switching keyboards keeps what was
		/// typed.
		/// </summary>
		private void StartKeyboard()
		{
			StartInput();
			ResetKeyboard();
		}

		private void Decide(PressInfo info)
		{
			int code = info.GetCurrentCode();
			int firstCode = info.GetFirstCode();

			// Pointer presses of Left, Right or Backspace that end on the key where they began are
			// skipped, because UpdatePress already applied them on press and repeat. Pad presses
			// and presses that ended on another key are applied here once.
			if ((code == firstCode) && info.IsPointerable())
			{
				switch (code)
				{
				case KeyLeft:
				case KeyRight:
				case KeyBackspace:
					return;
				}
			}

			switch (code)
			{
			case KeyShift:
				OnShift(info);
				break;
			case KeyLeft:
				OnLeft(info);
				break;
			case KeyRight:
				OnRight(info);
				break;
			case KeyBackspace:
				OnBackspace(info);
				break;
			case KeyReturn:
				OnReturn(info);
				break;
			case KeySpace:
				OnSpace(info);
				break;
			case KeyConversion:
				OnConversion(info);
				break;
			case KeyChangeInput:
				OnChangeInput(info);
				break;
			case KeyChangeKeyboard:
				OnChangeKeyboard(info);
				break;
			default:
				OnDefault(info);
				break;
			}
		}

		/// <summary>
		/// Writes the current candidate for the first clause and then the raw remaining clauses,
		/// recording the view's conversion position after each one as that clause's end position.
		/// The first clause is left selected. This needs phraseIndex to be within phrases, or
		/// CurrentPhrase throws.
		/// </summary>
		private void UpdateConversionClause()
		{
			int[] clauseIndex = new int[conversionInfo.clauses.Length];
			inputView.ClearConversionText();
			inputView.AddConversionText(conversionInfo.CurrentPhrase());
			clauseIndex[0] = inputView.GetConversionPosition();
			for (int i = 1; i < clauseIndex.Length; i++)
			{
				inputView.AddConversionText(conversionInfo.clauses[i]);
				clauseIndex[i] = inputView.GetConversionPosition();
			}
			inputView.SetConversionClausePositions(clauseIndex);
			inputView.SetConversionClauseIndex(0);
		}

		/// <summary>
		/// Returns false when there is no direction, so the caller goes on to check Circle. With
		/// nothing selected, the move selects the previously selected button if it is active, or
		/// else the first active button, without moving.
		/// </summary>
		private bool PadMove(Vector2 dir)
		{
			if (dir.x == 0.0f && dir.y == 0.0f)
			{
				return false;
			}

			LegacyUIInputViewButton buttonPrev = inputView.GetSelectButton();
			if (buttonPrev == null)
			{
				buttonPrev = inputView.GetPrevSelectButton();
				if (buttonPrev != null && buttonPrev.IsActive())
				{
					OnPadMove(buttonPrev, dir);
					return true;
				}
				buttonPrev = null;
			}

			if (buttonPrev == null)
			{
				// 前回選択されていたボタンがアクティブでない場合は
				// アクティブなボタンの中から一つを取る
				foreach (LegacyUIInputViewButton buttonActive in inputView.GetButtons())
				{
					if (buttonActive.IsActive())
					{
						OnPadMove(buttonActive, dir);
						return true;
					}
				}
			}

			RectTransform rectPrev = buttonPrev.GetRectTransform();
			Vector2 sizePrev = rectPrev.sizeDelta;
			Vector2 posPrev = rectPrev.anchoredPosition;
			float minLenSqr = float.MaxValue;
			LegacyUIInputViewButton newSelectButton = buttonPrev;
			// Distances are measured from the current button's edge facing the move to each
			// candidate's opposite edge. For example, with dir (1, 0), a current button at x 0
			// with width 100 gives 50, and a candidate at x 120 with width 100 gives 70, a gap of
			// 20.
			posPrev.x += sizePrev.x * 0.5f * dir.x;
			posPrev.y += sizePrev.y * 0.5f * dir.y;

			foreach (LegacyUIInputViewButton buttonActive in inputView.GetButtons())
			{
				if (!buttonActive.IsActive())
				{
					continue;
				}
				if (buttonActive.gameObject == buttonPrev.gameObject)
				{
					continue;
				}

				RectTransform rectActive = buttonActive.GetRectTransform();
				Vector2 sizeActive = rectActive.sizeDelta;
				Vector2 posActive = rectActive.anchoredPosition;
				posActive.x += sizeActive.x * 0.5f * -dir.x;
				posActive.y += sizeActive.y * 0.5f * -dir.y;

				Vector2 lenPos = posActive - posPrev;
				float lenSqr = lenPos.sqrMagnitude;
				// A candidate whose offset points against the requested direction on either axis
				// is skipped. A diagonal move therefore needs both axes to agree.
				if ((lenPos.x * dir.x < 0f) || (lenPos.y * dir.y < 0f))
				{
					// 方向が違うため除外
					continue;
				}

				if (minLenSqr > lenSqr)
				{
					minLenSqr = lenSqr;
					newSelectButton = buttonActive;
				}
			}

			// If no candidate qualifies, the current button is passed back, and OnPadMove turns
			// that into the text field's exit callback.
			OnPadMove(newSelectButton, dir);

			return true;
		}

		private void PadEnter()
		{
			LegacyUIInputViewButton button = inputView.GetSelectButton();
			if (button != null)
			{
				OnPadEnter(button);
			}
		}

		/// <summary>
		/// Returns the first active button, in GetButtons order, whose rectangle contains the
		/// pointer's screen position, or null if none does.
		/// </summary>
		private LegacyUIInputViewButton GetNearButton(PointerEventData e)
		{
			foreach (LegacyUIInputViewButton button in inputView.GetButtons())
			{
				if (!button.IsActive())
				{
					continue;
				}

				if (RectTransformExtension.RectangleContainsScreenPoint(button.GetRectTransform(), e.position, e.pressEventCamera))
				{
					return button;
				}
			}

			return null;
		}

		/// <summary>
		/// Measures the drag from the press position. Up to 30 units it counts as Center. Beyond
		/// that, the angle falls into 90-degree sectors centred on each axis; for example, a drag
		/// of (0, -40) gives -90 degrees, which is Down. Once a flick direction is found,
		/// toggleable is cleared, and moving back to the center later does not set it again.
		/// </summary>
		private void UpdateFlick(PressInfo info, PointerEventData e)
		{
			Vector2 len = e.position - e.pressPosition;
			float lenSqr = len.sqrMagnitude;

			if (lenSqr >= FlickLength * FlickLength)
			{
				float angle = Mathf.Atan2(len.y, len.x) * Mathf.Rad2Deg;
				LegacyUIKeyboardFlickDirection direction = LegacyUIKeyboardFlickDirection.Center;

				if (angle >= -135 && angle < -45)
				{
					direction = LegacyUIKeyboardFlickDirection.Down;
				}
				else if (angle >= -45 && angle < 45)
				{
					direction = LegacyUIKeyboardFlickDirection.Right;
				}
				else if (angle >= 45 && angle < 135)
				{
					direction = LegacyUIKeyboardFlickDirection.Up;
				}
				else if (angle >= 135 || angle < -135)
				{
					direction = LegacyUIKeyboardFlickDirection.Left;
				}

				info.flickDirection = direction;
				info.toggleable = false;
			}
			else
			{
				info.flickDirection = LegacyUIKeyboardFlickDirection.Center;
			}
		}

		public void ConversionButtonEnabled(bool enabled)
		{
			enableConversionButton = enabled;
		}

		/// <summary>
		/// clauses[0] is the clause being converted and clauses[1] is the unconverted rest. phrases
		/// holds the candidates for clauses[0], and phraseIndex selects one of them. The
		/// constructor leaves phrases empty, so CurrentPhrase is only valid after StartConversion
		/// has filled it.
		/// </summary>
		protected class ConversionInfo
		{
			public string[] clauses;
			public List<string> phrases;
			public int phraseIndex;
			public string completeShortcut;
			public string completePhrase;

			public ConversionInfo()
			{
				Init(new string[] { string.Empty }, new List<string>());
				completeShortcut = string.Empty;
				completePhrase = string.Empty;
			}

			public void Init(string[] clauses, List<string> phrases)
			{
				this.clauses = clauses;
				this.phrases = phrases;
				phraseIndex = 0;
			}

			public string CurrentPhrase()
			{
				return phrases[phraseIndex];
			}

			public string CurrentClause()
			{
				return clauses[0];
			}
		}

		/// <summary>
		/// One pointer or pad press. firstObject is the button first touched and currentObject is
		/// the one under the pointer now, and their view tags drive Decide and UpdatePress. down is
		/// true until the first UpdatePress consumes it.
		/// </summary>
		protected class PressInfo
		{
			public int pointerId;
			public bool down;
			public float currentRepTime;
			public float currentTotalTime;
			public LegacyUIInputViewButton firstObject;
			public LegacyUIInputViewButton currentObject;
			public bool toggleable;
			public bool flickable;
			public LegacyUIKeyboardFlickDirection flickDirection;
			public string[] flickGuides;
			public string[] flickCandidates;

			public PressInfo(PointerEventData e, LegacyUIInputViewButton select)
			{
				if (e != null)
				{
					pointerId = e.pointerId;
				}
				else
				{
					// -100 marks a press with no pointer, as made by OnPadEnter. Mouse and touch
					// ids in Unity's event system are above it, so IsPointerable separates the
					// two.
					pointerId = -100;
				}
				down = true;
				currentRepTime = 0;
				currentTotalTime = 0;
				firstObject = select;
				currentObject = firstObject;
				toggleable = true;
				flickable = false;
				flickDirection = LegacyUIKeyboardFlickDirection.Center;
				flickGuides = null;
				flickCandidates = null;
			}

			public bool IsPointerable()
			{
				return pointerId > -100;
			}

			public int GetFirstCode()
			{
				return firstObject.GetViewTag();
			}

			public int GetCurrentCode()
			{
				return currentObject.GetViewTag();
			}
		}

		private class KeyMapping
		{
			public KeyCode key;
			public string text;
			public string shiftText;

			public KeyMapping(KeyCode key, string text, string shiftText)
			{
				this.key = key;
				this.text = text;
				this.shiftText = shiftText;
			}
		}
	}
}
