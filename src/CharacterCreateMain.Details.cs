/*
 * Handles the detail-editing controls of the character creation scene: colour sliders and preset
 * colour buttons for eyes, eyebrows and skin, sliders for face and body proportions, preset
 * buttons for breast size, muscle mass and age, and the name and final confirmation dialogs. Most
 * slider callbacks take the slider index from the view tag, push the value into _editModel,
 * refresh the value label and call UpdateEnabledRestoreButton. Colour setters convert a Color to
 * HSV, scale it to the 0–360 slider range and feed each slider through the same Select method a
 * drag uses, so the model, gradient bars and preset highlight stay in step. Restore handlers copy
 * values back from _currentAvatarData, and most handlers store a sound id in _playSEId.
 */
using UnityEngine;
using System;
using UnityEngine.EventSystems;


namespace Briletro {
	public partial class CharacterCreateMain : IScene {

		/// <summary>
		/// Pushes a colour into the left-eye HSV sliders one slider at a time, so the model sees
		/// the same path as a user drag. _oddEyeOn is overridden with rightEyeColorInherit only for
		/// the duration of the loop and then put back, so the caller's setting survives.
		/// </summary>
		private void SetLeftEyeColor(Color color, bool rightEyeColorInherit) {
			// Four slots: hue, saturation and value from GetHSV (returned in r, g, b), then alpha
			// taken unchanged from the input. The loop below therefore expects at most four
			// sliders.
			float[] hsv = new float[4];
			Color tmpColor;
			ColorExtension.GetHSV (ref color, out tmpColor);
			hsv [0] = tmpColor.r;
			hsv [1] = tmpColor.g;
			hsv [2] = tmpColor.b;
			hsv [3] = color.a;

			bool oddEye = _oddEyeOn;
			_oddEyeOn = rightEyeColorInherit;
			for (int i = 0; i < _menuUI._leftEyeColorWindow.sliders.Length; ++i) {
				// Every channel, alpha included, is scaled by 360 to match the slider range;
				// SelectColorSlider divides by 360 again, so alpha 1 becomes 360 here and 1 again
				// there.
				float value = hsv [i] * 360;
				_menuUI._leftEyeColorWindow.sliders [i].slider.SetValue (value);
				// Each call rebuilds the colour from all sliders, so earlier iterations mix new
				// and not-yet-updated channels; only the last iteration applies the full new
				// colour.
				SelectLeftEyeColor (i, value, rightEyeColorInherit);
			}
			_oddEyeOn = oddEye;
		}

		private void OnClickSimpleRightEyeColor(LegacyUIView sender, PointerEventData e) {
			SelectSimpleRightEyeColor (sender.GetViewTag ());
		}

		private void SelectSimpleRightEyeColor(int index) {
			if (!SelectScrollButtons (_menuUI._simpleRightEyeColorWindow, index)) {
				return;
			}

			// Index 0 is the avatar's saved right-eye colour rather than an entry of the preset
			// table.
			if (index == 0) {
				SetRightEyeColor (_currentAvatarData.rightEyeColor);
			} else {
				SetRightEyeColor (CharacterCreateConstant.EyeColors [index]);
			}

			// Skipped when SelectScrollButtons reports the index was already selected, so repeated
			// taps do no work and play no sound.
			_menuUI._simpleRightEyeColorWindow.SetSelectIndex (index);

			_playSEId = 1004;
		}

		/// <summary>
		/// Same slider-by-slider push as SetLeftEyeColor, but without any odd-eye override.
		/// </summary>
		private void SetRightEyeColor(Color color) {
			float[] hsv = new float[4];
			Color tmpColor;
			ColorExtension.GetHSV (ref color, out tmpColor);
			hsv [0] = tmpColor.r;
			hsv [1] = tmpColor.g;
			hsv [2] = tmpColor.b;
			hsv [3] = color.a;
			for (int i = 0; i < _menuUI._rightEyeColorWindow.sliders.Length; ++i) {
				float value = hsv [i] * 360;
				_menuUI._rightEyeColorWindow.sliders [i].slider.SetValue (value);
				SelectRightEyeColor (i, value);
			}
		}

		private void OnValueChangedEyebrowColor(LegacyUISlider sender) {
			LegacyUISlider slider = sender;
			int index = slider.GetViewTag ();
			float value = slider.GetValue ();
			SelectEyebrowColor (index, value);
			// The label is refreshed after the model update so it shows the value that was just
			// applied.
			_menuUI._eyebrowColorWindow.sliders [index].SetValueText (value);
		}

