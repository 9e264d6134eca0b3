/*
 * Runs the character-creation scene as a set of states that share one CharacterCreateMain context.
 * StateLoad waits for global data, queued resources, character resources and the character map. It
 * then calls Load and TransitionInit. StateInit runs Init and, two frames later, Open. Each
 * StateUpdate subclass owns one page and runs the same cycle: In, wait for the panel animation,
 * take input in Update, then Left/Right leads to Out and a wait before SetMode or TurnPage picks
 * the next page. Direction, sound id, edit model and camera targets live on the context.
 * StateRelease fades to black and waits for music to stop before releasing.
 */
using UnityEngine;

namespace Briletro {
	public partial class CharacterCreateMain : IScene {
		private partial class StateLoad : StateBase {
			/// <summary>
			/// Builds the fade hidden on canvas 28 and hooks Resize to orientation changes. It
			/// calls Resize once so the layout matches the orientation already in effect, before
			/// any load starts.
			/// </summary>
			public override void Enter(CharacterCreateMain context) {
				context._fade = CharacterCreateUtil.CreateFade(UICanvasManager.getInstance().getCanvas(28).canvasTransform, context._uiCreator);
				context._fade.gameObject.SetActive(false);
				context._canvasOrientation.didChangeNotification += context.Resize;
				context.Resize(context._canvasOrientation);

				GlobalData.LoadForCharacterCreate();
				CameraManager.ClearCullingMask();
				context._saveData.configData.ApplyShadow(false, context._mapManager);

				// Resets the download progress reading that UpdateLoading turns into a percentage
				// for the total bar.
				ResourceManager.StartProgress();

				// With inherited resources no loading screen is built here, so the one already
				// held in _uiLoadingScreen is used by the calls below.
				if (!context._inheritResource) {
					UIResource.commonInit(context._saveData);
					context._uiLoadingScreen = new UILoadingScreen(UICanvasManager.getInstance().getCanvas(29), context._commonMessage, context._masterDatas, context._saveData, context._uiCreator);

					UIGlobal.uiManager.instantiateAndAdd(context._uiLoadingScreen);

					// The screen starts suspended; UpdateLoading resumes it only once a download
					// is actually running.
					context._uiLoadingScreen.setSuspendImmediately();
				}

				// Global data still pending means work is outstanding, so only the progress bar
				// part of the loading screen is brought up.
				if (!GlobalData.IsReady()) {
					context._uiLoadingScreen.resumeLoadingScreenOnlyProgressBar();
				}

				_step = 0;
				// Raises the frame rate for the load; step 3 of Execute pops it, so every path
				// that finishes loading must pass through that step to keep the push and pop
				// paired.
				context._saveData.configData.PushFrameRateForLoadRequest();
			}

			/// <summary>
			/// One stage per frame, each waiting on its own condition. Stage 0 waits for global
			/// data, then queues the scene's requests. Stage 1 waits for that queue to drain, then
			/// starts the character map. Stage 2 waits for character resources and the map. Stage 3
			/// leaves loading and moves on to init.
			/// </summary>
			public override void Execute(CharacterCreateMain context) {
				switch (_step) {
				case 0:
					UpdateLoading(context);

					if (GlobalData.IsReady()) {
						context.LoadRequest();

						++_step;
					}
					break;
				case 1:
					UpdateLoading(context);

					// An empty queue means every request from LoadRequest has been served; only
					// then is the fade shown and the character map load started.
					if (context._resources.IsEmpty()) {
						context._fade.gameObject.SetActive(true);
						context._mapManager.Load(MapType.Chara, context._masterDatas);

						// Restarted so the bar reflects the map load rather than the finished
						// request queue.
						ResourceManager.StartProgress();

						++_step;
					}
					break;
				case 2:
					UpdateLoading(context);

					// Both the character resources and the map must be ready; either one still
					// loading keeps the state in stage 2 for another frame.
					if (!context._characterCreateResources.isLoadingFinished()) {
						break;
					}

					if (!context._mapManager.IsReady()) {
						break;
					}

					++_step;
					break;
				case 3:
					// Pops the frame rate pushed in Enter before handing over, then suspends the
					// loading screen so it is hidden before Load builds the scene.
					context._saveData.configData.PopFrameRateForLoadRequest();

					context._uiLoadingScreen.setSuspend();

					context.Load();
					context.TransitionInit();
					break;
				}
			}

			public override void Exit(CharacterCreateMain context) {
			}

			/// <summary>
			/// Feeds two bars. Download progress goes to the total bar only while a download runs,
			/// and asset progress goes to the item bar only while the screen is not suspended.
			/// _resourceProgress is reused as scratch for both.
			/// </summary>
			private void UpdateLoading(CharacterCreateMain context) {
				if (ResourceManager.IsDownloading) {
					// Progress is a 0 to 1 fraction scaled to a whole percent and truncated; 0.427
					// becomes 42.
					_resourceProgress = (int)(ResourceManager.GetProgress() * 100.0f);

					// A download can begin after the screen was suspended in Enter, so the bar is
					// resumed on demand here.
					if (context._uiLoadingScreen.getSuspendFlag()) {
						context._uiLoadingScreen.resumeLoadingScreenOnlyProgressBar();
					}

					context._uiLoadingScreen.setTotalProgressBarPercentage(_resourceProgress, true);
				}

				if (!context._uiLoadingScreen.getSuspendFlag()) {
					_resourceProgress = (int)(AssetManager.GetProgress() * 100.0f);

					context._uiLoadingScreen.setItemProgressBarPercentage(_resourceProgress, true);
				}
			}
		}

		/// <summary>
		/// Spreads scene setup over frames. The first Execute calls Init, the second does nothing,
		/// and the third calls Open. _step keeps counting after that, so neither call repeats.
		/// </summary>
		private class StateInit : StateBase {
			private int _step;

			public StateInit() {
			}

			public override void Enter(CharacterCreateMain context) {
				_step = 0;
			}

			public override void Execute(CharacterCreateMain context) {
				switch (_step) {
				case 0:
					context.Init();
					break;
				case 2:
					context.Open();
					break;
				}

				++_step;
			}
		}

		private class StateUpdate : StateBase {
			/// <summary>
			/// None is the idle state reached after OutWait, in which Execute only updates the
			/// camera; InWait and OutWait are frames spent waiting for panel animations.
			/// </summary>
			private enum Step {
				None,
				InWait,
				Update,
				OutWait,
			}

