/*
 * Handles the character-creation screen's input: taps, drags and pad input on the 3D model, and
 * clicks or slider changes in the gender, preset, mode, face, hair and colour menus. Each handler
 * updates the menu widgets and the models held in _editModel, _baseModels or _currentPresetModels,
 * and most finish by setting _playSEId and calling UpdateEnabledRestoreButton. Colours live in two
 * forms: detailed HSV-plus-alpha slider windows and simple swatch windows, and "exchange" buttons
 * slide one out of the right panel and the other in. Preset reload keeps a per-gender history in
 * _presetReloadDatas so that a later reload can restore an earlier set.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Briletro
{
	public partial class CharacterCreateMain : IScene
	{
		/// <summary>
		/// Casts a ray from the character camera through the tap point and tests it only against
		/// the collider of the current edit model, so taps that miss it do nothing. The ray length
		/// is the distance between the near and far clip planes.
		/// </summary>
		private void OnTapModel(LegacyUIGestureRecognizer sender, LegacyUITapEvent e)
		{
			var mainCamera = _charaCamera.GetCamera();
			var ray = mainCamera.ScreenPointToRay(e.position);
			var raycastDistance = mainCamera.farClipPlane - mainCamera.nearClipPlane;
			RaycastHit hit;
			var model = _editModel.current;
			var collider = model.GetTransform().GetComponent<Collider>();
			if (collider.Raycast(ray, out hit, raycastDistance))
			{
				this.PlayRandomEmotion(model);
			}
		}

		/// <summary>
		/// Starts at most one emotion command per model: while model.command is still set, further
		/// requests are ignored. The command is both queued in _commandContainer and stored on the
		/// model, which is what makes the guard work.
		/// </summary>
		private void PlayRandomEmotion(CharacterCreateModel model)
		{
			if (model.command != null) return;
			ICommand command = new CharacterCreatePlayEmotionCommand(model);
			_commandContainer.Add(command);
			model.command = command;
		}
		
		/// <summary>
		/// Touch drags and the right analog stick share RotateModel, so both spin the model at the
		/// same rate per unit of input.
		/// </summary>
		private void OnDragModel(LegacyUIGestureRecognizer sender, LegacyUIDragEvent e)
		{
			this.RotateModel(e.delta);
		}

		private void OnDragModelFromPad()
		{
			PadData pad = InputManager.GetPad(0);
			this.RotateModel(pad.analogRight);
		}

		/// <summary>
		/// Only the horizontal part of the input is used, and only the yaw changes. For example, a
		/// delta.x of 40 lowers the Y angle by 10 degrees. The new rotation is read from the
		/// current model but written to both the base and the preset model, so switching between
		/// them keeps the same facing.
		/// </summary>
		private void RotateModel(Vector2 delta)
		{
			var model = _editModel.current;
		    Vector3 euler = model.GetRotation().eulerAngles;
		    euler.y -= delta.x * 0.25f;
			Quaternion quaternion = Quaternion.Euler(euler);
			_editModel.baseModel.SetRotation(quaternion);
			_editModel.presetModel.SetRotation(quaternion);
		}

		private void OnClickGender(LegacyUIView sender, PointerEventData e)
		{
			SelectGender(sender.GetViewTag());
		}

		/// <summary>
		/// The emotion plays before the early return, so tapping the gender that is already chosen
		/// still animates it without reselecting anything.
		/// </summary>
		private void SelectGender(int index)
		{
			this.PlayRandomEmotion(_baseModels[index]);
			if (_menuUI._genderWindow.GetSelectIndex() == index) return;
			// 性別の選択
			for (int i = 0; i < _menuUI._genderWindow.buttons.Length; i++)
			{
				// Button i and _baseModels[i] are handled as a pair. The pair whose button view
				// tag equals index becomes Selected and enables the right page button; every other
				// pair becomes Deselected.
				var button = _menuUI._genderWindow.buttons[i];
				var model = _baseModels[i];
				if (index != button.GetViewTag())
				{
					button.SetSelected(false);
					model.state = CharacterCreateModel.ControlState.Deselected;
				}
				else
				{
					button.SetSelected(true);
					model.state = CharacterCreateModel.ControlState.Selected;
					this._menuUI._pageControl.RButton().SetEnabled(true);
				}
			}
			_menuUI._genderWindow.SetSelectIndex(index);
			this._playSEId = 1004;
			// The index is cast straight to GenderType, so button tags must follow that enum's
			// order. The root position is updated before MoveGenderModel runs.
			SetGender((GenderType)index);
			_stateMachine.GetCurrentState().UpdateRootPosition(this);
			this.MoveGenderModel();
		}

		private void OnClickPreset(LegacyUIView sender, PointerEventData e)
		{
			SelectPreset(sender.GetViewTag());
		}

		/// <summary>
		/// Only the Age and the three Detail modes have an exchange action; any other mode ignores
		/// the click.
		/// </summary>
		private void OnClickExchange(LegacyUIView sender, PointerEventData e)
		{
			switch (_mode)
			{
			case CharacterCreateMode.Age:
				OnClickAgeExchange(sender, e);
				break;
			case CharacterCreateMode.Detail:
				OnClickDetailExchange(sender, e);
				break;
			case CharacterCreateMode.Detail1:
				OnClickDetail1Exchange(sender, e);
				break;
			case CharacterCreateMode.Detail2:
				OnClickDetail2Exchange(sender, e);
				break;
			default:
				break;
			}
		}

		/// <summary>
		/// Inside each Detail mode, the entry selected in that mode's window chooses which
		/// swatch/slider pair to swap. Entries without a colour pair fall through to the default
		/// and do nothing.
		/// </summary>
		private void OnClickDetailExchange(LegacyUIView sender, PointerEventData e)
		{
			switch ((CharacterCreateDetailMode)this._menuUI._detailWindow.GetSelectIndex())
			{
			case CharacterCreateDetailMode.HairColor:
				OnClickHairColorExchange(sender, e);
				break;
			case CharacterCreateDetailMode.EyeColor:
				OnClickEyeColorExchange(sender, e);
				break;
			case CharacterCreateDetailMode.SkinColor:
				OnClickSkinColorExchange(sender, e);
				break;
			default:
				break;
			}
		}

		private void OnClickDetail1Exchange(LegacyUIView sender, PointerEventData e)
		{
			switch ((CharacterCreateDetail1Mode)this._menuUI._detail1Window.GetSelectIndex())
			{
			case CharacterCreateDetail1Mode.HairSubColor:
				OnClickHairSubColorExchange(sender, e);
				break;
			case CharacterCreateDetail1Mode.HairShadeAddColor:
				OnClickHairShadeAddColorExchange(sender, e);
				break;
			default:
				break;
			}
		}

		private void OnClickDetail2Exchange(LegacyUIView sender, PointerEventData e)
		{
			switch ((CharacterCreateDetail2Mode)this._menuUI._detail2Window.GetSelectIndex())
			{
			case CharacterCreateDetail2Mode.EyebrowColor:
				OnClickEyebrowColorExchange(sender, e);		
				break;
			default:
				break;
			}
		}

		/// <summary>
		/// Passes the restore to the handler for the current mode, then disables the restore button
		/// in every case, including modes the switch does not handle.
		/// </summary>
		private void OnClickRestore(LegacyUIView sender, PointerEventData e)
		{
			switch (_mode)
			{
			case CharacterCreateMode.Preset:
				OnClickPresetRestore(sender, e);
				break;
			case CharacterCreateMode.Age:
				OnClickAgeRestore(sender, e);
				break;
			case CharacterCreateMode.Shape:
				OnClickShapeRestore(sender, e);
				break;
			case CharacterCreateMode.Hair:
				OnClickHairRestore(sender, e);
				break;
			case CharacterCreateMode.Face:
				OnClickFaceRestore(sender, e);
				break;
			case CharacterCreateMode.Detail:
				OnClickDetailRestore(sender, e);
				break;
			case CharacterCreateMode.Detail1:
				OnClickDetail1Restore(sender, e);
				break;
			case CharacterCreateMode.Detail2:
				OnClickDetail2Restore(sender, e);
				break;
			default:
				break;
			}
			this._menuUI._restoreButton.SetEnabled(false);
		}

		/// <summary>
		/// Toggles odd-eye mode. Turning it off copies each left-eye slider value into the matching
		/// right-eye slider and applies it, so both eyes end up with the left colour. It then
		/// switches the panel back to the left eye. The toggle button is tinted yellow with the
		/// constant's alpha while odd-eye is on, its title comes from message 59 or 60, and the
		/// left/right side buttons are shown only while it is on.
		/// </summary>
		private void OnClickOddEyeEnable(LegacyUIView sender, PointerEventData e)
		{
			Color buttonColor;
			int stringId;
			if (this._oddEyeOn)
			{
				// right == left
				buttonColor = CharacterCreateConstant.alphaButtonColor;
				stringId = 59;
				this._oddEyeOn = false;
				for (int i = 0; i < this._menuUI._rightEyeColorWindow.sliders.Length; i++)
				{
					float value = this._menuUI._leftEyeColorWindow.sliders[i].slider.GetValue();
					this._menuUI._rightEyeColorWindow.sliders[i].slider.SetValue(value);
					this.SelectRightEyeColor(i, value);
				}
				SelectLeftSideOddEye();
			}
			else
			{
				buttonColor = new Color(1.0f, 1.0f, 0.0f, CharacterCreateConstant.alphaButtonColor.a);
				stringId = 60;
				this._oddEyeOn = true;
			}
			this._menuUI._oddEyeOnOffButton.SetBackgroundColor(buttonColor, LegacyUIControlState.Normal);
			this._menuUI._oddEyeOnOffButton.SetTitle(_message.GetMessage(stringId), LegacyUIControlState.Normal);
			this._menuUI._leftSideOddEyeButton.gameObject.SetActive(this._oddEyeOn);
			this._menuUI._rightSideOddEyeButton.gameObject.SetActive(this._oddEyeOn);
			this._playSEId = 1004;
		}

		private void OnClickLeftSideOddEye(LegacyUIView sender, PointerEventData e)
		{
			this.SelectLeftSideOddEye();
		}

		/// <summary>
		/// Does nothing visible unless the right eye's panel is showing. Otherwise it slides that
		/// panel out and brings in the left-eye panel of the same kind, detailed or simple, then
		/// moves the yellow highlight to the left side button. _playSEId is set in both cases.
		/// </summary>
		private void SelectLeftSideOddEye()
		{
			if (IsRightEyeSelected())
			{
				// right out -> left in
				OutRightPanel(this._currentEyeColorWindow, true);
				if (this._currentEyeColorWindow == this._menuUI._rightEyeColorWindow)
				{
					this._currentEyeColorWindow = this._menuUI._leftEyeColorWindow;
				}
				else if (this._currentEyeColorWindow == this._menuUI._simpleRightEyeColorWindow)
				{
					this._currentEyeColorWindow = this._menuUI._simpleLeftEyeColorWindow;
				}
				InRightPanel(this._currentEyeColorWindow, true);
				this._menuUI._leftSideOddEyeButton.SetBackgroundColor(new Color(1.0f, 1.0f, 0.0f, CharacterCreateConstant.alphaButtonColor.a), LegacyUIControlState.Normal);
				this._menuUI._rightSideOddEyeButton.SetBackgroundColor(CharacterCreateConstant.alphaButtonColor, LegacyUIControlState.Normal);
			}
			this._playSEId = 1004;
		}

		private void OnClickRightSideOddEye(LegacyUIView sender, PointerEventData e)
		{
			this.SelectRightSideOddEye();
		}

		/// <summary>
		/// Mirror of SelectLeftSideOddEye: it acts only when the left eye's panel is showing and
		/// swaps it for the right-eye panel of the same kind.
		/// </summary>
		private void SelectRightSideOddEye()
		{
			if (IsLeftEyeSelected())
			{
				// left out -> right in
				OutRightPanel(this._currentEyeColorWindow, true);
				if (this._currentEyeColorWindow == this._menuUI._leftEyeColorWindow)
				{
					this._currentEyeColorWindow = this._menuUI._rightEyeColorWindow;
				}
				else if (this._currentEyeColorWindow == this._menuUI._simpleLeftEyeColorWindow)
				{
					this._currentEyeColorWindow = this._menuUI._simpleRightEyeColorWindow;
				}
				InRightPanel(this._currentEyeColorWindow, true);
				this._menuUI._leftSideOddEyeButton.SetBackgroundColor(CharacterCreateConstant.alphaButtonColor, LegacyUIControlState.Normal);
				this._menuUI._rightSideOddEyeButton.SetBackgroundColor(new Color(1.0f, 1.0f, 0.0f, CharacterCreateConstant.alphaButtonColor.a), LegacyUIControlState.Normal);
			}
			this._playSEId = 1004;
		}

		/// <summary>
		/// Detail restore also covers BreastSize, which has no exchange pair, so the restore and
		/// exchange switches list different entries.
		/// </summary>
		private void OnClickDetailRestore(LegacyUIView sender, PointerEventData e)
		{
			switch ((CharacterCreateDetailMode)this._menuUI._detailWindow.GetSelectIndex())
			{
			case CharacterCreateDetailMode.HairColor:
				OnClickHairColorRestore(sender, e);
				break;
			case CharacterCreateDetailMode.EyeColor:
				OnClickEyeColorRestore(sender, e);
				break;
			case CharacterCreateDetailMode.SkinColor:
				OnClickSkinColorRestore(sender, e);
				break;
			case CharacterCreateDetailMode.BreastSize:
				OnClickBreastSizeRestore(sender, e);
				break;
			default:
				break;
			}
		}

		private void OnClickDetail1Restore(LegacyUIView sender, PointerEventData e)
		{
			switch ((CharacterCreateDetail1Mode)this._menuUI._detail1Window.GetSelectIndex())
			{
			case CharacterCreateDetail1Mode.HairSubColor:
				OnClickHairSubColorRestore(sender, e);
				break;
			case CharacterCreateDetail1Mode.HairShadeAddColor:
				OnClickHairShadeAddColorRestore(sender, e);
				break;
			case CharacterCreateDetail1Mode.HairAdjust:
				OnClickHairAdjustRestore(sender, e);
				break;
			case CharacterCreateDetail1Mode.NoseAdjust:
				OnClickNoseAdjustRestore(sender, e);
				break;
			case CharacterCreateDetail1Mode.NoseShape:
				OnClickNoseShapeRestore(sender, e);
				break;
			default:
				break;
			}
		}

		private void OnClickDetail2Restore(LegacyUIView sender, PointerEventData e)
		{
			switch ((CharacterCreateDetail2Mode)this._menuUI._detail2Window.GetSelectIndex())
			{
			case CharacterCreateDetail2Mode.EyeSize:
				OnClickEyeSizeRestore(sender, e);
				break;
			case CharacterCreateDetail2Mode.EyePosition:
				OnClickEyePositionRestore(sender, e);
				break;
			case CharacterCreateDetail2Mode.EyebrowColor:
				OnClickEyebrowColorRestore(sender, e);
				break;
			case CharacterCreateDetail2Mode.EyebrowPosition:
				OnClickEyebrowShapeRestore(sender, e);
				break;
			case CharacterCreateDetail2Mode.MouthAdjust:
				OnClickMouthAdjustRestore(sender, e);
				break;
			default:
				break;
			}
		}

		/// <summary>
		/// Rebuilds the gender's default preset set. avatarDatas is indexed by the gender window's
		/// selection, so index 0 takes the male data and 1 the female. Each of the three preset
		/// models is reloaded from its matching entry before the reload history is cleared.
		/// </summary>
		private void OnClickPresetRestore(LegacyUIView sender, PointerEventData e)
		{
			HumanAvatarData[][] avatarDatas = {_maleAvatarDatas, _femaleAvatarDatas};
			int selectedGenderIndex = this._menuUI._genderWindow.GetSelectIndex();
			CharacterCreatePresetReloadData presetReloadData = _presetReloadDatas[selectedGenderIndex];

			// 走ってるPresetを元に戻す
			for (int i = 0; i < 3; i++)
			{
				var model = _currentPresetModels[i];
				CharacterCreateUtil.PresetReloadForRestore(model, avatarDatas[selectedGenderIndex][i]);
			}

			// リロードデータをクリアする
			presetReloadData.Clear();

			// プリセットモデルの状態を初期化する
			for (int i = 0; i < 3; i++)
			{
				// Only the first three preset buttons belong to models; button 3 is the reload
				// button, handled separately below.
				var pbutton = _menuUI._presetWindow.buttons[i];
				var pmodel = _currentPresetModels[i];
				pbutton.SetSelected(false);
				pmodel.state = CharacterCreateModel.ControlState.Normal;
				pmodel.modelObject.NeedScale();
			}

			// リロードボタンのボタンイメージを戻す
			_menuUI._presetWindow.buttons[3].SetBackgroundImage(this._menuUI._presetReloadImage, LegacyUIControlState.Normal);

			// リロードボタンをクリックしないときの初期選択値に戻す
			_menuUI._presetWindow.SetSelectIndex(-1);

			// 決定ボタンを消す
			_menuUI._pageControl.RButton().SetEnabled(false);	

			// The root position is updated before MovePresetModel, matching the order used when a
			// preset is selected.
			this._playSEId = 1001;

			_stateMachine.GetCurrentState().UpdateRootPosition(this);
			this.MovePresetModel();
		}

		/// <summary>
		/// Index 3 is the reload button and skips the selection loop. In that case SetPreset still
		/// receives 3, and the movement and restore-button updates run just as they do after a
		/// normal selection.
		/// </summary>
		private void SelectPreset(int index)
		{
			if (index == 3)
			{
				PresetReload(index);
			}
			else
			{
				// As with gender, the emotion plays before the check, so tapping the current
				// preset animates it without reselecting it.
				this.PlayRandomEmotion(_currentPresetModels[index]);
				if (_menuUI._presetWindow.GetSelectIndex() == index)
				{
					return;
				}
				// プリセットの選択
				for (int i = 0; i < 3; i++)
				{
					var button = _menuUI._presetWindow.buttons[i];
					var model = _currentPresetModels[i];
					if (index != button.GetViewTag())
					{
						button.SetSelected(false);
						model.state = CharacterCreateModel.ControlState.Deselected;
					}
					else
					{
						button.SetSelected(true);
						model.state = CharacterCreateModel.ControlState.Selected;
						this._menuUI._pageControl.RButton().SetEnabled(true);
					}
				}
			}
			this._playSEId = 1004;
			SetPreset(index);
			_stateMachine.GetCurrentState().UpdateRootPosition(this);
			this.MovePresetModel();
			UpdateEnabledRestoreButton();
		}

		/// <summary>
		/// Has three branches. With a preset model selected, it logs the current set and rerolls
		/// the other two. With nothing selected and no history, it randomises all three. With
		/// nothing selected but history present, it reapplies the latest logged set and pops it.
		/// </summary>
		private void PresetReload(int index)
		{
			int selectedGenderIndex = this._menuUI._genderWindow.GetSelectIndex();
			CharacterCreatePresetReloadData presetReloadData = _presetReloadDatas[selectedGenderIndex];
			int selected = this._menuUI._presetWindow.GetSelectIndex();
			// 値が存在する場合
			if (selected != -1 && selected < 3)
			{
				// Every model's current avatar is stored in the log before any model is rerolled,
				// so the log records the set as it was before this reload. presetReloadAvatar is
				// built from the selected model and drives the rerolls of the other two.
				CharacterCreatePresetLog presetLog = presetReloadData.GetFirstLog(0);
				HumanAvatarData presetReloadAvatar = new HumanAvatarData();
				CharacterCreateUtil.CreatePresetReloadAvatarData(presetReloadData, _currentPresetModels[selected], presetReloadAvatar);
				// リロードデータ入れておく
				for (int i = 0; i < 3; i++)
				{
					CharacterCreateModel model = _currentPresetModels[i];
					CharacterCreateUtil.StorePresetLogAvatarData(model, presetLog.avatarDatas[i]);
					// 選択中のプリセットじゃないなら
                    if (i == selected) continue;
                    CharacterCreateUtil.PresetReloadForRandomReloadCount0(this._menuUI, model, presetReloadAvatar);
                    
				}

				//リロードログを作る
				presetLog.selectedIndex = selected;
				// The log's selectedIndex is written before Push, so the pushed entry records
				// which model was kept.
				presetReloadData.Push();
			}
			// リロードデータない場合
			else if(presetReloadData.IsEmpty())
			{
				// 選択モデル
				for (int i = 0; i < 1; i++)
				{
					// This loop covers only model 0, which is fully randomised. Models 1 and 2
					// instead get a random preset for the selected gender: index 0 means male, and
					// anything else means female.
					CharacterCreateModel model = _currentPresetModels[i];
					CharacterCreateUtil.PresetReloadForRandom(this._menuUI, model);
				}
				// その他モデル
				for (int i = 1; i < 3; i++)
				{
					CharacterCreateModel model = _currentPresetModels[i];
					HumanAvatarData presetData;
					if (selectedGenderIndex == 0)
					{
						presetData = _presetData.GetRandomPresetMale();
					}
					else
					{
						presetData = _presetData.GetRandomPresetFemale();
					}

					CharacterCreateUtil.PresetReloadForRandomPreset(model, presetData);
				}
				// IncRandom runs only on this first, history-free branch.
				presetReloadData.IncRandom();
			}
			else
			{
				// Index 0 of the newest log entry is reapplied to all three models, and the entry
				// is then removed, so repeated reloads step back through the history.
				CharacterCreatePresetLog presetLog = presetReloadData.GetLastLog(0);
				// リロードログを取り出してアバター反映
				for (int i = 0; i < 3; i++)
				{
					CharacterCreateModel model = _currentPresetModels[i];
					CharacterCreateUtil.PresetReloadForRandomLogPreset(model, presetLog.avatarDatas[i]);
				}
				presetReloadData.Pop();
			}
			// プリセットモデルの状態を初期化する
			for (int i = 0; i < 3; i++)
			{
				// Every branch ends with no preset highlighted and all three models in Normal
				// state. Clearing _prevPresetIndex makes any cached preset choice invalid after
				// the set changes.
				var pbutton = _menuUI._presetWindow.buttons[i];
				var pmodel = _currentPresetModels[i];
				pbutton.SetSelected(false);
				pmodel.state = CharacterCreateModel.ControlState.Normal;
				pmodel.modelObject.NeedScale();
			}
			// キャッシュしてた値を捨てる
			this._prevPresetIndex = -1;
		}

		private void OnClickModeSelect(LegacyUIView sender, PointerEventData e)
		{
			SelectModeSelect(sender.GetViewTag());
		}

		/// <summary>
		/// Unlike gender and preset, reselecting the current mode returns at once with no other
		/// effect. The new index is stored before SetPageDotMax is called.
		/// </summary>
		private void SelectModeSelect(int index)
		{
			if (_menuUI._modeSelectWindow.GetSelectIndex() == index) return;
			for (int i = 0; i < _menuUI._modeSelectWindow.buttons.Length; i++)
			{
				var button = _menuUI._modeSelectWindow.buttons[i];
				if (index != button.GetViewTag())
				{
					button.SetSelected(false);
				}
				else
				{
					button.SetSelected(true);
					this._menuUI._pageControl.RButton().SetEnabled(true);
				}
			}
			_menuUI._modeSelectWindow.SetSelectIndex(index);
			this.SetPageDotMax();
			this._playSEId = 1004;
		}

		private void OnClickFace(LegacyUIView sender, PointerEventData e)
		{
			this.SelectFace(sender.GetViewTag());
		}

		/// <summary>
		/// SelectScrollButtons returning false stops the change before the index or the model is
		/// touched. The face is written to _editModel first; the model is refreshed only if a
		/// current model exists, passing the negation of _firstFaceCustomize for the selected
		/// gender.
		/// </summary>
		private void SelectFace(int index)
		{
			if (!this.SelectScrollButtons(this._currentFaceWindow, index)) return;
			this._currentFaceWindow.SetSelectIndex(index);
			_editModel.SetFace(index);
			if (_editModel.current != null)
			{
				UpdateFace(_editModel.current, !this._firstFaceCustomize[_menuUI._genderWindow.GetSelectIndex()]);
			}
			this._playSEId = 1004;
			UpdateEnabledRestoreButton();
		}

		private void OnClickHair(LegacyUIView sender, PointerEventData e)
		{
			this.SelectHair(sender.GetViewTag());
		}

		/// <summary>
		/// Follows the same flow as SelectFace: the scroll buttons gate the change, the index and
		/// _editModel are updated, and then the current model is refreshed if there is one.
		/// </summary>
		private void SelectHair(int index)
		{
			if (!this.SelectScrollButtons(this._currentHairWindow, index)) return;
			this._currentHairWindow.SetSelectIndex(index);
			_editModel.SetHair(index);
			if (_editModel.current != null)
			{
				UpdateHair(_editModel.current);
			}
			this._playSEId = 1004;
			UpdateEnabledRestoreButton();
		}

		/// <summary>
		/// The slider's view tag is the colour component index. The colour is applied before the
		/// value label is updated.
		/// </summary>
		private void OnValueChangedHairColor(LegacyUISlider sender)
		{
			var slider = sender;
			var index = slider.GetViewTag();
			var value = slider.GetValue();
			this.SelectHairColor(index, value);
			this._menuUI._hairColorWindow.sliders[index].SetValueText(value);
		}

		/// <summary>
		/// SelectColorSlider combines this slider value with the window's other sliders into a
		/// colour, which goes to the edit model. SelectSimpleColorFromSliderColor then highlights
		/// the swatch that matches. During the match, swatch 0 is replaced by the avatar's
		/// configured hair colour and restored afterwards, because in the simple window swatch 0
		/// stands for that colour.
		/// </summary>
		private void SelectHairColor(int index, float value)
		{
			// HSV値をスライダーから選択
			Color color;
			SelectColorSlider(_menuUI._hairColorWindow, index, value, out color);
			// 色情報を反映
			_editModel.SetHairColor(color);
			// HSV値から選択してハイライトする
			Color[] simpleHairColors = CharacterCreateConstant.HairColors;
			// コンフィグの髪色を先頭に入れて設定する
			Color originColor = simpleHairColors[0];
			simpleHairColors[0] = (Color)_currentAvatarData.hairColor;
			SelectSimpleColorFromSliderColor(_menuUI._simpleHairColorWindow, simpleHairColors, ref color);
			simpleHairColors[0] = originColor;
			UpdateEnabledRestoreButton();
		}

		/// <summary>
		/// Swaps the detailed slider window and the simple swatch window. The old panel goes out
		/// before the new one is chosen and brought in. Any window other than the slider window
		/// counts as simple, so the next press shows the sliders.
		/// </summary>
		private void OnClickHairColorExchange(LegacyUIView sender, PointerEventData e)
		{
			// 元のを仕舞う
			OutRightPanel(this._currentHairColorWindow, true);
			// 入ってくる側を決める
			if (this._currentHairColorWindow != this._menuUI._hairColorWindow)
			{
				this._currentHairColorWindow = this._menuUI._hairColorWindow;
			}
			else
			{
				this._currentHairColorWindow = this._menuUI._simpleHairColorWindow;
			}
			InRightPanel(this._currentHairColorWindow, true);
			this._playSEId = 1004;
		}

		/// <summary>
		/// Going through SetHairColor moves the sliders as well, so the model, the slider positions
		/// and the swatch highlight all match the configured colour.
		/// </summary>
		private void OnClickHairColorRestore(LegacyUIView sender, PointerEventData e)
		{
			SetHairColor((Color)_currentAvatarData.hairColor);
			this._playSEId = 1004;
		}

		private void OnClickSimpleHairColor(LegacyUIView sender, PointerEventData e)
		{
			SelectSimpleHairColor(sender.GetViewTag());
		}

		/// <summary>
		/// Swatch 0 takes the avatar's configured colour and the other swatches come from the
		/// constant table. If SelectScrollButtons refuses the index, nothing changes.
		/// </summary>
		private void SelectSimpleHairColor(int index)
		{
			if (!this.SelectScrollButtons(this._menuUI._simpleHairColorWindow, index)) return;
			if (index == 0)
			{
				SetHairColor((Color)_currentAvatarData.hairColor);
			}
			else
			{
				SetHairColor(CharacterCreateConstant.HairColors[index]);
			}
			this._menuUI._simpleHairColorWindow.SetSelectIndex(index);
			this._playSEId = 1004;
		}

		/// <summary>
		/// GetHSV's r, g and b fields carry the HSV parts, and alpha is taken from the input
		/// colour. Each part is scaled by 360 for its slider; a value of 0.5 becomes 180.
		/// components has four entries, so the hair colour window may have at most four sliders.
		/// </summary>
		private void SetHairColor(Color color)
		{
			float[] components = new float[4];
			Color retHsv;
			ColorExtension.GetHSV(ref color, out retHsv);
			components[0] = retHsv.r;
			components[1] = retHsv.g;
			components[2] = retHsv.b;
			components[3] = color.a;
			for (int i = 0; i < this._menuUI._hairColorWindow.sliders.Length; i++)
			{
				float slider = components[i] * 360.0f;
				this._menuUI._hairColorWindow.sliders[i].slider.SetValue(slider);
				// Each slider is applied one at a time, so the edit model and the swatch highlight
				// are updated after every component; only the last pass sees the finished colour.
				this.SelectHairColor(i, slider);
			}
		}

		private void OnValueChangedHairSubColor(LegacyUISlider sender)
		{
			var slider = sender;
			var index = slider.GetViewTag();
			var value = slider.GetValue();
			this.SelectHairSubColor(index, value);
			this._menuUI._hairSubColorWindow.sliders[index].SetValueText(value);
		}

		/// <summary>
		/// Same flow as SelectHairColor, but for the sub colour. Swatch 0 is matched against the
		/// first entry of the avatar's hairSubColors.
		/// </summary>
		private void SelectHairSubColor(int index, float value)
		{
			// HSV値をスライダーから選択
			Color color;
			SelectColorSlider(_menuUI._hairSubColorWindow, index, value, out color);
			// 色情報を反映
			_editModel.SetHairSubColor(color);
			// HSV値から選択してハイライトする
			Color[] simpleHairSubColors = CharacterCreateConstant.HairSubColors;
			// コンフィグの髪色を先頭に入れて設定する
			Color originColor = simpleHairSubColors[0];
			simpleHairSubColors[0] = (Color)_currentAvatarData.hairSubColors[0];
			SelectSimpleColorFromSliderColor(_menuUI._simpleHairSubColorWindow, simpleHairSubColors, ref color);
			simpleHairSubColors[0] = originColor;
			UpdateEnabledRestoreButton();
		}

		private void OnClickHairSubColorExchange(LegacyUIView sender, PointerEventData e)
		{
			// 元のを仕舞う
			OutRightPanel(this._currentHairSubColorWindow, true);
			// 入ってくる側を決める
			if (this._currentHairSubColorWindow != this._menuUI._hairSubColorWindow)
			{
				this._currentHairSubColorWindow = this._menuUI._hairSubColorWindow;
			}
			else
			{
				this._currentHairSubColorWindow = this._menuUI._simpleHairSubColorWindow;
			}
			InRightPanel(this._currentHairSubColorWindow, true);
			this._playSEId = 1004;
		}

		private void OnClickHairSubColorRestore(LegacyUIView sender, PointerEventData e)
		{
			SetHairSubColor((Color)_currentAvatarData.hairSubColors[0]);
			this._playSEId = 1004;
		}

		private void OnClickSimpleHairSubColor(LegacyUIView sender, PointerEventData e)
		{
			SelectSimpleHairSubColor(sender.GetViewTag());
		}

		private void SelectSimpleHairSubColor(int index)
		{
			if (!this.SelectScrollButtons(this._menuUI._simpleHairSubColorWindow, index)) return;
			if (index == 0)
			{
				SetHairSubColor((Color)_currentAvatarData.hairSubColors[0]);
			}
			else
			{
				SetHairSubColor(CharacterCreateConstant.HairSubColors[index]);
			}
			this._menuUI._simpleHairSubColorWindow.SetSelectIndex(index);
			this._playSEId = 1004;
		}

		/// <summary>
		/// Same conversion as SetHairColor: HSV and alpha, each times 360, are pushed through the
		/// sub-colour sliders.
		/// </summary>
		private void SetHairSubColor(Color color)
		{
			float[] components = new float[4];
			Color retHsv;
			ColorExtension.GetHSV(ref color, out retHsv);
			components[0] = retHsv.r;
			components[1] = retHsv.g;
			components[2] = retHsv.b;
			components[3] = color.a;
			for (int i = 0; i < this._menuUI._hairSubColorWindow.sliders.Length; i++)
			{
				float slider = components[i] * 360.0f;
				this._menuUI._hairSubColorWindow.sliders[i].slider.SetValue(slider);
				this.SelectHairSubColor(i, slider);
			}
		}

		private void OnValueChangedHairShadeAddColor(LegacyUISlider sender)
		{
			var slider = sender;
			var index = slider.GetViewTag();
			var value = slider.GetValue();
			this.SelectHairShadeAddColor(index, value);
			this._menuUI._hairShadeAddColorWindow.sliders[index].SetValueText(value);
		}

		/// <summary>
		/// Same flow as SelectHairColor, using the avatar's hairShadeAddColor as swatch 0 and the
		/// shade-add windows.
		/// </summary>
		private void SelectHairShadeAddColor(int index, float value)
		{
			// HSV値をスライダーから選択
			Color color;
			SelectColorSlider(_menuUI._hairShadeAddColorWindow, index, value, out color);
			// 色情報を反映
			_editModel.SetHairShadeAddColor(color);
			// HSV値から選択してハイライトする
			Color[] simpleHairShadeAddColors = CharacterCreateConstant.HairShadeAddColors;
			// コンフィグの髪色を先頭に入れて設定する
			Color originColor = simpleHairShadeAddColors[0];
			simpleHairShadeAddColors[0] = (Color)_currentAvatarData.hairShadeAddColor;
			SelectSimpleColorFromSliderColor(_menuUI._simpleHairShadeAddColorWindow, simpleHairShadeAddColors, ref color);
			simpleHairShadeAddColors[0] = originColor;
			UpdateEnabledRestoreButton();
		}

		private void OnClickHairShadeAddColorExchange(LegacyUIView sender, PointerEventData e)
		{
			// 元のを仕舞う
			OutRightPanel(this._currentHairShadeAddColorWindow, true);
			// 入ってくる側を決める
			if (this._currentHairShadeAddColorWindow != this._menuUI._hairShadeAddColorWindow)
			{
				this._currentHairShadeAddColorWindow = this._menuUI._hairShadeAddColorWindow;
			}
			else
			{
				this._currentHairShadeAddColorWindow = this._menuUI._simpleHairShadeAddColorWindow;
			}
			InRightPanel(this._currentHairShadeAddColorWindow, true);
			this._playSEId = 1004;
		}

		private void OnClickHairShadeAddColorRestore(LegacyUIView sender, PointerEventData e)
		{
			SetHairShadeAddColor((Color)_currentAvatarData.hairShadeAddColor);
			this._playSEId = 1004;
		}

		private void OnClickSimpleHairShadeAddColor(LegacyUIView sender, PointerEventData e)
		{
			SelectSimpleHairShadeAddColor(sender.GetViewTag());
		}

		private void SelectSimpleHairShadeAddColor(int index)
		{
			if (!this.SelectScrollButtons(this._menuUI._simpleHairShadeAddColorWindow, index)) return;
			if (index == 0)
			{
				SetHairShadeAddColor((Color)_currentAvatarData.hairShadeAddColor);
			}
			else
			{
				SetHairShadeAddColor(CharacterCreateConstant.HairShadeAddColors[index]);
			}
			this._menuUI._simpleHairShadeAddColorWindow.SetSelectIndex(index);
			this._playSEId = 1004;
		}

		/// <summary>
		/// Same conversion as SetHairColor, applied through the shade-add sliders.
		/// </summary>
		private void SetHairShadeAddColor(Color color)
		{
			float[] components = new float[4];
			Color retHsv;
			ColorExtension.GetHSV(ref color, out retHsv);
			components[0] = retHsv.r;
			components[1] = retHsv.g;
			components[2] = retHsv.b;
			components[3] = color.a;
			for (int i = 0; i < this._menuUI._hairShadeAddColorWindow.sliders.Length; i++)
			{
				float slider = components[i] * 360.0f;
				this._menuUI._hairShadeAddColorWindow.sliders[i].slider.SetValue(slider);
				this.SelectHairShadeAddColor(i, slider);
			}
		}

		/// <summary>
		/// Passes _oddEyeOn as rightEyeColorInherit. When odd-eye is off, every left-eye slider
		/// change is copied to the right eye too.
		/// </summary>
		private void OnValueChangedLeftEyeColor(LegacyUISlider sender)
		{
			var slider = sender;
			var index = slider.GetViewTag();
			var value = slider.GetValue();
			this.SelectLeftEyeColor(index, value, _oddEyeOn);
			this._menuUI._leftEyeColorWindow.sliders[index].SetValueText(value);
		}

		/// <summary>
		/// The copy to the right eye sets the right slider and applies it after the left colour and
		/// the restore button have been updated. While odd-eye is off, the right swatch highlight
		/// therefore follows every left change.
		/// </summary>
		private void SelectLeftEyeColor(int index, float value, bool rightEyeColorInherit)
		{
			// HSV値をスライダーから選択
			Color color;
			SelectColorSlider(_menuUI._leftEyeColorWindow, index, value, out color);
			// 色情報を反映
			_editModel.SetLeftEyeColor(color);
			// HSV値から選択してハイライトする
			Color[] simpleLeftEyeColors = CharacterCreateConstant.EyeColors;
			// コンフィグの目の色を先頭に入れて設定する
			Color originColor = simpleLeftEyeColors[0];
			simpleLeftEyeColors[0] = (Color)_currentAvatarData.leftEyeColor;
			SelectSimpleColorFromSliderColor(_menuUI._simpleLeftEyeColorWindow, simpleLeftEyeColors, ref color);
			simpleLeftEyeColors[0] = originColor;
			UpdateEnabledRestoreButton();
			// オッドアイOFFなら同期
			if (!rightEyeColorInherit)
			{
				this._menuUI._rightEyeColorWindow.sliders[index].slider.SetValue(value);
				this.SelectRightEyeColor(index, value);
			}
		}

		private void OnValueChangedRightEyeColor(LegacyUISlider sender)
		{
			var slider = sender;
			var index = slider.GetViewTag();
			var value = slider.GetValue();
			this.SelectRightEyeColor(index, value);
			this._menuUI._rightEyeColorWindow.sliders[index].SetValueText(value);
		}

		/// <summary>
		/// Right-eye changes never flow back to the left eye, even when odd-eye is off.
		/// </summary>
		private void SelectRightEyeColor(int index, float value)
		{
			// HSV値をスライダーから選択
			Color color;
			SelectColorSlider(_menuUI._rightEyeColorWindow, index, value, out color);
			// 色情報を反映
			_editModel.SetRightEyeColor(color);
			// HSV値から選択してハイライトする
			Color[] simpleRightEyeColors = CharacterCreateConstant.EyeColors;
			// コンフィグの目の色を先頭に入れて設定する
			Color originColor = simpleRightEyeColors[0];
			simpleRightEyeColors[0] = (Color)_currentAvatarData.rightEyeColor;
			SelectSimpleColorFromSliderColor(_menuUI._simpleRightEyeColorWindow, simpleRightEyeColors, ref color);
			simpleRightEyeColors[0] = originColor;
			UpdateEnabledRestoreButton();
		}

		/// <summary>
		/// Keeps the selected eye and toggles only between detailed and simple. For example, the
		/// left slider window becomes the simple left window, and the simple right window becomes
		/// the right slider window.
		/// </summary>
		private void OnClickEyeColorExchange(LegacyUIView sender, PointerEventData e)
		{
			OutRightPanel(this._currentEyeColorWindow, true);

			if (this._currentEyeColorWindow == this._menuUI._leftEyeColorWindow)
			{
				this._currentEyeColorWindow = this._menuUI._simpleLeftEyeColorWindow;
			}
			else if (this._currentEyeColorWindow == this._menuUI._simpleLeftEyeColorWindow)
			{
				this._currentEyeColorWindow = this._menuUI._leftEyeColorWindow;
			}
			else if (this._currentEyeColorWindow == this._menuUI._rightEyeColorWindow)
			{
				this._currentEyeColorWindow = this._menuUI._simpleRightEyeColorWindow;
			}
			else if (this._currentEyeColorWindow == this._menuUI._simpleRightEyeColorWindow)
			{
				this._currentEyeColorWindow = this._menuUI._rightEyeColorWindow;
			}
			InRightPanel(this._currentEyeColorWindow, true);
			this._playSEId = 1004;
		}

		/// <summary>
		/// If the left eye is showing and odd-eye is off, both eyes return to their configured
		/// colours. With odd-eye on, only the left eye does. When the right eye is showing, only
		/// the right eye is restored.
		/// </summary>
		private void OnClickEyeColorRestore(LegacyUIView sender, PointerEventData e)
		{
			if (IsLeftEyeSelected())
			{
				if (this._oddEyeOn)
				{
					SetLeftEyeColor((Color)_currentAvatarData.leftEyeColor, true);
				}
				else
				{
					SetLeftEyeColor((Color)_currentAvatarData.leftEyeColor, true);
					SetRightEyeColor((Color)_currentAvatarData.rightEyeColor);
				}
			}
			else
			{
				SetRightEyeColor((Color)_currentAvatarData.rightEyeColor);
			}
			this._playSEId = 1004;
		}

		private void OnClickSimpleLeftEyeColor(LegacyUIView sender, PointerEventData e)
		{
			SelectSimpleLeftEyeColor(sender.GetViewTag());
		}

		/// <summary>
		/// Swatch 0 means the avatar's configured left-eye colour. The current _oddEyeOn value is
		/// passed through to SetLeftEyeColor.
		/// </summary>
		private void SelectSimpleLeftEyeColor(int index)
		{
			if (!this.SelectScrollButtons(this._menuUI._simpleLeftEyeColorWindow, index)) return;
			if (index == 0)
			{
				SetLeftEyeColor((Color)_currentAvatarData.leftEyeColor, this._oddEyeOn);
			}
			else
			{
				SetLeftEyeColor(CharacterCreateConstant.EyeColors[index], this._oddEyeOn);
			}
			this._menuUI._simpleLeftEyeColorWindow.SetSelectIndex(index);
			this._playSEId = 1004;
		}
	}
}