		/// <summary>
		/// Builds the colour from the slider set, applies it to the model, then re-highlights
		/// whichever preset button matches the new colour.
		/// </summary>
		private void SelectEyebrowColor(int index, float value) {
			Color color;
			SelectColorSlider (_menuUI._eyebrowColorWindow, index, value, out color);

			_editModel.SetEyebrowColor (color);

			// Slots 0 and 8 of the preset table are swapped for the avatar's saved eyebrow colour
			// and its hair colour only while matching, so those two buttons light up when the
			// sliders reach those colours; the presets are written back right after the match.
			Color[] simpleColorButton = CharacterCreateConstant.EyebrowColors;
			Color defaultOneColor = simpleColorButton [0];
			Color defaultTwoColor = simpleColorButton [8];
			simpleColorButton [0] = _currentAvatarData.eyebrowColor;
			simpleColorButton [8] = _currentAvatarData.hairColor;
			SelectSimpleColorFromSliderColor (_menuUI._simpleEyebrowColorWindow, simpleColorButton, ref color);
			simpleColorButton [0] = defaultOneColor;
			simpleColorButton [8] = defaultTwoColor;

			UpdateEnabledRestoreButton ();
		}

		private void OnClickEyebrowColorExchange(LegacyUIView sender, PointerEventData e) {
			// The outgoing window is taken out before the field is reassigned, so the old panel
			// slides out and the other one slides in; the two windows simply alternate.
			OutRightPanel (_currentEyebrowColorWindow,true);
			if (_currentEyebrowColorWindow != _menuUI._eyebrowColorWindow) {
				_currentEyebrowColorWindow = _menuUI._eyebrowColorWindow;
			} else {
				_currentEyebrowColorWindow = _menuUI._simpleEyebrowColorWindow;
			}
			InRightPanel (_currentEyebrowColorWindow,true);
			_playSEId = 1004;
		}

		private void OnClickEyebrowColorRestore(LegacyUIView sender, PointerEventData e) {
			// Goes through the slider path, so the model, gradients and preset highlight are all
			// restored together.
			SetEyebrowColor (_currentAvatarData.eyebrowColor);
			_playSEId = 1004;
		}

		private void OnClickSimpleEyebrowColor(LegacyUIView sender, PointerEventData e) {
			SelectSimpleEyebrowColor (sender.GetViewTag ());
		}

		private void SelectSimpleEyebrowColor(int index) {
			if (!SelectScrollButtons (_menuUI._simpleEyebrowColorWindow, index)) {
				return;
			}

			// Index 0 means the saved eyebrow colour and index 8 the current hair colour, matching
			// the slots patched in SelectEyebrowColor; any other index reads the preset table
			// directly.
			if (index == 0) {
				SetEyebrowColor (_currentAvatarData.eyebrowColor);
			} else if (index == 8) {
				SetEyebrowColor (_currentAvatarData.hairColor);
			} else {
				SetEyebrowColor (CharacterCreateConstant.EyebrowColors [index]);
			}

			_menuUI._simpleEyebrowColorWindow.SetSelectIndex (index);

			_playSEId = 1004;
		}

		private void SetEyebrowColor(Color color) {
			float[] hsv = new float[4];
			Color tmpColor;
			ColorExtension.GetHSV (ref color, out tmpColor);
			hsv [0] = tmpColor.r;
			hsv [1] = tmpColor.g;
			hsv [2] = tmpColor.b;
			hsv [3] = color.a;
			for (int i = 0; i < _menuUI._eyebrowColorWindow.sliders.Length; ++i) {
				float value = hsv [i] * 360;
				_menuUI._eyebrowColorWindow.sliders [i].slider.SetValue (value);
				SelectEyebrowColor (i, value);
			}
		}

		private void OnValueChangedSkinColor(LegacyUISlider sender) {
			LegacyUISlider slider = sender;
			int index = slider.GetViewTag ();
			float value = slider.GetValue ();
			SelectSkinColor (index, value);
			_menuUI._skinColorWindow.sliders [index].SetValueText (value);
		}

		/// <summary>
		/// Same flow as SelectEyebrowColor, with only slot 0 of the skin table patched to the saved
		/// skin colour during matching.
		/// </summary>
		private void SelectSkinColor(int index, float value) {
			Color color;
			SelectColorSlider (_menuUI._skinColorWindow, index, value, out color);

			_editModel.SetSkinColor (color);

			Color[] simpleColorButton = CharacterCreateConstant.SkinColors;
			Color defaultColor = simpleColorButton [0];
			simpleColorButton [0] = _currentAvatarData.skinColor;
			SelectSimpleColorFromSliderColor (_menuUI._simpleSkinColorWindow, simpleColorButton, ref color);
			simpleColorButton [0] = defaultColor;

			UpdateEnabledRestoreButton ();
		}

		private void OnClickSkinColorExchange(LegacyUIView sender, PointerEventData e) {
			OutRightPanel (_currentSkinColorWindow,true);
			if (_currentSkinColorWindow != _menuUI._skinColorWindow) {
				_currentSkinColorWindow = _menuUI._skinColorWindow;
			} else {
				_currentSkinColorWindow = _menuUI._simpleSkinColorWindow;
			}
			InRightPanel (_currentSkinColorWindow,true);
			_playSEId = 1004;
		}

		private void OnClickSkinColorRestore(LegacyUIView sender, PointerEventData e) {
			SetSkinColor (_currentAvatarData.skinColor);
			_playSEId = 1004;
		}