			private Step _step;

			public StateUpdate() {
			}

			/// <summary>
			/// _nextPage still holds the direction of the page turn that led here, so In knows
			/// whether the page was entered moving forward or backward.
			/// </summary>
			public override void Enter(CharacterCreateMain context) {
				In(context, context._nextPage);
			}

			public override void Execute(CharacterCreateMain context) {
				switch (_step) {
				case Step.InWait:
					InWait(context);
					break;
				case Step.Update:
					Update(context);
					break;
				case Step.OutWait:
					OutWait(context);
					break;
				}

				// The camera updates every frame, including during transitions and after OutWait,
				// so it keeps easing toward the targets set by UpdateRootPosition.
				context._charaCamera.Update(Time.deltaTime);
			}

			/// <summary>
			/// Left and Right share one exit path and differ only in the sound id and the direction
			/// flag. Subclass OutWait methods and TurnPage read that flag to choose the next page.
			/// </summary>
			public override void Left(CharacterCreateMain context) {
				if (!IsControllable()) {
					return;
				}

				context._playSEId = MenuSeType.Cursor;
				context._nextPage = false;

				Out(context, context._nextPage);
			}

			public override void Right(CharacterCreateMain context) {
				if (!IsControllable()) {
					return;
				}

				context._playSEId = MenuSeType.Decide;
				context._nextPage = true;

				Out(context, context._nextPage);
			}

			/// <summary>
			/// Only the Update step accepts page turns, so presses during slide in or slide out are
			/// ignored and Out cannot start twice.
			/// </summary>
			public override bool IsControllable() {
				return _step == Step.Update;
			}

			/// <summary>
			/// Recomputes the page layout for the new orientation, then snaps the edited model
			/// straight to its new root, skipping any easing. Pages that leave _editModel.current
			/// null snap their own models in their overrides.
			/// </summary>
			public override void Resize(CharacterCreateMain context) {
				CharacterCreateModel model = context._editModel.current;

				UpdateRootPosition(context);

				if (model != null) {
					model.SetPosition(model.GetRootPosition());
				}

				context.ResetCharaCamera();
			}

			/// <summary>
			/// Common page entry: title, help text and page indicator are updated before the
			/// subclass positions models and slides its panels in.
			/// </summary>
			protected virtual void In(CharacterCreateMain context, bool right) {
				context.SetNextTitle();
				context.SetNextHelp(context.GetHelpMessage(context._mode), false);

				context.InHelp(context._menuUI._helps[context._helpIndex], false);

				context.SetCurrentPage();

				UpdateRootPosition(context);

				_step = Step.InWait;
			}

			protected virtual void InWait(CharacterCreateMain context) {
				_step = Step.Update;
			}

			protected virtual void Update(CharacterCreateMain context) {
			}

			/// <summary>
			/// Slides the help out; subclasses add their own panels and then wait for those in
			/// OutWait.
			/// </summary>
			protected virtual void Out(CharacterCreateMain context, bool right) {
				context.OutHelp(context._menuUI._helps[context._helpIndex], false);

				_step = Step.OutWait;
			}

			/// <summary>
			/// Leaves the state idle; subclasses call this only after their animation ends and then
			/// choose the next mode themselves.
			/// </summary>
			protected virtual void OutWait(CharacterCreateMain context) {
				_step = Step.None;
			}
		}

		/// <summary>
		/// Ends the scene. Execute waits each frame until both the fade and the music have stopped,
		/// and only then releases and clears the state.
		/// </summary>
		private class StateRelease : StateBase {
			public StateRelease() {
			}

			public override void Enter(CharacterCreateMain context) {
				// Fades from whatever colour the fade currently shows, so a half-finished fade
				// does not jump before going black over 0.3 seconds.
				context._fade.FadeOut(0.3f, context._fade.GetCurrentColor(), Color.black);

				MusicPlayer.Stop();
			}

			public override void Execute(CharacterCreateMain context) {
				if (context._fade.IsPlayAnimation()) {
					return;
				}

				if (MusicPlayer.IsPlay()) {
					return;
				}

				context.Release();
				context.TransitionNull();
			}
		}

		/// <summary>
		/// First page. It has no way back, so Right with a chosen gender is the only exit. Both
		/// base models are shown side by side and tapping the main area picks one.
		/// </summary>
		private class StateGender : StateUpdate {
			/// <summary>
			/// Gender index when the page opened; OutWait compares against it to decide whether the
			/// chosen preset is still valid.
			/// </summary>
			private int _prevGender;

			public StateGender() {
			}

			public override void Left(CharacterCreateMain context) {
				// 左はない
			}

			public override void Right(CharacterCreateMain context) {
				// 性別が選択されていないと進めない
				if (context._menuUI._genderWindow.GetSelectIndex() == -1) {
					return;
				}

				base.Right(context);
			}

			/// <summary>
			/// Places the two base models either side of centre, at ±0.33 in landscape and ±0.3 in
			/// portrait. Depth follows each model's state; the camera sits at z 1.7, so a larger z
			/// is nearer. In portrait a selected model stands at -1.5, half a unit in front of a
			/// deselected one at -2.0. The same vector is reused for the second model, but x, y and
			/// z are each overwritten, so nothing carries over.
			/// </summary>
			public override void UpdateRootPosition(CharacterCreateMain context) {
				if (Hardware.IsLandscape()) {
					CharacterCreateModel model = context._baseModels[0];
					Vector3 modelPosition = Vector3.zero;

					modelPosition.x = 0.33f;
					modelPosition.y = model.modelObject.GetHeightOffset();

					if (model.state == CharacterCreateModel.ControlState.Selected) {
						modelPosition.z = 0.2f;
					} else if (model.state == CharacterCreateModel.ControlState.Deselected) {
						modelPosition.z = 0.0f;
					} else {
						modelPosition.z = 0.1f;
					}

					model.SetRootPosition(modelPosition);

					model = context._baseModels[1];

					modelPosition.x = -0.33f;
					modelPosition.y = model.modelObject.GetHeightOffset();

					if (model.state == CharacterCreateModel.ControlState.Selected) {
						modelPosition.z = 0.2f;
					} else if (model.state == CharacterCreateModel.ControlState.Deselected) {
						modelPosition.z = 0.0f;
					} else {
						modelPosition.z = 0.1f;
					}

					model.SetRootPosition(modelPosition);
				} else {
					CharacterCreateModel model = context._baseModels[0];
					Vector3 modelPosition = Vector3.zero;

					modelPosition.x = 0.3f;
					modelPosition.y = model.modelObject.GetHeightOffset();

					if (model.state == CharacterCreateModel.ControlState.Selected) {
						modelPosition.z = -1.5f;
					} else if (model.state == CharacterCreateModel.ControlState.Deselected) {
						modelPosition.z = -2.0f;
					} else {
						modelPosition.z = -1.7f;
					}

					model.SetRootPosition(modelPosition);

					model = context._baseModels[1];

					modelPosition.x = -0.3f;
					modelPosition.y = model.modelObject.GetHeightOffset();

					if (model.state == CharacterCreateModel.ControlState.Selected) {
						modelPosition.z = -1.5f;
					} else if (model.state == CharacterCreateModel.ControlState.Deselected) {
						modelPosition.z = -2.0f;
					} else {
						modelPosition.z = -1.7f;
					}

					model.SetRootPosition(modelPosition);
				}

				// A fixed camera framing both models, the same one the preset page uses.
				context._charaCameraPosition = new Vector3(0.0f, 1.3f, 1.7f);
				context._charaCameraLookAtPosition = new Vector3(0.0f, 1.2f, 0.0f);
			}