		private void OnClickSimpleSkinColor(LegacyUIView sender, PointerEventData e) {
			SelectSimpleSkinColor (sender.GetViewTag ());
		}

		private void SelectSimpleSkinColor(int index) {
			if (!SelectScrollButtons (_menuUI._simpleSkinColorWindow, index)) {
				return;
			}

			// Index 0 maps to the saved skin colour; other indices read the preset table.
			if (index == 0) {
				SetSkinColor (_currentAvatarData.skinColor);
			} else {
				SetSkinColor (CharacterCreateConstant.SkinColors [index]);
			}

			_menuUI._simpleSkinColorWindow.SetSelectIndex (index);

			_playSEId = 1004;
		}

		private void SetSkinColor(Color color) {
			float[] hsv = new float[4];
			Color tmpColor;
			ColorExtension.GetHSV (ref color, out tmpColor);
			hsv [0] = tmpColor.r;
			hsv [1] = tmpColor.g;
			hsv [2] = tmpColor.b;
			hsv [3] = color.a;
			for (int i = 0; i < _menuUI._skinColorWindow.sliders.Length; ++i) {
				float value = hsv [i] * 360;
				_menuUI._skinColorWindow.sliders [i].slider.SetValue (value);
				SelectSkinColor (i, value);
			}
		}

		/// <summary>
		/// Rebuilds a colour from the current slider positions with the changed slider's new value
		/// substituted in, because that slider may not hold the new value yet when called. Also
		/// repaints the saturation and value bars for the new hue.
		/// </summary>
		private void SelectColorSlider(LegacyUICharacterCreateSliders sender, int index, float value, out Color color) {
			_playSEId = 1003;
			Color hsv = new Color ();

			float[] hsvValue = new float[4];
			for (int i = 0; i < sender.sliders.Length; ++i) {
				hsvValue [i] = sender.sliders [i].slider.GetValue () / 360;
			}
			// Overrides the read slider value so the result reflects the value passed in, not
			// whatever the slider currently holds.
			hsvValue [index] = value / 360;

			hsv.r = hsvValue [0];
			hsv.g = hsvValue [1];
			hsv.b = hsvValue [2];
			ColorExtension.SetHSV (hsv.r, hsv.g, hsv.b, out color);
			// Alpha comes from the fourth slider, scaled back from 0–360.
			color.a = hsvValue [3];

			sender.SetSelectIndex (index);

			// カラーバーを更新
			Color color1;
			// The saturation bar runs from white to the fully saturated hue and is tinted grey by
			// the current value. For hue 0 the right end is pure red, and with value 0.5 the whole
			// bar is drawn at half brightness.
			ColorExtension.SetHSV (hsv.r, 1, 1, out color1);
			var gradient = sender.sliders [1].slider.GetComponent<LegacyUIGradientImage> ();
			gradient.SetLeftTopColor (Color.white);
			gradient.SetLeftBottomColor (Color.white);
			gradient.SetRightTopColor (color1);
			gradient.SetRightBottomColor (color1);
			gradient.color = new Color (hsv.b, hsv.b, hsv.b, gradient.color.a);
			Color color2;
			// The value bar runs from black to the hue at the current saturation and full value;
			// for hue 0 and saturation 0.5 the right end is (1, 0.5, 0.5).
			ColorExtension.SetHSV (hsv.r, hsv.g, 1, out color2);
			gradient = sender.sliders [2].slider.GetComponent<LegacyUIGradientImage> ();
			gradient.SetLeftTopColor (Color.black);
			gradient.SetLeftBottomColor (Color.black);
			gradient.SetRightTopColor (color2);
			gradient.SetRightBottomColor (color2);
		}

		/// <summary>
		/// Highlights the first preset equal to the colour. With no match the index stays -1, which
		/// clears the highlight on every button whose tag is not -1.
		/// </summary>
		private void SelectSimpleColorFromSliderColor(LegacyUIScrollButtons sender, Color[] simpleColors, ref Color color) {
			int selectIndex = -1;
			for (int i = 0; i < simpleColors.Length; ++i) {
				if (simpleColors [i] == color) {
					selectIndex = i;
					break;
				}
			}
			if (!SelectScrollButtons (sender, selectIndex)) {
				return;
			}
			sender.SetSelectIndex (selectIndex);
		}

		/// <summary>
		/// Initial highlight when a window opens. Slot 0 is skipped during the search because it is
		/// the default colour; for eyebrows the last slot is also skipped and chosen only when no
		/// preset matches but the colour equals hairColor, so a nine-entry table picks index 8.
		/// With no match at all, slot 0 is chosen.
		/// </summary>
		private void StartSelectSimpleColorFromSliderColor(LegacyUIScrollButtons sender, Color[] simpleColors, bool eyebrow, ref Color hairColor, ref Color color) {
			int selectIndex = -1;
			int end = eyebrow ? simpleColors.Length - 1 : simpleColors.Length;
			for (int i = 1; i < end; ++i) {
				if (simpleColors [i] == color) {
					selectIndex = i;
					break;
				}
			}
			if (eyebrow && selectIndex == -1 && hairColor == color) {
				selectIndex = end;
			}
			// 要素0はデフォルトの色
			if (selectIndex == -1) {
				selectIndex = 0;
			}

			if (!SelectScrollButtons (sender, selectIndex)) {
				return;
			}
			sender.SetSelectIndex (selectIndex);
		}

		/// <summary>
		/// Returns false without touching anything when index is already selected; otherwise
		/// selects only the button whose view tag equals index, so tags must equal indices. An
		/// index no tag matches, such as -1, clears every button.
		/// </summary>
		private bool SelectButtons(LegacyUICharacterCreateButtons sender, int index) {
			if (sender.GetSelectIndex () == index) {
				return false;
			}

			foreach (var button in sender.buttons) {
				if (index != button.GetViewTag ()) {
					button.SetSelected (false);
				} else {
					button.SetSelected (true);
				}
			}

			return true;
		}

		/// <summary>
		/// Same rule as SelectButtons for scrollable button lists.
		/// </summary>
		private bool SelectScrollButtons(LegacyUIScrollButtons sender, int index) {
			if (sender.GetSelectIndex () == index) {
				return false;
			}

			foreach (var button in sender.buttons) {
				if (index != button.GetViewTag ()) {
					button.SetSelected (false);
				} else {
					button.SetSelected (true);
				}
			}

			return true;
		}

		private void OnClickDetail(LegacyUIView sender, PointerEventData e) {
			SelectDetail (sender.GetViewTag ());
		}

		private void SelectDetail(int index) {
			// The index is cast straight to the detail mode enum, so button tags must follow that
			// enum's order.
			if (!SelectButtons (_menuUI._detailWindow, index)) {
				return;
			}

			_playSEId = 1004;
			SetDetailMode ((CharacterCreateDetailMode)index, true);
		}

		private void OnClickDetail1(LegacyUIView sender, PointerEventData e) {
			SelectDetail1 (sender.GetViewTag ());
		}

		private void SelectDetail1(int index) {
			if (!SelectButtons (_menuUI._detail1Window, index)) {
				return;
			}

			_playSEId = 1004;
			SetDetail1Mode ((CharacterCreateDetail1Mode)index, true);
		}

		private void OnClickDetail2(LegacyUIView sender, PointerEventData e) {
			SelectDetail2 (sender.GetViewTag ());
		}

		private void SelectDetail2(int index) {
			if (!SelectButtons (_menuUI._detail2Window, index)) {
				return;
			}

			_playSEId = 1004;
			SetDetail2Mode ((CharacterCreateDetail2Mode)index, true);
		}

		private void OnClickCursor(LegacyUIView sender, PointerEventData e) {
			// Tag 0 steps the current state left and tag 1 right; any other tag does neither. The
			// restore button is disabled in every case.
			if (sender.GetViewTag () == 0) {
				_stateMachine.GetCurrentState ().Left (this);
			} else if (sender.GetViewTag () == 1) {
				_stateMachine.GetCurrentState ().Right (this);
			}

			_menuUI._restoreButton.SetEnabled (false);
		}

		private void OnClickNameOK(LegacyUIView sender, PointerEventData e) {
			EnterAndSelectNameOK ();
		}

		/// <summary>
		/// Starts and immediately submits the name input, so the click goes through the same submit
		/// path as the input view's own Enter.
		/// </summary>
		private void EnterAndSelectNameOK() {
			_menuUI._nameWindow.inputView.StartInput ();
			_menuUI._nameWindow.inputView.Enter ();
		}

		private void SelectNameOK() {
			LegacyUIButton button = _menuUI._nameWindow.button;
			// A disabled OK button ends the method with no alert and no sound.
			if (!button.IsEnabled ()) {
				return;
			}

			// Trailing characters are trimmed by CharCode.TrimEnd and the trimmed text is copied
			// back into both the text field and the input buffer, so the word check and the saved
			// name use the same string.
			_menuUI._nameWindow.textField.SetText (CharCode.TrimEnd (_menuUI._nameWindow.textField.GetText ()));
			_menuUI._nameWindow.inputView.ClearInputText ();
			_menuUI._nameWindow.inputView.AddInputText(_menuUI._nameWindow.textField.GetText ());

			// A true result leads to the create confirmation; false shows a single-button alert.
			if (NgWord.CheckNgWord (_menuUI._nameWindow.inputView.GetInputText ())) {
				button.SetSelected (true);
				// The L button is disabled while the pressed animation runs and re-enabled in its
				// completion callback.
				_menuUI._pageControl.LButton ().SetUserInteractionEnabled (false);

				string message;
				// The two rename boot types get a different confirmation message from new
				// creation.
				if (_bootType == CharacterCreateType.PlayerRename || _bootType == CharacterCreateType.PartnerRename) {
					message = _message.GetMessage (58);
				} else {
					message = _message.GetMessage (31);
				}
				_menuUI._alert.SetNoYes (message, _message.GetMessage (34), new LegacyUIAlertAction.Callback (OnClickAlertCreateNo) , _message.GetMessage (33) , new LegacyUIAlertAction.Callback (OnClickAlertCreateYes));
				_menuUI._alert.Show (0.1f);
				_uiAnimationGroup.Play (0.1f, _uiAnimationList.CreateAnimationId (button), null, (float t, object param) => {
				}, (bool finished) => {
					button.SetSelected (false);
					_menuUI._pageControl.LButton ().SetUserInteractionEnabled (true);
				});

				_playSEId = 1004;
			} else {
				_menuUI._alert.SetOK (_commonMessage.GetMessage (151), _message.GetMessage (30), (LegacyUIAlertAction sender) => {
					_menuUI._alert.Hide ();
					_playSEId = 1004;
				});
				_menuUI._alert.Show (0.1f);
			}
		}