			protected override void In(CharacterCreateMain context, bool right) {
				// No single model is being edited on this page, so the base Resize leaves the
				// models alone and this class's Resize snaps both.
				context._editModel.current = null;

				base.In(context, right);

				_prevGender = context._menuUI._genderWindow.GetSelectIndex();

				context.ResetCharaCamera();
				context.InRightPanel(context._menuUI._genderWindow);
				context.InGenderModel(right);
				// Hides the left page arrow, since there is no earlier page.
				context.OutCursor(context._menuUI._pageControl.LButton());

				// A gender kept from an earlier visit lets the player move on at once; with none
				// chosen (-1) the right button stays off until a tap selects one.
				if (context._menuUI._genderWindow.GetSelectIndex() != -1) {
					context._menuUI._pageControl.RButton().SetEnabled(true);
				} else {
					context._menuUI._pageControl.RButton().SetEnabled(false);
				}
			}

			/// <summary>
			/// Taps on the main area are wired only after the gender window finishes sliding in, so
			/// a tap mid-animation cannot change the choice.
			/// </summary>
			protected override void InWait(CharacterCreateMain context) {
				if (context._uiAnimationGroup.IsPlay(context._uiAnimationList.GetAnimationId(context._menuUI._genderWindow))) {
					return;
				}

				context.SetMainAreaGestureEnabled(true);
				context._mainAreaGesture.tap = context.OnTapGender;

				base.InWait(context);
			}

			/// <summary>
			/// Page turning from the keyboard is skipped while the page control is not accepting
			/// input.
			/// </summary>
			protected override void Update(CharacterCreateMain context) {
				if (!context._menuUI._pageControl.IsUserInteractionEnabled()) {
					return;
				}

				// 押し続けている時は、移動しない
				if (KeyConfig.ActionHold(KeyActionType.MenuDecide)) {
					return;
				}

				// PC2用入力
				if (KeyConfig.ActionDown(KeyActionType.MenuCursorMovementRight)) {
					Right(context);
					return;
				}
			}

			/// <summary>
			/// Undoes In in reverse: panel and models slide out, the left arrow returns for later
			/// pages, and the tap handler is removed.
			/// </summary>
			protected override void Out(CharacterCreateMain context, bool right) {
				base.Out(context, right);

				context.OutRightPanel(context._menuUI._genderWindow);
				context.OutGenderModel();
				context.InCursor(context._menuUI._pageControl.LButton());
				context.SetMainAreaGestureEnabled(false);
				context._mainAreaGesture.tap = null;
			}

			/// <summary>
			/// Once the window has slid out, a changed gender clears the preset choice. Presets
			/// from the other gender would no longer match.
			/// </summary>
			protected override void OutWait(CharacterCreateMain context) {
				if (context._uiAnimationGroup.IsPlay(context._uiAnimationList.GetAnimationId(context._menuUI._genderWindow))) {
					return;
				}

				base.OutWait(context);

				// 性別が切り替わったらプリセットをリセットする
				if (context._menuUI._genderWindow.GetSelectIndex() != _prevGender) {
					context.SetPreset(-1);

					// Puts every preset model back to the unselected look so none appears chosen
					// after the reset.
					foreach (CharacterCreateModel model in context._currentPresetModels) {
						model.state = CharacterCreateModel.ControlState.Normal;
						model.SetColor(CharacterCreateConstant.ModelSelectColor);
					}

					// Brings the button highlight in line with the window's index, which
					// SetPreset(-1) is expected to have cleared.
					for (int i = 0; i < context._menuUI._presetWindow.buttons.Length; ++i) {
						LegacyUIButton button = context._menuUI._presetWindow.buttons[i];

						if (i == context._menuUI._presetWindow.GetSelectIndex()) {
							button.SetSelected(true);
						} else {
							button.SetSelected(false);
						}
					}
				}

				// Always moves forward, because Right is the only way off this page.
				context.SetMode(CharacterCreateMode.Preset, CharacterCreateMode.Gender, CharacterCreateMode.ModeSelect);
			}

			/// <summary>
			/// _editModel.current is null here, so both base models are snapped to the roots just
			/// computed.
			/// </summary>
			public override void Resize(CharacterCreateMain context) {
				base.Resize(context);

				foreach (CharacterCreateModel model in context._baseModels) {
					model.SetPosition(model.GetRootPosition());
				}
			}
		}

		/// <summary>
		/// Second page: a row of preset models for the chosen gender. Only the first three indexes
		/// allow moving forward. On the way forward the chosen preset's data is applied before the
		/// next page.
		/// </summary>
		private class StatePreset : StateUpdate {
			/// <summary>
			/// True when the page was entered moving forward, from the gender page.
			/// </summary>
			private bool _prevGenderPage;
			/// <summary>
			/// Counts OutWait frames after the animation so the preset can be applied on one frame
			/// and the mode changed on the next.
			/// </summary>
			private int _outWaitStep;

			public StatePreset() {
			}

			public override void Right(CharacterCreateMain context) {
				// プリセットが選択されていないorカスタムが選択されていると進めない
				if (context._menuUI._presetWindow.GetSelectIndex() == -1 || context._menuUI._presetWindow.GetSelectIndex() >= 3) {
					return;
				}

				base.Right(context);
			}

			/// <summary>
			/// Lines the presets up left to right by index. Landscape gives x = 0.7 - 0.7i, so i =
			/// 0, 1, 2 stand at 0.7, 0.0 and -0.7; portrait uses 0.4 spacing. Nearer z marks the
			/// selected model.
			/// </summary>
			public override void UpdateRootPosition(CharacterCreateMain context) {
				CharacterCreateModel[] models = context._currentPresetModels;

				if (Hardware.IsLandscape()) {
					for (int i = 0; i < models.Length; ++i) {
						CharacterCreateModel model = models[i];
						Vector3 modelPosition = Vector3.zero;
						Vector3 localPosition = model.GetPosition();

						modelPosition.y = model.modelObject.GetHeightOffset();
						if (model.state == CharacterCreateModel.ControlState.Selected) {
							modelPosition.z = -0.3f;
						} else if (model.state == CharacterCreateModel.ControlState.Deselected) {
							modelPosition.z = -1.0f;
						} else {
							modelPosition.z = -0.5f;
						}
						modelPosition.x = 0.7f + i * -0.7f;
						model.SetRootPosition(modelPosition);

						// rootが主要な移動・角度変更を行い、localは地面に足がつくように
						// 高さを調整するだけ
						localPosition.y = modelPosition.y;
						model.SetPosition(localPosition);
					}
				} else {
					for (int i = 0; i < models.Length; ++i) {
						CharacterCreateModel model = models[i];
						Vector3 modelPosition = Vector3.zero;
						Vector3 localPosition = model.GetPosition();

						modelPosition.y = model.modelObject.GetHeightOffset();
						if (model.state == CharacterCreateModel.ControlState.Selected) {
							modelPosition.z = -1.5f;
						} else if (model.state == CharacterCreateModel.ControlState.Deselected) {
							modelPosition.z = -2.2f;
						} else {
							modelPosition.z = -1.7f;
						}
						modelPosition.x = 0.4f + i * -0.4f;
						model.SetRootPosition(modelPosition);

						// rootが主要な移動・角度変更を行い、localは地面に足がつくように
						// 高さを調整するだけ
						localPosition.y = modelPosition.y;
						model.SetPosition(localPosition);
					}
				}

				context._charaCameraPosition = new Vector3(0.0f, 1.3f, 1.7f);
				context._charaCameraLookAtPosition = new Vector3(0.0f, 1.2f, 0.0f);
			}

			/// <summary>
			/// Clears the edited model so Resize lays out the whole row, then records the direction
			/// of arrival and the preset chosen at entry for OutWait.
			/// </summary>
			protected override void In(CharacterCreateMain context, bool right) {
				context._editModel.current = null;

				base.In(context, right);

				_prevGenderPage = right;
				context._prevPresetIndex = context._menuUI._presetWindow.GetSelectIndex();

				// Arriving from a later page eases the camera to this page's framing; arriving
				// from the gender page snaps it, since both pages share one framing.
				if (!right) {
					context.MoveCharaCamera();
				} else {
					context.ResetCharaCamera();
				}

				context.InRightPanel(context._menuUI._restoreButton);
				context.InRightPanel(context._menuUI._presetWindow);
				context.InPresetModel(right);

				context._menuUI._pageControl.LButton().SetEnabled(true);
				// Uses the same rule as Right: only indexes 0 to 2 enable moving forward.
				if (context._prevPresetIndex != -1 && context._prevPresetIndex < 3) {
					// カスタムを選んでいると進めない
					context._menuUI._pageControl.RButton().SetEnabled(true);
				} else {
					context._menuUI._pageControl.RButton().SetEnabled(false);
				}
			}

			protected override void InWait(CharacterCreateMain context) {
				if (context._uiAnimationGroup.IsPlay(context._uiAnimationList.GetAnimationId(context._menuUI._presetWindow))) {
					return;
				}

				context.SetMainAreaGestureEnabled(true);
				context._mainAreaGesture.tap = context.OnTapPreset;

				base.InWait(context);
			}

			/// <summary>
			/// Back, Esc and forward keys all go through Left and Right, so the same guards apply
			/// as for taps.
			/// </summary>
			protected override void Update(CharacterCreateMain context) {
				// 押し続けている時は、移動しない
				if (KeyConfig.ActionHold(KeyActionType.MenuDecide)) {
					return;
				}

				// PC2用入力
				if (KeyConfig.ActionDown(KeyActionType.MenuCursorMovementLeft)) {
					Left(context);
					return;
				}

				// Esc入力
				if (KeyConfig.ActionBackDown()) {
					Left(context);
					return;
				}

				// PC2用入力
				if (KeyConfig.ActionDown(KeyActionType.MenuCursorMovementRight)) {
					Right(context);
					return;
				}
			}

			protected override void Out(CharacterCreateMain context, bool right) {
				base.Out(context, right);

				context.OutRightPanel(context._menuUI._restoreButton);
				context.OutRightPanel(context._menuUI._presetWindow);
				context.OutPresetModel(right);
				context.SetMainAreaGestureEnabled(false);
				context._mainAreaGesture.tap = null;

				// Reset here so each exit starts OutWait from its first frame.
				_outWaitStep = 0;
			}

			protected override void OutWait(CharacterCreateMain context) {
				if (context._uiAnimationGroup.IsPlay(context._uiAnimationList.GetAnimationId(context._menuUI._presetWindow))) {
					return;
				}

				// The first frame after the animation only applies preset data and returns. The
				// second frame changes the mode, after the animation that UpdateCustomParam starts
				// has had a frame to begin.
				if (_outWaitStep++ == 0) {
					// 次に進む時
					if (context._nextPage) {
						// 性別から来た時・プリセットが選択された時にはプリセットデータを取得して反映する
						if (_prevGenderPage || (context._menuUI._presetWindow.GetSelectIndex() != context._prevPresetIndex)) {
							context.UpdateCustomParam();
							// Clears the sound chosen by Right for this turn, so only the effects
							// from applying the preset are heard.
							context._playSEId = MenuSeType.None;
						}
					}

					// UpdateCustomParamの中でアニメーションを開始するため次のフレームで次の処理に進める
					return;
				}

				base.OutWait(context);

				// Forward leads to mode select, with age after it; backward leads to gender, which
				// has no previous page.
				if (context._nextPage) {
					context.SetMode(CharacterCreateMode.ModeSelect, CharacterCreateMode.Preset, CharacterCreateMode.Age);
				} else {
					context.SetMode(CharacterCreateMode.Gender, CharacterCreateMode.None, CharacterCreateMode.Preset);
				}
			}