		private void OnClickFinalConfirmOK(LegacyUIView sender, PointerEventData e) {
			SelectFinalConfirmOK ();
		}

		private void SelectFinalConfirmOK() {
			// Same confirmation flow as a passed name check, always with the creation message.
			LegacyUIButton button = _menuUI._finalConfirmWindow;
			button.SetSelected (true);
			_menuUI._pageControl.LButton ().SetUserInteractionEnabled (false);

			_menuUI._alert.SetNoYes (_message.GetMessage (31), _message.GetMessage (34), new LegacyUIAlertAction.Callback (OnClickAlertCreateNo) , _message.GetMessage (33) , new LegacyUIAlertAction.Callback (OnClickAlertCreateYes));
			_menuUI._alert.Show (0.1f);
			_uiAnimationGroup.Play (0.1f, _uiAnimationList.CreateAnimationId (button), null, (float t, object param) => {
			}, (bool finished) => {
				button.SetSelected (false);
				_menuUI._pageControl.LButton ().SetUserInteractionEnabled (true);
			});

			_playSEId = 1004;
		}

		private void OnClickAlertCreateYes(LegacyUIAlertAction sender) {
			_playSEId = 2001;
			_menuUI._alert.Hide ();
			// Data is saved before the transition to the Change state, so that state starts from
			// saved data.
			SaveCharacterData ();
			_stateMachine.Transition ((int)CharacterCreate.State.Change);
		}

		private void OnClickAlertCreateNo(LegacyUIAlertAction sender) {
			_playSEId = 1001;
			_menuUI._alert.Hide ();
		}

		private void OnValueChangedHairAdjust(LegacyUISlider sender) {
			LegacyUISlider slider = sender;
			int index = slider.GetViewTag ();
			float value = slider.GetValue ();
			SelectHairAdjust (index, value);
			_menuUI._hairAdjustWindow.sliders [index].SetValueText (value);
		}

		/// <summary>
		/// The slider index is passed straight through to the model, one adjust value per slider.
		/// </summary>
		private void SelectHairAdjust(int index, float value) {
			_playSEId = 1003;

			_editModel.SetHairAdjust (index, value);

			_menuUI._hairAdjustWindow.SetSelectIndex (index);

			UpdateEnabledRestoreButton ();
		}

		private void OnClickHairAdjustRestore(LegacyUIView sender, PointerEventData e) {
			// Only the slider positions are reset here; nothing in this method writes to
			// _editModel directly.
			for (int i = 0; i < _menuUI._hairAdjustWindow.sliders.Length; ++i) {
				_menuUI._hairAdjustWindow.sliders [i].slider.SetValue (_currentAvatarData.hairAdjusts [i]);
			}
			_playSEId = 1004;
		}

		private void OnValueChangedNoseAdjust(LegacyUISlider sender) {
			LegacyUISlider slider = sender;
			int index = slider.GetViewTag ();
			float value = slider.GetValue ();
			SelectNoseAdjust (index, value);
			_menuUI._noseAdjustWindow.sliders [index].SetValueText (value);
		}

		private void SelectNoseAdjust(int index, float value) {
			_playSEId = 1003;

			// Indices 0 and 1 map to size and position; other indices only move the selection.
			// Either change marks the face of the gender currently selected in the gender window
			// as customised, but only in Detail1 mode.
			if (index == 0) {
				_editModel.SetNoseSize (value);
				if (_mode == CharacterCreateMode.Detail1) {
					_firstFaceCustomize [_menuUI._genderWindow.GetSelectIndex ()] = true;
				}
			} else if (index == 1) {
				_editModel.SetNosePosition (value);
				if (_mode == CharacterCreateMode.Detail1) {
					_firstFaceCustomize [_menuUI._genderWindow.GetSelectIndex ()] = true;
				}
			}

			_menuUI._noseAdjustWindow.SetSelectIndex (index);

			UpdateEnabledRestoreButton ();
		}

		private void OnClickNoseAdjustRestore(LegacyUIView sender, PointerEventData e) {
			// Slider 0 takes the saved nose size and slider 1 the saved nose position, mirroring
			// the index mapping in SelectNoseAdjust.
			_menuUI._noseAdjustWindow.sliders [0].slider.SetValue (_currentAvatarData.noseSize);
			_menuUI._noseAdjustWindow.sliders [1].slider.SetValue (_currentAvatarData.nosePosition);
			_playSEId = 1004;
		}

		private void OnValueChangedNoseShape(LegacyUISlider sender) {
			LegacyUISlider slider = sender;
			int index = slider.GetViewTag ();
			float value = slider.GetValue ();
			SelectNoseShape (index, value);
			_menuUI._noseShapeWindow.sliders [index].SetValueText (value);
		}

		private void SelectNoseShape(int index, float value) {
			_playSEId = 1003;

			// Unlike the nose adjust sliders, shape changes never set _firstFaceCustomize.
			_editModel.SetNoseShape (index, value);

			_menuUI._noseShapeWindow.SetSelectIndex (index);

			UpdateEnabledRestoreButton ();
		}

		private void OnClickNoseShapeRestore(LegacyUIView sender, PointerEventData e) {
			for (int i = 0; i < _menuUI._noseShapeWindow.sliders.Length; ++i) {
				_menuUI._noseShapeWindow.sliders [i].slider.SetValue (_currentAvatarData.noseShapes [i]);
			}
			_playSEId = 1004;
		}

		private void OnValueChangedMouthAdjust(LegacyUISlider sender) {
			LegacyUISlider slider = sender;
			int index = slider.GetViewTag ();
			float value = slider.GetValue ();
			SelectMouthAdjust (index, value);
			_menuUI._mouthAdjustWindow.sliders [index].SetValueText (value);
		}

		private void SelectMouthAdjust(int index, float value) {
			_playSEId = 1003;

			// Only a change to mouth position, in Detail2 mode, marks the face as customised;
			// width changes do not.
			if (index == 0) {
				_editModel.SetMouthWidthSize (value);
			} else if (index == 1) {
				_editModel.SetMouthPosition (value);
				if (_mode == CharacterCreateMode.Detail2) {
					_firstFaceCustomize [_menuUI._genderWindow.GetSelectIndex ()] = true;
				}
			}

			_menuUI._mouthAdjustWindow.SetSelectIndex (index);

			UpdateEnabledRestoreButton ();
		}

		private void OnClickMouthAdjustRestore(LegacyUIView sender, PointerEventData e) {
			_menuUI._mouthAdjustWindow.sliders [0].slider.SetValue (_currentAvatarData.mouthWidthSize);
			_menuUI._mouthAdjustWindow.sliders [1].slider.SetValue (_currentAvatarData.mouthPosition);
			_playSEId = 1004;
		}

		private void OnValueChangedEyeSize(LegacyUISlider sender) {
			LegacyUISlider slider = sender;
			int index = slider.GetViewTag ();
			float value = slider.GetValue ();
			SelectEyeSize (index, value);
			_menuUI._eyeSizeWindow.sliders [index].SetValueText (value);
		}

		private void SelectEyeSize(int index, float value) {
			_playSEId = 1003;

			// Only a change to eye height, in Detail2 mode, marks the face as customised; width
			// changes do not.
			if (index == 0) {
				_editModel.SetEyeHeightSize (value);
				if (_mode == CharacterCreateMode.Detail2) {
					_firstFaceCustomize [_menuUI._genderWindow.GetSelectIndex ()] = true;
				}
			} else if (index == 1) {
				_editModel.SetEyeWidthSize (value);
			}

			_menuUI._eyeSizeWindow.SetSelectIndex (index);

			UpdateEnabledRestoreButton ();
		}

		private void OnClickEyeSizeRestore(LegacyUIView sender, PointerEventData e) {
			_menuUI._eyeSizeWindow.sliders [0].slider.SetValue (_currentAvatarData.eyeHeightSize);
			_menuUI._eyeSizeWindow.sliders [1].slider.SetValue (_currentAvatarData.eyeWidthSize);
			_playSEId = 1004;
		}

		private void OnValueChangedEyePosition(LegacyUISquareSlider sender) {
			LegacyUISquareSlider slider = sender;
			Vector2 value = slider.GetValue ();
			_playSEId = 1003;

			// The square slider's x drives eye distance and y eye height; both go to the model on
			// every move.
			_editModel.SetEyeDistance (value.x);
			_editModel.SetEyeHeight (value.y);
			if (_mode == CharacterCreateMode.Detail2) {
				_firstFaceCustomize [_menuUI._genderWindow.GetSelectIndex ()] = true;
			}

			UpdateEnabledRestoreButton ();
			// The display takes the values as (y, x), the reverse of the slider's order.
			_menuUI._bodyShapeDisplay.SetContent (value.y, value.x);
		}

		private void OnClickEyePositionRestore(LegacyUIView sender, PointerEventData e) {
			// The Vector2 is built as (distance, height) to match the x and y roles in
			// OnValueChangedEyePosition.
			_menuUI._eyePositionWindow.slider.SetValue (new Vector2 (_currentAvatarData.eyeDistance, _currentAvatarData.eyeHeight));
			_playSEId = 1004;
		}