			public override void Resize(CharacterCreateMain context) {
				base.Resize(context);

				foreach (CharacterCreateModel model in context._currentPresetModels) {
					model.SetPosition(model.GetRootPosition());
				}
			}
		}

		/// <summary>
		/// Third page: the player picks which set of pages follows. Index 1 leads to the shape
		/// page; any other index leads to the face page. Later pages branch on the same index.
		/// </summary>
		private class StateModeSelect : StateUpdate {
			public StateModeSelect() {
			}

			/// <summary>
			/// One centred model, nearer in landscape (z -0.5) than in portrait (z -1.5). The
			/// camera keeps one position in both orientations and sits the head offset below the
			/// model's height offset.
			/// </summary>
			public override void UpdateRootPosition(CharacterCreateMain context) {
				CharacterCreateModel model = context._editModel.current;
				Vector3 modelPosition = Vector3.zero;
				Vector3 charaCameraPosition = Vector3.zero;
				Vector3 charaCameraLookAtPosition = Vector3.zero;

				if (Hardware.IsLandscape()) {
					modelPosition.y = model.modelObject.GetHeightOffset();
					modelPosition.z = -0.5f;
					model.SetRootPosition(modelPosition);
				} else {
					modelPosition.y = model.modelObject.GetHeightOffset();
					modelPosition.z = -1.5f;
					model.SetRootPosition(modelPosition);
				}

				//横の時と縦スマホの時のカメラの位置を同じにして向きだけ変更している
				//理由：モーションの再生などを考えて
				charaCameraPosition.y = modelPosition.y - model.modelObject.GetHeadOffset();
				charaCameraPosition.z = 1.3f;

				charaCameraLookAtPosition.y = charaCameraPosition.y + CharacterCreateConstant.CharaCameraLookAtOffset.y;

				context._charaCameraPosition = charaCameraPosition;
				context._charaCameraLookAtPosition = charaCameraLookAtPosition;
			}

			public override void Right(CharacterCreateMain context) {
				// 部位が選択されていないと進めない
				if (context._menuUI._modeSelectWindow.GetSelectIndex() == -1) {
					return;
				}

				base.Right(context);
			}

			/// <summary>
			/// From here on the edited model is the base model, so Resize and layout act on it
			/// alone.
			/// </summary>
			protected override void In(CharacterCreateMain context, bool right) {
				CharacterCreateModel model = context._editModel.baseModel;
				context._editModel.current = model;

				base.In(context, right);

				// Arriving forward snaps the model to its new root rather than easing it from the
				// preset row. The selection is then cleared so the player must pick again.
				if (right) {
					model.SetPosition(model.GetRootPosition());
				}

				context.MoveCharaCamera();
				context.InRightPanel(context._menuUI._modeSelectWindow);
				context.InModeSelectModel(right);

				if (right) {
					for (int i = 0; i < context._menuUI._modeSelectWindow.buttons.Length; ++i) {
						LegacyUIButton button = context._menuUI._modeSelectWindow.buttons[i];

						button.SetSelected(false);
					}

					context._menuUI._modeSelectWindow.SetSelectIndex(-1);

					// 次のページには進めない
					context._menuUI._pageControl.RButton().SetEnabled(false);
				}
			}

			protected override void InWait(CharacterCreateMain context) {
				if (context._uiAnimationGroup.IsPlay(context._uiAnimationList.GetAnimationId(context._menuUI._modeSelectWindow))) {
					return;
				}

				base.InWait(context);
			}

			protected override void Update(CharacterCreateMain context) {
				// 押し続けている時は、移動しない
				if (KeyConfig.ActionHold(KeyActionType.MenuDecide)) {
					return;
				}

				// PC2用入力
				if (KeyConfig.ActionDown(KeyActionType.MenuCursorMovementLeft)) {
					Left(context);
					return;
				}

				// Esc入力
				if (KeyConfig.ActionBackDown()) {
					Left(context);
					return;
				}

				// PC2用入力
				if (KeyConfig.ActionDown(KeyActionType.MenuCursorMovementRight)) {
					Right(context);
					return;
				}
			}

			protected override void Out(CharacterCreateMain context, bool right) {
				base.Out(context, right);

				context.OutRightPanel(context._menuUI._modeSelectWindow);

				// Going forward keeps the model on screen for the next page; only going back
				// slides it out, to make room for the preset row.
				if (!right) {
					context.OutModeSelectModel(right);
				}
			}

			protected override void OutWait(CharacterCreateMain context) {
				if (context._uiAnimationGroup.IsPlay(context._uiAnimationList.GetAnimationId(context._menuUI._modeSelectWindow))) {
					return;
				}

				base.OutWait(context);

				// The mode after this page depends on the selection. SetMode takes the target mode
				// first, then the mode before it and the mode after it, the same order TurnPage
				// uses.
				if (context._nextPage) {
					CharacterCreateMode nextMode = CharacterCreateMode.Shape;

					if (context._menuUI._modeSelectWindow.GetSelectIndex() != 1) {
						nextMode = CharacterCreateMode.Face;
					}

					context.SetMode(CharacterCreateMode.Age, CharacterCreateMode.ModeSelect, nextMode);
				} else {
					context.SetMode(CharacterCreateMode.Preset, CharacterCreateMode.Gender, CharacterCreateMode.ModeSelect);
				}
			}
		}

		/// <summary>
		/// Face page: a close-up of the base model with the current face window. Pad drag and mouse
		/// input act on the model while no page key is pressed.
		/// </summary>
		private class StateFace : StateUpdate {
			public StateFace() {
			}

			/// <summary>
			/// Stands the model at z -1.0, nudged right (x 0.2 landscape, 0.1 portrait). The camera
			/// sits level with the head at z 0.5, and the whole look-at offset vector is added, not
			/// just its y.
			/// </summary>
			public override void UpdateRootPosition(CharacterCreateMain context) {
				Vector3 restPosition = Vector3.zero;
				CharacterCreateModel model = context._editModel.current;
				Vector3 charaCameraPosition = Vector3.zero;
				Vector3 charaCameraLookAtPosition = Vector3.zero;

				restPosition.y = model.modelObject.GetHeightOffset();
				restPosition.z = -1.0f;

				if (Hardware.IsLandscape()) {
					restPosition.x = 0.2f;
				} else {
					restPosition.x = 0.1f;
				}

				charaCameraPosition.y = restPosition.y - model.modelObject.GetHeadOffset();
				charaCameraPosition.z = 0.5f;
				charaCameraLookAtPosition = charaCameraPosition + CharacterCreateConstant.CharaCameraLookAtOffset;

				context._editModel.SetRootPosition(restPosition);

				context._charaCameraPosition = charaCameraPosition;
				context._charaCameraLookAtPosition = charaCameraLookAtPosition;
			}

			protected override void In(CharacterCreateMain context, bool right) {
				CharacterCreateModel model = context._editModel.baseModel;
				context._editModel.current = model;

				base.In(context, right);

				// Only a forward arrival eases the camera in; coming back from a later page keeps
				// the current camera move.
				if (right) {
					context.MoveCharaCamera();
				}

				context.InRightPanel(context._menuUI._restoreButton);
				context.InRightPanel(context._currentFaceWindow);
				context.InHairModel(right);
				context.StoreAvatarData();
			}

			protected override void InWait(CharacterCreateMain context) {
				if (context._uiAnimationGroup.IsPlay(context._uiAnimationList.GetAnimationId(context._currentFaceWindow))) {
					return;
				}

				context.SetModelGestureEnabled(true);
				context._modelAreaGesture.tap = context.OnTapModel;

				base.InWait(context);
			}

			protected override void Update(CharacterCreateMain context) {
				// 押し続けている時は、移動しない
				if (KeyConfig.ActionHold(KeyActionType.MenuDecide)) {
					return;
				}

				// PC2用入力
				if (KeyConfig.ActionDown(KeyActionType.MenuCursorMovementLeft)) {
					Left(context);
					return;
				}

				// Esc入力
				if (KeyConfig.ActionBackDown()) {
					Left(context);
					return;
				}

				// PC2用入力
				if (KeyConfig.ActionDown(KeyActionType.MenuCursorMovementRight)) {
					Right(context);
					return;
				}

				// Pad drag and mouse handling run only on frames where no page key was acted on.
				context.OnDragModelFromPad();
				context.UpdateMouse();
			}

			protected override void Out(CharacterCreateMain context, bool right) {
				base.Out(context, right);

				context.OutRightPanel(context._menuUI._restoreButton);
				context.OutRightPanel(context._currentFaceWindow);
				context.SetModelGestureEnabled(false);
				context._modelAreaGesture.tap = null;
			}

			protected override void OutWait(CharacterCreateMain context) {
				if (context._uiAnimationGroup.IsPlay(context._uiAnimationList.GetAnimationId(context._currentFaceWindow))) {
					return;
				}

				base.OutWait(context);

				// Forward leads to hair with detail after it. Backward returns to shape when index
				// 1 was chosen, otherwise to age, with the neighbours set to match.
				if (context._nextPage) {
					context.SetMode(CharacterCreateMode.Hair, CharacterCreateMode.Face, CharacterCreateMode.Detail);
				} else {
					CharacterCreateMode nextMode = CharacterCreateMode.Shape;
					CharacterCreateMode prevMode = CharacterCreateMode.Age;

					if (context._menuUI._modeSelectWindow.GetSelectIndex() != 1) {
						nextMode = CharacterCreateMode.Age;
						prevMode = CharacterCreateMode.ModeSelect;
					}

					context.SetMode(nextMode, prevMode, CharacterCreateMode.Face);
				}
			}
		}

		/// <summary>
		/// Age page: full-body view of the base model with exchange, restore, age and body shape
		/// panels. The following page again depends on the mode select index.
		/// </summary>
		private class StateAge : StateUpdate {
			public StateAge() {
			}

			/// <summary>
			/// Model at z -2.0 with the same sideways nudge as the face page. The camera height is
			/// 0.2 minus half the head offset, at z 1.7, which frames the whole body.
			/// </summary>
			public override void UpdateRootPosition(CharacterCreateMain context) {
				Vector3 restPosition = Vector3.zero;
				CharacterCreateModel model = context._editModel.current;
				Vector3 charaCameraPosition = Vector3.zero;
				Vector3 charaCameraLookAtPosition = Vector3.zero;

				restPosition.y = model.modelObject.GetHeightOffset();
				restPosition.z = -2.0f;

				if (Hardware.IsLandscape()) {
					restPosition.x = 0.2f;
				} else {
					restPosition.x = 0.1f;
				}

				charaCameraPosition.y = 0.2f - model.modelObject.GetHeadOffset() / 2;
				charaCameraPosition.z = 1.7f;
				charaCameraLookAtPosition.y = charaCameraPosition.y + CharacterCreateConstant.CharaCameraLookAtOffset.y;

				context._editModel.SetRootPosition(restPosition);

				context._charaCameraPosition = charaCameraPosition;
				context._charaCameraLookAtPosition = charaCameraLookAtPosition;
			}

			protected override void In(CharacterCreateMain context, bool right) {
				CharacterCreateModel model = context._editModel.baseModel;
				context._editModel.current = model;

				base.In(context, right);

				if (context._menuUI._modeSelectWindow.GetSelectIndex() != 1) {
					context._currentAgeWindow = context._menuUI._ageWindow;
				} else {
					context._currentAgeWindow = context._menuUI._ageWindow;
				}

				context.MoveCharaCamera();
				context.InRightPanel(context._menuUI._exchangeButton);
				context.InRightPanel(context._menuUI._restoreButton);
				context.InRightPanel(context._currentAgeWindow);
				context.InRightPanel(context._menuUI._bodyShapeDisplay);
				// After the panels slide in, the avatar data is stored. Age selection is started,
				// and the restore button and body shape display are refreshed from the current
				// data.
				context.InFaceModel(right);
				context.StoreAvatarData();
				context.StartSelectSimpleAge();
				context.UpdateEnabledRestoreButton();
				context.UpdateBodyShapeDisplay();
			}

			/// <summary>
			/// Model taps are enabled only after the age window has finished sliding in.
			/// </summary>
			protected override void InWait(CharacterCreateMain context) {
				if (context._uiAnimationGroup.IsPlay(context._uiAnimationList.GetAnimationId(context._currentAgeWindow))) {
					return;
				}

				context.SetModelGestureEnabled(true);
				context._modelAreaGesture.tap = context.OnTapModel;

				base.InWait(context);
			}