		private void OnValueChangedEyebrowShape(LegacyUISlider sender) {
			LegacyUISlider slider = sender;
			int index = slider.GetViewTag ();
			float value = slider.GetValue ();
			SelectEyebrowShape (index, value);
			_menuUI._eyebrowShapeWindow.sliders [index].SetValueText (value);
		}

		private void SelectEyebrowShape(int index, float value) {
			_playSEId = 1003;

			_editModel.SetEyebrowShape (index, value);

			_menuUI._eyebrowShapeWindow.SetSelectIndex (index);

			UpdateEnabledRestoreButton ();
		}

		private void OnClickEyebrowShapeRestore(LegacyUIView sender, PointerEventData e) {
			for (int i = 0; i < _menuUI._eyebrowShapeWindow.sliders.Length; ++i) {
				_menuUI._eyebrowShapeWindow.sliders [i].slider.SetValue (_currentAvatarData.eyebrowShapes [i]);
			}
			_playSEId = 1004;
		}

		private void OnValueChangedBreastSize(LegacyUISlider sender) {
			LegacyUISlider slider = sender;
			float value = slider.GetValue ();
			_playSEId = 1003;

			_editModel.SetBreastSize (value);

			UpdateEnabledRestoreButton ();
			_menuUI._breastSizeWindow.SetValueText (value);
		}

		private void OnClickBreastSizeRestore(LegacyUIView sender, PointerEventData e) {
			_menuUI._breastSizeWindow.slider.SetValue (_currentAvatarData.breastSize);
			_playSEId = 1004;
		}

		private void OnClickSimpleBreastSize(LegacyUIView sender, PointerEventData e) {
			SelectSimpleBreastSize (sender.GetViewTag ());
		}

		private void SelectSimpleBreastSize(int index) {
			if (!SelectButtons (_menuUI._simpleBreastSizeWindow, index)) {
				return;
			}

			CharacterCreateModel currentModel = _editModel.current;
			float fix;
			// Presets: 0 is the slider minimum, 1 is 0, 2 the maximum; any other index sets the
			// slider to the model's current breast size.
			if (index == 0) {
				fix = _menuUI._breastSizeWindow.slider.GetMin ();
			} else if (index == 1) {
				fix = 0f;
			} else if (index == 2) {
				fix = _menuUI._breastSizeWindow.slider.GetMax ();
			} else {
				fix = currentModel.custom.topModule.GetBreastSize ();
			}
			_menuUI._breastSizeWindow.slider.SetValue (fix);

			_menuUI._simpleBreastSizeWindow.SetSelectIndex (index);

			_playSEId = 1004;
		}

		/// <summary>
		/// Reverse of SelectSimpleBreastSize using exact equality. The minimum is tested first, so
		/// with a range starting at 0 a value of 0 picks index 0; any value matching no preset
		/// gives -1 and clears every button.
		/// </summary>
		private void StartSelectSimpleBreastSize() {
			LegacyUISlider slider = _menuUI._breastSizeWindow.slider;
			float value = slider.GetValue ();
			int index = -1;
			if (value == slider.GetMin ()) {
				index = 0;
			} else if (value == 0f) {
				index = 1;
			} else if (value == slider.GetMax ()) {
				index = 2;
			}

			if (!SelectButtons (_menuUI._simpleBreastSizeWindow, index)) {
				return;
			}

			_menuUI._simpleBreastSizeWindow.SetSelectIndex (index);
		}

		private void OnValueChangedMuscleMass(LegacyUISlider sender) {
			LegacyUISlider slider = sender;
			float value = slider.GetValue ();
			_playSEId = 1003;

			_editModel.SetMuscleMass (value);

			UpdateEnabledRestoreButton ();
			_menuUI._muscleMassWindow.SetValueText (value);
		}

		private void OnClickMuscleMassRestore(LegacyUIView sender, PointerEventData e) {
			_menuUI._muscleMassWindow.slider.SetValue (_currentAvatarData.muscleMass);
			_playSEId = 1004;
		}

		private void OnClickSimpleMuscleMass(LegacyUIView sender, PointerEventData e) {
			SelectSimpleMuscleMass (sender.GetViewTag ());
		}

		private void SelectSimpleMuscleMass(int index) {
			if (!SelectButtons (_menuUI._simpleMuscleMassWindow, index)) {
				return;
			}

			CharacterCreateModel currentModel = _editModel.current;
			float fix;
			// Same preset mapping as breast size: minimum, 0, maximum, or the model's current
			// muscle mass.
			if (index == 0) {
				fix = _menuUI._muscleMassWindow.slider.GetMin ();
			} else if (index == 1) {
				fix = 0f;
			} else if (index == 2) {
				fix = _menuUI._muscleMassWindow.slider.GetMax ();
			} else {
				fix = currentModel.custom.GetMuscleMass ();
			}
			_menuUI._muscleMassWindow.slider.SetValue (fix);

			_menuUI._simpleMuscleMassWindow.SetSelectIndex (index);

			_playSEId = 1004;
		}

		private void StartSelectSimpleMuscleMass() {
			LegacyUISlider slider = _menuUI._muscleMassWindow.slider;
			float value = slider.GetValue ();
			int index = -1;
			// Exact comparison; for a range of -1 to 1, a value of 0 maps to 1 and 0.3 maps to -1,
			// clearing the highlight.
			if (value == slider.GetMin ()) {
				index = 0;
			} else if (value == 0f) {
				index = 1;
			} else if (value == slider.GetMax ()) {
				index = 2;
			}

			if (!SelectButtons (_menuUI._simpleMuscleMassWindow, index)) {
				return;
			}

			_menuUI._simpleMuscleMassWindow.SetSelectIndex (index);
		}

		private void OnValueChangedAge(LegacyUISlider sender) {
			LegacyUISlider slider = sender;
			float value = slider.GetValue ();
			_playSEId = 1003;

			_editModel.SetAge (value);
			// The body shape preview reads the age back from the base model and the weight and
			// height from the shape slider, truncated to int, so 2.9 shows as 2.
			_menuUI._bodyShapeDisplay.SetBodyShape ((GenderType)_menuUI._genderWindow.GetSelectIndex (), _editModel.baseModel.custom.GetAge(), (int)_menuUI._shapeWindow.slider.GetValue ().x, (int)_menuUI._shapeWindow.slider.GetValue ().y);

			// Keeps the age preset buttons in step with slider drags, which SelectSimpleAge does
			// not do by itself.
			StartSelectSimpleAge ();

			// NeedScale is only requested while Age mode is active.
			if (_mode == CharacterCreateMode.Age) {
				_editModel.current.NeedScale ();
			}

			UpdateEnabledRestoreButton ();
			_menuUI._ageWindow.SetValueText (value);
		}

		private void OnClickAgeExchange(LegacyUIView sender, PointerEventData e) {
			OutRightPanel (_currentAgeWindow,true);
			if (_currentAgeWindow != _menuUI._ageWindow) {
				_currentAgeWindow = _menuUI._ageWindow;
			} else {
				_currentAgeWindow = _menuUI._simpleAgeWindow;
			}
			InRightPanel (_currentAgeWindow,true);
			_playSEId = 1004;
		}

		private void OnClickAgeRestore(LegacyUIView sender, PointerEventData e) {
			_menuUI._ageWindow.slider.SetValue (_currentAvatarData.age);
			_playSEId = 1004;
		}

		private void OnClickSimpleAge(LegacyUIView sender, PointerEventData e) {
			SelectSimpleAge (sender.GetViewTag ());
		}

		private void SelectSimpleAge(int index) {
			if (!SelectButtons (_menuUI._simpleAgeWindow, index)) {
				return;
			}

			CharacterCreateModel currentModel = _editModel.current;
			float fix;
			// Presets: minimum, 0, maximum, or the model's current age for any other index.
			// Setting the slider here also feeds OnValueChangedAge whenever the slider reports the
			// change.
			if (index == 0) {
				fix = _menuUI._ageWindow.slider.GetMin ();
			} else if (index == 1) {
				fix = 0f;
			} else if (index == 2) {
				fix = _menuUI._ageWindow.slider.GetMax ();
			} else {
				fix = currentModel.custom.GetAge ();
			}
			_menuUI._ageWindow.slider.SetValue (fix);

			_menuUI._simpleAgeWindow.SetSelectIndex (index);

			_playSEId = 1004;
		}

		private void StartSelectSimpleAge() {
			LegacyUISlider slider = _menuUI._ageWindow.slider;
			float value = slider.GetValue ();
			int index = -1;
			if (value == slider.GetMin ()) {
				index = 0;
			} else if (value == 0f) {
				index = 1;
			} else if (value == slider.GetMax ()) {
				index = 2;
			}

			if (!SelectButtons (_menuUI._simpleAgeWindow, index)) {
				return;
			}

			_menuUI._simpleAgeWindow.SetSelectIndex (index);
		}

		/// <summary>
		/// x is weight and y height, as the restore handler's Vector2 order shows; both are
		/// truncated to int for the preview.
		/// </summary>
		private void OnValueChangedShape(LegacyUISquareSlider sender) {
			LegacyUISquareSlider slider = sender;
			Vector2 value = slider.GetValue ();
			_playSEId = 1003;

			_editModel.SetShape (value);
			_menuUI._bodyShapeDisplay.SetBodyShape ((GenderType)_menuUI._genderWindow.GetSelectIndex (), _editModel.baseModel.custom.GetAge(), (int)value.x, (int)value.y);

			// NeedScale is only requested while Shape mode is active.
			if (_mode == CharacterCreateMode.Shape) {
				_editModel.current.NeedScale ();
			}

			UpdateEnabledRestoreButton ();
		}

		private void OnClickShapeRestore(LegacyUIView sender, PointerEventData e) {
			// Built as (weight, height) to match the slider's x and y axes.
			_menuUI._shapeWindow.slider.SetValue (new Vector2 (_currentAvatarData.weight, _currentAvatarData.height));
			_playSEId = 1004;
		}
	}
}