			protected override void Update(CharacterCreateMain context) {
				// 押し続けている時は、移動しない
				if (KeyConfig.ActionHold(KeyActionType.MenuDecide)) {
					return;
				}

				// PC2用入力
				if (KeyConfig.ActionDown(KeyActionType.MenuCursorMovementLeft)) {
					Left(context);
					return;
				}

				// Esc入力
				if (KeyConfig.ActionBackDown()) {
					Left(context);
					return;
				}

				// PC2用入力
				if (KeyConfig.ActionDown(KeyActionType.MenuCursorMovementRight)) {
					Right(context);
					return;
				}

				context.OnDragModelFromPad();
				context.UpdateMouse();
			}

			protected override void Out(CharacterCreateMain context, bool right) {
				base.Out(context, right);

				context.OutRightPanel(context._menuUI._exchangeButton);
				context.OutRightPanel(context._menuUI._restoreButton);
				context.OutRightPanel(context._currentAgeWindow);
				context.OutRightPanel(context._menuUI._bodyShapeDisplay);
				context.SetModelGestureEnabled(false);
				context._modelAreaGesture.tap = null;
			}

			protected override void OutWait(CharacterCreateMain context) {
				if (context._uiAnimationGroup.IsPlay(context._uiAnimationList.GetAnimationId(context._currentAgeWindow))) {
					return;
				}

				base.OutWait(context);

				// Forward goes to shape when index 1 was chosen, otherwise to face with hair after
				// it. Backward always returns to mode select.
				if (context._nextPage) {
					CharacterCreateMode nextMode = CharacterCreateMode.Shape;
					CharacterCreateMode prevMode = CharacterCreateMode.Face;

					if (context._menuUI._modeSelectWindow.GetSelectIndex() != 1) {
						nextMode = CharacterCreateMode.Face;
						prevMode = CharacterCreateMode.Hair;
					}

					context.SetMode(nextMode, CharacterCreateMode.Age, prevMode);
				} else {
					context.SetMode(CharacterCreateMode.ModeSelect, CharacterCreateMode.Preset, CharacterCreateMode.Age);
				}
			}
		}

		private partial class StateVoice : StateUpdate {
			public StateVoice() {
			}

			/// <summary>
			/// Uses the same full-body framing as the age page.
			/// </summary>
			public override void UpdateRootPosition(CharacterCreateMain context) {
				Vector3 restPosition = Vector3.zero;
				CharacterCreateModel model = context._editModel.current;
				Vector3 charaCameraPosition = Vector3.zero;
				Vector3 charaCameraLookAtPosition = Vector3.zero;

				restPosition.y = model.modelObject.GetHeightOffset();
				restPosition.z = -2.0f;

				if (Hardware.IsLandscape()) {
					restPosition.x = 0.2f;
				} else {
					restPosition.x = 0.1f;
				}

				charaCameraPosition.y = 0.2f - model.modelObject.GetHeadOffset() / 2;
				charaCameraPosition.z = 1.7f;
				charaCameraLookAtPosition.y = charaCameraPosition.y + CharacterCreateConstant.CharaCameraLookAtOffset.y;

				context._editModel.SetRootPosition(restPosition);

				context._charaCameraPosition = charaCameraPosition;
				context._charaCameraLookAtPosition = charaCameraLookAtPosition;
			}

			protected override void In(CharacterCreateMain context, bool right) {
				// This page edits the preset model rather than the base model, so layout and
				// Resize move that model.
				context._editModel.current = context._editModel.presetModel;

				base.In(context, right);

				context.MoveCharaCamera();
				// Brings in the name input model together with the voice window; Out removes it
				// again.
				context.InNameInputModel();

				context.InRightPanel(context._menuUI._voiceSelectWindow);
				context.InFaceModel(right);
				context.StartSelectVoice();
			}

			protected override void InWait(CharacterCreateMain context) {
				if (context._uiAnimationGroup.IsPlay(context._uiAnimationList.GetAnimationId(context._menuUI._voiceSelectWindow))) {
					return;
				}

				context.SetModelGestureEnabled(true);
				context._modelAreaGesture.tap = context.OnTapModel;

				base.InWait(context);
			}

			protected override void Update(CharacterCreateMain context) {
				// 押し続けている時は、移動しない
				if (KeyConfig.ActionHold(KeyActionType.MenuDecide)) {
					return;
				}

				// PC2用入力
				if (KeyConfig.ActionDown(KeyActionType.MenuCursorMovementLeft)) {
					Left(context);
					return;
				}

				// Esc入力
				if (KeyConfig.ActionBackDown()) {
					Left(context);
					return;
				}

				// PC2用入力
				if (KeyConfig.ActionDown(KeyActionType.MenuCursorMovementRight)) {
					Right(context);
					return;
				}

				context.OnDragModelFromPad();
				context.UpdateMouse();
			}

			protected override void Out(CharacterCreateMain context, bool right) {
				base.Out(context, right);

				context.OutRightPanel(context._menuUI._exchangeButton);
				context.OutRightPanel(context._menuUI._restoreButton);
				context.OutRightPanel(context._menuUI._voiceSelectWindow);
				context.SetModelGestureEnabled(false);
				context._modelAreaGesture.tap = null;

				context.OutNameInputModel();
				// Stores the avatar data once the panels are leaving, so the state is kept
				// whichever way the page is turned.
				context.StoreAvatarData();
			}
		}

		// 音声のページから: 選んだモードのページの順に送る
		private partial class StateVoice {
			/// <summary>
			/// After the voice window finishes sliding out, the next page comes from the mode table
			/// rather than from a fixed SetMode.
			/// </summary>
			protected override void OutWait(CharacterCreateMain context) {
				if (context._uiAnimationGroup.IsPlay(context._uiAnimationList.GetAnimationId(context._menuUI._voiceSelectWindow))) {
					return;
				}

				base.OutWait(context);
				context.TurnPage();
			}
		}

		/// <summary>
		/// 専用の状態を持たないページ (体型・髪・詳細・最終確認。名前は StateNameInput): そのページのパネルを右に出し、
		/// 編集中の基本モデルを映して、抜けたら選んだモードのページの順に送る
		/// </summary>
		private class StatePage : StateUpdate {
			/// <summary>
			/// Returns the panels for this page. It is called on entry and again on exit, so it can
			/// pick different views depending on the context's state at that moment.
			/// </summary>
			private System.Func<CharacterCreateMain, LegacyUIView[]> _panels;
			/// <summary>
			/// Panels from the latest call; the first entry's animation decides when InWait and
			/// OutWait may go on, so the array must not be empty.
			/// </summary>
			private LegacyUIView[] _shown;

			public StatePage(System.Func<CharacterCreateMain, LegacyUIView[]> panels) {
				_panels = panels;
			}

			// 全身を映す (年齢のページと同じ位置)
			public override void UpdateRootPosition(CharacterCreateMain context) {
				CharacterCreateModel model = context._editModel.current;
				// Same full-body placement as the age page: z -2.0, x 0.2 in landscape or 0.1 in
				// portrait, with the camera at 0.2 minus half the head offset.
				Vector3 restPosition = new Vector3(Hardware.IsLandscape() ? 0.2f : 0.1f, model.modelObject.GetHeightOffset(), -2.0f);
				Vector3 charaCameraPosition = new Vector3(0.0f, 0.2f - model.modelObject.GetHeadOffset() / 2, 1.7f);
				context._editModel.SetRootPosition(restPosition);
				context._charaCameraPosition = charaCameraPosition;
				context._charaCameraLookAtPosition = new Vector3(0.0f, charaCameraPosition.y + CharacterCreateConstant.CharaCameraLookAtOffset.y, 0.0f);
			}

			protected override void In(CharacterCreateMain context, bool right) {
				context._editModel.current = context._editModel.baseModel;

				base.In(context, right);

				context.MoveCharaCamera();
				// Every returned panel slides in, and the avatar data is stored once they are all
				// on their way.
				_shown = _panels(context);
				foreach (LegacyUIView view in _shown) {
					context.InRightPanel(view);
				}
				context.StoreAvatarData();
			}

			protected override void InWait(CharacterCreateMain context) {
				if (context._uiAnimationGroup.IsPlay(context._uiAnimationList.GetAnimationId(_shown[0]))) {
					return;
				}

				context.SetModelGestureEnabled(true);
				context._modelAreaGesture.tap = context.OnTapModel;

				base.InWait(context);
			}

			/// <summary>
			/// Only mouse input is handled here, so these pages have no keyboard page turning of
			/// their own; subclasses add to it.
			/// </summary>
			protected override void Update(CharacterCreateMain context) {
				context.UpdateMouse();
			}

			protected override void Out(CharacterCreateMain context, bool right) {
				base.Out(context, right);

				// The panels are fetched again rather than reusing those from In, so the views
				// that slide out are the ones current at exit.
				_shown = _panels(context);
				foreach (LegacyUIView view in _shown) {
					context.OutRightPanel(view);
				}
				context.SetModelGestureEnabled(false);
				context._modelAreaGesture.tap = null;
				context.StoreAvatarData();
			}

			/// <summary>
			/// Waits on the first panel only, on the expectation that all panels slide together,
			/// then turns the page through the mode table.
			/// </summary>
			protected override void OutWait(CharacterCreateMain context) {
				if (context._uiAnimationGroup.IsPlay(context._uiAnimationList.GetAnimationId(_shown[0]))) {
					return;
				}

				base.OutWait(context);
				context.TurnPage();
			}
		}

		// 名前のページ: 開く時にキーボードを出し (ソフトウェアキーボードが使えなければ画面のキーボード)、毎フレーム見て、抜ける時に隠す
		private class StateNameInput : StatePage {
			/// <summary>
			/// A single panel, the name window, so InWait and OutWait track that window's
			/// animation.
			/// </summary>
			public StateNameInput() : base(c => new LegacyUIView[] { c._menuUI._nameWindow }) {
			}

			protected override void In(CharacterCreateMain context, bool right) {
				base.In(context, right);
				// The keyboard opens only after the panel starts sliding in, and UpdateKeyboard
				// polls it every frame while the page is active.
				context.OpenKeyboard();
			}

			protected override void Update(CharacterCreateMain context) {
				base.Update(context);
				context.UpdateKeyboard();
			}

			protected override void Out(CharacterCreateMain context, bool right) {
				base.Out(context, right);
				// Hides the name window's input view once the panel starts sliding out, so it does
				// not linger over the next page.
				context._menuUI._nameWindow.inputView.Hide();
			}
		}

		// 最後の確認のページ: 次のページは無いので、性別のページの左と同じく右の矢印を隠し、抜ける時に戻す
		private class StateFinalConfirm : StatePage {
			/// <summary>
			/// A single panel, the final confirm window, whose animation drives the waits.
			/// </summary>
			public StateFinalConfirm() : base(c => new LegacyUIView[] { c._menuUI._finalConfirmWindow }) {
			}

			protected override void In(CharacterCreateMain context, bool right) {
				base.In(context, right);
				context.OutCursor(context._menuUI._pageControl.RButton());
			}

			protected override void Out(CharacterCreateMain context, bool right) {
				base.Out(context, right);
				context.InCursor(context._menuUI._pageControl.RButton());
			}
		}

		// 次 (または前) のページへ: 起動の種類と選んだモードのページの順 (SetCurrentPage と同じ表) で前後を決める
		private void TurnPage() {
			// Any index other than 0, including -1 for no selection, picks the extension tables.
			bool extension = _menuUI._modeSelectWindow.GetSelectIndex() != 0;
			// The table comes from the boot type, Default, DefaultPartner or anything else,
			// crossed with normal or extension mode.
			CharacterCreateMode[] table = _bootType == CharacterCreateType.Default ? (extension ? ExtensionModeTable : NormalModeTable)
				: _bootType == CharacterCreateType.DefaultPartner ? (extension ? PartnerExtensionModeTable2 : PartnerNormalModeTable2)
				: (extension ? PartnerExtensionModeTable : PartnerNormalModeTable);
			// The target is _nextMode when moving forward and _prevMode when moving back. Its
			// neighbours are then read from its position in the table.
			int index = System.Array.IndexOf(table, _nextPage ? _nextMode : _prevMode);
			// A target missing from the chosen table leaves the mode unchanged, and the page stays
			// idle in StateUpdate's None step.
			if (index < 0) {
				return;
			}
			// For a table A, B, C, D with target C this calls SetMode(C, B, D). At either end the
			// missing neighbour becomes None, so SetMode(A, None, B) and SetMode(D, C, None).
			SetMode(table[index], index > 0 ? table[index - 1] : CharacterCreateMode.None, index + 1 < table.Length ? table[index + 1] : CharacterCreateMode.None);
		}
	}
}
