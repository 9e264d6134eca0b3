/*
 * Drives the character-creation scene's visuals and name entry: slide-and-fade animations for menu
 * views and 3D models, camera moves, voice sample playback, and the title, help and page-dot text
 * for the current mode. Panel animations share `_uiAnimationGroup`, keyed per view through
 * `_uiAnimationList`. Model animations use fixed group ids: 1 for the base and edit base models, 2
 * for the preset models, and 0 for `MoveEditModel`. For name entry, `OpenKeyboard` picks the
 * software keyboard or the InputView. `OnEditingDidBeginTextField` opens the keyboard and locks
 * the name controls. `UpdateKeyboard` must then be polled until the keyboard reports Done or
 * Cancel, which unlocks those controls.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;

namespace Briletro
{
    public partial class CharacterCreateMain : IScene
    {
        // 状態管理
        private class StateBase : IState<CharacterCreateMain>
        {
            /// <summary>
            /// Empty default hooks, so each concrete state overrides only what it needs; handlers
            /// such as `OnPadMoveExitTextField` call `Left` on whatever state the state machine
            /// currently holds.
            /// </summary>
            public override void Enter(CharacterCreateMain context) { }
            public override void Execute(CharacterCreateMain context) { }
            public override void Exit(CharacterCreateMain context) { }
            public virtual void Left(CharacterCreateMain context) { }
            public virtual void Right(CharacterCreateMain context) { }
            /// <summary>
            /// Returns false by default, so a state accepts control only if it overrides this.
            /// </summary>
            public virtual bool IsControllable() { return false; }
            public virtual void Resize(CharacterCreateMain context) { }
            public virtual void UpdateRootPosition(CharacterCreateMain context) { }
        }
        private partial class StateLoad : StateBase
        {
            int _step;

            int _resourceProgress;
        }


        /// <summary>
        /// Resets the hair choice to the id saved in `_currentAvatarData`, both as the list
        /// window's highlight and on the edit model. It then stores sound id 1004 in `_playSEId`
        /// instead of playing a sound here.
        /// </summary>
        void OnClickHairRestore(LegacyUIView sender, PointerEventData e)
        {
            _currentHairWindow.SetSelectIndex(_currentAvatarData.hairId);
            _editModel.SetHair(_currentAvatarData.hairId);

            // The visible hair is refreshed only when the edit model has a current model; the
            // selection and `SetHair` are applied either way.
            if (_editModel.current != null) UpdateHair(_editModel.current);

            _playSEId = 1004;
        }

        void OnClickFaceRestore(LegacyUIView sender, PointerEventData e)
        {
            _currentFaceWindow.SetSelectIndex(_currentAvatarData.faceId);
            _editModel.SetFace(_currentAvatarData.faceId);

            // `_firstFaceCustomize` is indexed by the gender window's selection, and its negation
            // is passed to `UpdateFace`. As in the hair restore, nothing is refreshed while
            // `_editModel.current` is null.
            if (_editModel.current != null)
                // 2016/03/14 ヘッドアーマ再設定
                UpdateFace(_editModel.current, !_firstFaceCustomize[_menuUI._genderWindow.GetSelectIndex()]);

            _playSEId = 1004;
        }

        void OnClickVoice(LegacyUIView sender, PointerEventData e)
        {
            SelectVoice(sender.GetViewTag());
        }

        /// <summary>
        /// Plays a random sample for voice slot `index`, records the choice in `_voiceType`, and
        /// highlights the slot. Gender selection 1 uses the female sample counts and the "_hf_"
        /// name; any other selection uses the male counts and "_hm_".
        /// </summary>
        void SelectVoice(int index)
        {
            string path = string.Empty;

            if (_menuUI._genderWindow.GetSelectIndex() == 1)
            {
                // `Random.Range` with int arguments excludes the upper bound, so v runs from 1 to
                // the sample count. For example, with a count of 3 at index 0, v can be 1, 2 or 3,
                // giving names such as "sample_2_hf_1".
                int v = UnityEngine.Random.Range(0, CharacterCreateConstant.SampleVoiceNumFemale[index]) + 1;
                path = _saveData.GetLanguagePath("sounds/voice/", "sample_" + v + "_hf_" + (index + 1), Language.Japanese);
            }
            else
            {
                int v = UnityEngine.Random.Range(0, CharacterCreateConstant.SampleVoiceNumMale[index]) + 1;
                path = _saveData.GetLanguagePath("sounds/voice/", "sample_" + v + "_hm_" + (index + 1), Language.Japanese);
            }

            // An empty path skips playback, and the previous voice keeps playing.
            if (path != string.Empty)
            {
                // Stops the previously started voice before playing, so a new sample replaces the
                // last one; the returned id is kept for the next call.
                SoundManager.StopTrack(prevVoiceId, 0.0f);
                prevVoiceId = SoundManager.PlayVoice(path);
            }

            // `_voiceType` is 1-based (index 0 gives 1). It is set before the `SelectButtons`
            // check, so it changes even when the window highlight is not updated.
            _voiceType = index + 1;

            if (!SelectButtons(_menuUI._voiceSelectWindow, index)) return;
            _menuUI._voiceSelectWindow.SetSelectIndex(index);
        }

        /// <summary>
        /// Restores the window highlight from the stored 1-based `_voiceType` without playing a
        /// sample; for example, `_voiceType` 2 selects index 1.
        /// </summary>
        void StartSelectVoice()
        {
            int index = _voiceType - 1;
            if (!SelectButtons(_menuUI._voiceSelectWindow, index)) return;
            _menuUI._voiceSelectWindow.SetSelectIndex(index);
        }

        void OnEditingChangedTextField(LegacyUITextField sender)
        {
            // Reads the text from the InputView, not from the text field itself.
            OnEditingChangedText(_menuUI._nameWindow.inputView.GetInputText());
        }

        void OnEditingChangedText(string text)
        {
            // Any non-empty text enables the decide button. Empty text disables it but leaves it
            // visible, because only `InNameDecideButton` changes its visibility here.
            bool enabled = (text.Length > 0);

            if (enabled)
                InNameDecideButton();

            _menuUI._nameWindow.button.SetEnabled(enabled);
        }

        /// <summary>
        /// Leaving left drops focus and hands the move to the current state's `Left`. Moving up
        /// focuses the decide button, but only when it is active and enabled. The x test comes
        /// first, so a left-and-up direction counts as left; right and down do nothing.
        /// </summary>
        void OnPadMoveExitTextField(Vector2 dir)
        {
            if (dir.x < 0) {
                _menuUI._nameWindow.inputView.LostFocus();
                _stateMachine.GetCurrentState().Left(this);
            } else if (dir.y > 0) {
                LegacyUIButton button = _menuUI._nameWindow.button;
                if (button.IsActive() && button.IsEnabled()) {
                    button.RequestFocus();
                }
            }
        }

        /// <summary>
        /// Acts only when the software keyboard is not already in the Update status, so repeated
        /// begin events do not reopen it.
        /// </summary>
        void OnEditingDidBeginTextField(LegacyUITextField sender)
        {
            //キーボードが表示されていない時だけ
            if (_menuUI._nameWindow.softwareKeyboard.GetStatus() != SoftwareKeyboardStatus.Update)
            {
                //ソフトウェアキーボードを立ち上げ
                _menuUI._nameWindow.softwareKeyboard.Open();
                // The keyboard is seeded with the InputView's text only if `Open` actually put it
                // into the Update status.
                if (_menuUI._nameWindow.softwareKeyboard.GetStatus() == SoftwareKeyboardStatus.Update) {
                    _menuUI._nameWindow.softwareKeyboard.SetText(_menuUI._nameWindow.inputView.GetInputText());
                }

                // TextFieldを非アクティブ
                _menuUI._pageControl.LButton().SetUserInteractionEnabled(false);
                // These three controls stay non-interactive until `UpdateKeyboard` sees the
                // keyboard finish.
                _menuUI._nameWindow.button.SetUserInteractionEnabled(false);
                _menuUI._nameWindow.textField.SetUserInteractionEnabled(false);
            }
        }

        void OpenKeyboard ()
        {
            // The software keyboard is used only when the config enables it and the platform
            // supports it. In that case the InputView is hidden but refilled with the text field's
            // text, so both hold the same name. Otherwise the InputView is shown and serves as the
            // entry method.
            if (_saveData.configData.IsSoftwareKeyboardEnabled() && _menuUI._nameWindow.softwareKeyboard.IsSupported())
            {
                // non InputView
                //ソフトウェアキーボードを起動してテキストを取得
                _menuUI._nameWindow.inputView.Hide();                                    // キーボードを隠す

                _menuUI._nameWindow.inputView.ClearInputText();          // InputViewのテキストをクリア
                _menuUI._nameWindow.inputView.AddInputText(_menuUI._nameWindow.textField.GetText()); // 入力されたテキストをInputViewに入れる
            }
            else
            {
                // use InputView
                _menuUI._nameWindow.inputView.Show();                                    // キーボードを出す
            }
        }

        /// <summary>
        /// Must be polled while the software keyboard is open. Done and Cancel are handled the same
        /// way: the keyboard's text is taken in both cases, then the keyboard is closed and the
        /// controls locked at open time are unlocked.
        /// </summary>
        void UpdateKeyboard()
        {
            _menuUI._nameWindow.softwareKeyboard.Update();
            if (_menuUI._nameWindow.softwareKeyboard.GetStatus() == SoftwareKeyboardStatus.Done || _menuUI._nameWindow.softwareKeyboard.GetStatus() == SoftwareKeyboardStatus.Cancel)
            {
                string text = _menuUI._nameWindow.softwareKeyboard.GetText();   // 入力された文字列取得

                // Emoji are stripped before the length check in `OnEditingChangedText`, so a name
                // made only of stripped characters leaves the decide button disabled.
                text = CharCode.RemoveEmoji (text);

                _menuUI._nameWindow.softwareKeyboard.Close();
                // Updates the decide button from the cleaned text before the InputView is refilled
                // with that same text.
                OnEditingChangedText (text);

                _menuUI._nameWindow.inputView.ClearInputText();          // InputViewのテキストをクリア
                _menuUI._nameWindow.inputView.AddInputText(text);        // 入力されたテキストをInputViewに入れる

                // Unlocks the page L button, the decide button and the text field that
                // `OnEditingDidBeginTextField` disabled.
                _menuUI._pageControl.LButton().SetUserInteractionEnabled(true);
                _menuUI._nameWindow.button.SetUserInteractionEnabled(true);
                _menuUI._nameWindow.textField.SetUserInteractionEnabled(true);
            }
        }

        // 2016/03/05 メニュー用ウインドウ制御(左右の矢印を含めてUIViewに)
        void InView(LegacyUIView view, float duration, float delay, Vector2 v)
        {
            // Stops whatever animation is registered for this view before starting a new one, so
            // an earlier slide for the same view stops driving it.
            _uiAnimationGroup.Stop(_uiAnimationList.GetAnimationId(view));

            // The view is activated and all its renderers are set to alpha 0 before the first
            // tick, so it does not appear at full opacity before fading.
            view.gameObject.SetActive (true);

            CanvasRenderer[] renderers = view.GetComponentsInChildren<CanvasRenderer>();
            // Both arrays are collected once and captured by the closures below. Controls stay
            // non-interactive until the animation completes. `GetComponentsInChildren` also
            // includes the view's own component.
            LegacyUIControl[] controls = view.GetComponentsInChildren<LegacyUIControl>();
            foreach (CanvasRenderer renderer in renderers) 
            {
                renderer.SetAlpha(0.0f);
            }

            foreach (LegacyUIControl control in controls)
            {
                control.SetUserInteractionEnabled(false);
            }

            // Each tick moves the view from its root position plus v to its root position with
            // quad ease-out, and fades alpha linearly from 0 to 1. With v = (64, 0), t = 0 starts
            // 64 px right of root and t = 1 ends exactly at root.
            _uiAnimationGroup.Play (duration, delay, _uiAnimationList.CreateAnimationId(view), null,
                (t, param) => {
                    RectTransform rect_transform = view.GetRectTransform ();

                    // The root position is read on every tick, so a root change during the
                    // animation is followed to the end.
                    Vector2 to_pos = view.GetRootPosition (), from_pos = to_pos + v;
                    rect_transform.anchoredPosition = MathHelper.Lerp (from_pos, to_pos, EaseHelper.QuadEaseOut (t));

                    foreach (CanvasRenderer renderer in renderers) 
                    {
                        renderer.SetAlpha (MathHelper.Lerp (0, 1, t));
                    }

                },
                (finished) => {
                    // COSTOMIZEボタン予約入力より切り替わってしまう対策
                    _menuUI._exchangeButton.SetEnabled(true);

                    // Runs after the view's fade-in ends; whether the `finished` flag is set is
                    // not checked.
                    UpdateEnabledRestoreButton ();

                    foreach (LegacyUIControl control in controls)
                    {
                        control.SetUserInteractionEnabled(true);
                    }

                    // Focus goes to the first control found, which is the view itself if it is a
                    // control. An empty array skips focusing.
                    if (controls.Length > 0) {
                        controls[0].RequestFocus();
                    }
                }
            );
        }

        /// <summary>
        /// Quick mode uses 0.1 s with a 0.1 s delay; normal mode uses 0.15 s with no delay. The
        /// quick delay equals the quick `OutView` duration, so a quick out-then-in pair runs back
        /// to back.
        /// </summary>
        void InView(LegacyUIView view, bool quick, Vector2 v)
        {
            float duration = (quick? 0.1f : 0.15f);
            InView(view, duration, quick? duration : 0.0f, v);
        }

        void InView (LegacyUIView view, bool quick)
        {
            // The default offset of 64 px on x makes the view enter from the right.
            InView(view, quick, new Vector2(64.0f, 0.0f));
        }


        void OutView(LegacyUIView view, float duration, Vector2 v)
        {
            RectTransform rect_transform = view.GetRectTransform();
            // The slide starts from the current anchored position, not the root, so a view caught
            // mid-`InView` leaves from where it is. It moves by v from there.
            Vector2 from_pos = rect_transform.anchoredPosition;
            Vector2 to_pos = from_pos + v;

            CanvasRenderer[] renderers = view.GetComponentsInChildren<CanvasRenderer>();
            LegacyUIControl[] controls = view.GetComponentsInChildren<LegacyUIControl>();
            foreach (LegacyUIControl control in controls)
            {
                control.SetUserInteractionEnabled(false);
                // Every control loses interaction and focus at once, before the slide starts.
                control.LostFocus();
            }

            // COSTOMIZEボタン予約入力より切り替わってしまう対策
            _menuUI._exchangeButton.SetEnabled(false);

            // Each tick moves the view with quad ease-out and fades alpha linearly from 1 to 0. On
            // completion the GameObject is deactivated whether or not the animation finished.
            _uiAnimationGroup.Play(duration, _uiAnimationList.CreateAnimationId(view), null,
                (t, param) => {
                    rect_transform.anchoredPosition = MathHelper.Lerp (from_pos, to_pos, EaseHelper.QuadEaseOut(t));

                    foreach (CanvasRenderer renderer in renderers) {
                        renderer.SetAlpha(MathHelper.Lerp(1, 0, t));
                    }
                },
                (finished) => {
                    view.gameObject.SetActive(false);
                }
            );
        }

        void OutView(LegacyUIView view, bool quick, Vector2 v)
        {
            // Quick mode uses 0.1 s, otherwise 0.15 s; unlike `InView`, neither mode adds a delay.
            OutView(view, quick ? 0.1f : 0.15f, v);
        }

        void OutView(LegacyUIView view, bool quick)
        {
            OutView(view, quick, new Vector2(64.0f, 0.0f));
        }

        // ページフッタ
        void InPageDot()
        {
            // The page dots rise into place from 64 px below.
            InView(_menuUI._pageDot, false, new Vector2(0.0f, -64.0f));
        }

        // カーソル
        void InCursor(LegacyUIView view)
        {
            // Does nothing if the cursor is already active, so repeated calls do not restart its
            // fade. The zero offset makes it a pure fade with no slide.
            if (view.IsActive())
                return;

            InView(view, false, Vector2.zero);
        }

        void OutCursor(LegacyUIView view)
        {
            // Mirrors `InCursor`: an already inactive cursor is left alone.
            if (!view.IsActive())
                return;

            OutView(view, false, Vector2.zero);
        }

        // Nameの決定ボタン
        void InNameDecideButton()
        {

            // Typing calls this on every change, so the active check keeps the fade from
            // restarting for each character. The button fades from 0 to 1 alpha over 0.1 s without
            // moving, and becomes interactive only when the fade completes. Unlike `InView`, this
            // does not touch focus or the exchange button.
            LegacyUIView view = _menuUI._nameWindow.button;

            if (view.IsActive())
                return;

            view.gameObject.SetActive(true);

            CanvasRenderer[] renderers = view.GetComponentsInChildren<CanvasRenderer>();
            foreach (CanvasRenderer renderer in renderers)
            {
                renderer.SetAlpha(0.0f);
            }

            view.SetUserInteractionEnabled(false);

            _uiAnimationGroup.Play(0.1f, _uiAnimationList.CreateAnimationId(view), null,
                (t, param) => {

                    foreach (CanvasRenderer renderer in renderers)
                    {
                        renderer.SetAlpha(MathHelper.Lerp(0.0f, 1.0f, t));
                    }

                },
                (finished) => {

                    view.SetUserInteractionEnabled(true);

                }
            );
        }


        // カメラ移動
        void MoveCharaCamera(float duration)
        {
            // Position and look-at target are tweened over the same duration toward
            // `_charaCameraPosition` and `_charaCameraLookAtPosition`.
            _charaCamera.MoveTo(duration, _charaCameraPosition.x, _charaCameraPosition.y, _charaCameraPosition.z);
            _charaCamera.LookAtMoveTo(duration, _charaCameraLookAtPosition.x, _charaCameraLookAtPosition.y, _charaCameraLookAtPosition.z);
        }

        void MoveCharaCamera()
        {
            // The default camera move lasts 0.6 s.
            MoveCharaCamera(0.6f);
        }
        void ResetCharaCamera()
        {
            // Snaps the camera to the same targets as `MoveCharaCamera`, without animating.
            _charaCamera.SetPosition(_charaCameraPosition);
            _charaCamera.SetLookAtPosition(_charaCameraLookAtPosition);
        }


        // 右パネル
        void InRightPanel(LegacyUIView view, bool quick)
        {
            // Uses the default +64 px offset in both directions: right panels enter from the right
            // and also leave toward the right.
            InView (view, quick);
        }

        void InRightPanel (LegacyUIView view)
        {
            InRightPanel(view, false);
        }

        // 225:右パネル
        void OutRightPanel(LegacyUIView view, bool quick)
        {
            OutView(view, quick);
        }

        void OutRightPanel(LegacyUIView view)
        {
            OutRightPanel(view, false);
        }


        // 左パネル
        void InLeftPanel(LegacyUIView view)
        {
            // Left panels enter from 64 px to the left and leave toward the left.
            InView(view, false, new Vector2(-64.0f, 0.0f));
        }

        void OutLeftPanel(LegacyUIView view)
        {
            OutView(view, false, new Vector2(-64.0f, 0.0f));
        }


        // タイトル
        void InTitle(LegacyUIView view, bool right)
        {
            // The 128 px offset sets which side the title enters from: the right when `right` is
            // true, otherwise the left.
            InView(view, false, new Vector2(right? 128.0f : -128.0f, 0.0f));
        }

        void OutTitle(LegacyUIView view, bool left)
        {
            // Leaves toward the left when `left` is true, otherwise toward the right; paired with
            // `InTitle`, this moves titles sideways in the direction of the page change.
            OutView(view, false, new Vector2(left? -128.0f : 128.0f, 0.0f));
        }


        // ヘルプ
        void InHelp(LegacyUIView view, bool quick)
        {
            // Help always enters from 128 px to the right.
            InView(view, quick, new Vector2(128.0f, 0.0f));
        }

        void OutHelp(LegacyUIView view, bool quick)
        {
            // Help always leaves toward the left, so consecutive help texts pass from right to
            // left.
            OutView(view, quick, new Vector2(-128.0f, 0.0f));
        }


        // モデル用のアニメーション
        void InModels(CharacterCreateModel[] models, int animationId, Vector3 v)
        {

            // The first 0.3 s Play on `animationId` has an empty update, so it only delays, and
            // its completion flag decides the path. On a full finish, the models are shown
            // transparent with their state color and then slide and fade in over another 0.3 s. If
            // the delay was cut short, they appear at once at full alpha and face the camera.
            _uiAnimationGroup.Play(0.3f, animationId, null,
                (t, param) => {

                },
                (finished) => {

                    if (finished)
                    {
                        // 完全に止まっている時
                        foreach (CharacterCreateModel model in models)
                        {
                            // Models not in the Deselected state get the select color; Deselected
                            // models get the deselect color.
                            Color color = (model.state != CharacterCreateModel.ControlState.Deselected ? CharacterCreateConstant.ModelSelectColor : CharacterCreateConstant.ModelDeselectColor);

                            model.SetVisible(true);
                            model.SetColor(color);
                            model.SetAlpha(0.0f);
                        }

                        _uiAnimationGroup.Play(0.3f, animationId, null,
                            (t, param) => {

                                foreach (CharacterCreateModel model in models)
                                {
                                    Vector3 position = model.GetRootPosition();
                                    // Only v.x is used. The position is rebuilt from the root each
                                    // tick, easing x from root + v.x to root while y and z stay at
                                    // root.
                                    position.x = MathHelper.Lerp(position.x + v.x, position.x, EaseHelper.QuadEaseOut(t));
                                    model.SetPosition(position);

                                    model.SetAlpha(MathHelper.Lerp(0, 1, t));

                                    SetCharaRotationByCamera(model);
                                }

                            },
                            (finished2) => {

                                foreach (CharacterCreateModel model in models)
                                {
                                    // Forces full alpha at the end, whatever the last tick's value
                                    // was.
                                    model.SetAlpha(1);
                                }

                            }
                        );

                    }
                    else
                    {
                        // すでに再生中だった時
                        foreach (CharacterCreateModel model in models)
                        {
                            model.SetVisible(true);
                            model.SetAlpha(1);

                            SetCharaRotationByCamera(model);
                        }
                    }
                }
            );

        }

        void OutModels(CharacterCreateModel[] models, int animationId, Vector3 v)
        {

            // Each tick eases x from root to root + v.x and fades alpha linearly from 1 to 0. On
            // completion the color is reset to the select color and the models are hidden; the
            // next `InModels` recomputes positions from the root.
            _uiAnimationGroup.Play(0.3f, animationId, null,
                (t, param) => {

                    foreach (CharacterCreateModel model in models)
                    {
                        Vector3 position = model.GetRootPosition();
                        position.x = MathHelper.Lerp(position.x, position.x + v.x, EaseHelper.QuadEaseOut(t));
                        model.SetPosition(position);

                        model.SetAlpha(MathHelper.Lerp(1, 0, t));
                    }
                },
                (finished) => {

                    foreach (CharacterCreateModel model in models)
                    {
                        model.SetColor(CharacterCreateConstant.ModelSelectColor);
                        model.SetVisible(false);
                    }

                }
            );

        }

        // SET周りの変化
        void MoveSelectedModels (CharacterCreateModel[] models, int animationId)
        {

            // Start positions and colors are captured once, and target colors are fixed by each
            // model's state at call time. Each tick eases the position toward the root position,
            // read anew every tick, while the color blends linearly without easing. Models also
            // keep facing the camera.
            Vector3[] from_positions = new Vector3[models.Length];
            Color[] from_colors = new Color[models.Length];
            Color[] to_colors = new Color[models.Length];

            for (int i = 0; i < models.Length; i++)
            {
                CharacterCreateModel model = models[i];
                from_positions[i] = model.GetPosition();               
                from_colors[i] = model.GetColor();
                to_colors[i] = (model.state != CharacterCreateModel.ControlState.Deselected ? CharacterCreateConstant.ModelSelectColor : CharacterCreateConstant.ModelDeselectColor);
            }

            _uiAnimationGroup.Play(0.3f, animationId, null,
                (t, param) => {
                    for (int i = 0; i < models.Length; i++)
                    {
                        CharacterCreateModel model = models[i];
                        model.SetPosition(MathHelper.Lerp(from_positions[i], model.GetRootPosition(), EaseHelper.QuadEaseOut(t)));
                        model.SetColor(Color.Lerp(from_colors[i], to_colors[i], t));
                        SetCharaRotationByCamera(model);
                    }
                },
                (finished) => {

                }
            );
        }
        void MoveEditModel (CharacterCreateModel model, bool rotationEnable)
        {

            // The start position and rotation are captured before any change.
            Vector3 from_pos = model.GetPosition();
            Quaternion from_rot = model.GetRotation();
            // When rotation is enabled, the model is briefly placed at its root and turned to face
            // the camera, only to record the end rotation `to_rot`. The first tick puts the
            // position back on the path from `from_pos`.
            if (rotationEnable) {
                model.SetPosition (model.GetRootPosition ());
                SetCharaRotationByCamera(model);
            }
            Quaternion to_rot = model.GetRotation();

            // Always uses animation id 0, separate from the model groups 1 and 2. The position is
            // eased toward the root, read each tick, over 0.6 s.
            _uiAnimationGroup.Play(0.6f, 0, null,
                (t, param) => {
                    Vector3 to_pos = model.GetRootPosition();
                    model.SetPosition(MathHelper.Lerp(from_pos, to_pos, EaseHelper.QuadEaseOut(t)));

                    if (rotationEnable) {
                        SetCharaRotationByCamera(model);
                        // Overwrites the camera-facing rotation set just above with a linear slerp
                        // toward `to_rot`, so rotation advances linearly while position is eased.
                        model.SetRotation(Quaternion.Slerp (from_rot, to_rot, t));
                    }
                },
                (finished) => {

                }
            );
        }

        // 性別モデル
        void InGenderModel(bool right)
        {    // 246:性別モデルアニメ再生
            // Gender models use group id 1, the same id as the edit base model animations. They
            // enter from +0.1 on x when `right` is true, otherwise from -0.1.
            InModels(_baseModels, 1, new Vector3(right ? 0.1f : -0.1f, 0.0f, 0.0f));
        }

        void OutGenderModel()
        {    // 254:性別非選択モデルのアニメ再生停止
            // Gender models always leave toward -0.1 on x.
            OutModels(_baseModels, 1, new Vector3(-0.1f, 0.0f, 0.0f));

        }
        void MoveGenderModel ()
        {
            MoveSelectedModels(_baseModels, 1);
        }

        // プリセットモデル
        void InPresetModel(bool right)
        {

            // Preset models use group id 2, shared with the name-input model.
            InModels(_currentPresetModels, 2, new Vector3(right ? 0.1f : -0.1f, 0.0f, 0.0f));
        }

        void OutPresetModel(bool left)
        {
            // Leaves toward -0.1 when `left` is true, otherwise toward +0.1.
            OutModels(_currentPresetModels, 2, new Vector3(left ? -0.1f : 0.1f, 0.0f, 0.0f));
        }

        void MovePresetModel()
        {
            MoveSelectedModels(_currentPresetModels, 2);
        }

        // ムード選択モデル
        void InModeSelectModel(bool right)
        {   // 318:ムード選択モデル

            // Moving forward fades the base model in from +0.1 on x; inside this branch `right` is
            // true, so the conditional offset is always 0.1. Moving back glides the base model to
            // its root and turns it to face the camera.
            if (right)
            {

                CharacterCreateModel[] models = {_editModel.baseModel};
                InModels(models, 1, new Vector3(right ? 0.1f : -0.1f, 0.0f, 0.0f));

            }
            else
            {
                MoveEditModel (_editModel.baseModel, true);
            }
        }

        void OutModeSelectModel(bool right)
        {   // 334:選択モードモデルのアニメ

            CharacterCreateModel[] models = {_editModel.baseModel};
            // The base model leaves to +0.1 when `right` is true, otherwise to -0.1, on group id
            // 1.
            OutModels (models, 1, new Vector3 (right ? 0.1f : -0.1f, 0.0f, 0.0f));
        }

        // 顔モデル
        void InFaceModel(bool defaultIn)
        {   // 340:顔モデル
            // Glides the base model back to its root and turns it toward the camera over 0.6 s.
            MoveEditModel (_editModel.baseModel, true);
        }

        void OutFaceModel()
        {   // 347:顔編集モデルのアニメ再生
            // The face-edit base model always leaves toward +0.1 on x.
            CharacterCreateModel[] models = {_editModel.baseModel};
            OutModels (models, 1, new Vector3 (0.1f, 0.0f, 0.0f));
        }

        // 髪型モデル
        void InHairModel(bool rotationEnable)
        {
            // The model is turned toward the camera only when `rotationEnable` is true; otherwise
            // only its position moves.
            MoveEditModel(_editModel.baseModel, rotationEnable);
        }

        // 245:詳細モデル
        void InDetailModel()
        {
            // Moves the base model to its root without changing its rotation.
            MoveEditModel(_editModel.baseModel, false);
        }

        void InDetail2Model(bool defaultIn)
        {   // 329:詳細2モデルアニメ
            // In the default case the base model glides to its root without rotating. Otherwise it
            // fades in from -0.1 on x through the group 1 path.
            if (defaultIn)
            {
                MoveEditModel(_editModel.baseModel, false);
            }
            else
            {
                CharacterCreateModel[] models = {_editModel.baseModel};
                InModels (models, 1, new Vector3 (-0.1f, 0.0f, 0.0f));
            }
        }

        void OutDetail2Model()
        {   // 336:詳細2モデル非選択アニメ
            CharacterCreateModel[] models = {_editModel.baseModel};
            // Leaves toward -0.1 on x, matching the side `InDetail2Model` enters from.
            OutModels (models, 1, new Vector3 (-0.1f, 0.0f, 0.0f));
        }


        // ネーム入力モデル
        void InNameInputModel()
        { // 263:ネーム入力モデルアニメ
            CharacterCreateModel[] models = {_editModel.presetModel};
            // The name-input step shows the preset model, not the base model, on group id 2,
            // entering from +0.1.
            InModels (models, 2, new Vector3 (0.1f, 0.0f, 0.0f));
        }

        void OutNameInputModel()
        {   // 271:ネーム入力モデル非選択アニメ
            CharacterCreateModel[] models = {_editModel.presetModel};
            // Leaves toward +0.1 on x through group id 2.
            OutModels (models, 2, new Vector3 (0.1f, 0.0f, 0.0f));
        }


        void SetNextTitle()
        {   // 1000:次のタイトルの設定
            // Slot 0 holds the current mode's title, slot 1 the previous mode's and slot 2 the
            // next mode's. The title is resized after all three are set.
            _menuUI._title.texts[0].text = GetTitleMessage(_mode);
            _menuUI._title.texts[1].text = GetTitleMessage(_prevMode);
            _menuUI._title.texts[2].text = GetTitleMessage(_nextMode);
            _menuUI._title.ResizeText();
        }

        void SetNextHelp(string message, bool quick)
        {    // 1022:次のヘルプ設定
            // `& 0x1` toggles the index between 0 and 1 (0 gives 1, 1 gives 0). The new message is
            // written into the help view that was not last used, so two help views take turns.
            _helpIndex = (_helpIndex + 1) & 0x1;
            _menuUI._helps[_helpIndex].SetText(message);
        }

        string GetTitleMessage(CharacterCreateMode mode)
        {    // 1135:タイトルを何にするか

            // Maps each mode to a message id, and the ids do not follow the enum order (Face is
            // 83, Age is 84). A mode with no case returns an empty string without calling
            // `GetMessage`.
            int id = -1;
            switch (mode)
            {
                case CharacterCreateMode.Gender:
                    id = 80;
                    break;

                case CharacterCreateMode.Preset:
                    id = 81;
                    break;

                case CharacterCreateMode.ModeSelect:
                    id = 82;
                    break;

                case CharacterCreateMode.Age:
                    id = 84;
                    break;

                case CharacterCreateMode.Shape:
                    id = 85;
                    break;

                case CharacterCreateMode.Face:
                    id = 83;
                    break;

                case CharacterCreateMode.Hair:
                    id = 86;
                    break;

                case CharacterCreateMode.Detail:
                    id = 87;
                    break;

                case CharacterCreateMode.Detail1:
                    id = 88;
                    break;

                case CharacterCreateMode.Detail2:
                    id = 89;
                    break;

                case CharacterCreateMode.Voice:
                    id = 92;
                    break;

                case CharacterCreateMode.NameInput:
                    id = 90;
                    break;

                case CharacterCreateMode.FinalConfirm:
                    id = 91;
                    break;

                default:
                    return string.Empty;
            }

            return _message.GetMessage(id);
        }

        string GetHelpMessage(CharacterCreateMode mode)
        {    // 1169:ヘルプメッセージ

            // Each help id is the mode's title id plus 20; for example, Gender goes from 80 to 100
            // and Voice from 92 to 112. There is no default case, so an unmatched mode passes -1
            // to `GetMessage`.
            int id = -1;
            switch (mode)
            {
                case CharacterCreateMode.Gender:
                    id = 100;
                    break;
                case CharacterCreateMode.Preset:
                    id = 101;
                    break;
                case CharacterCreateMode.ModeSelect:
                    id = 102;
                    break;
                case CharacterCreateMode.Age:
                    id = 104;
                    break;
                case CharacterCreateMode.Shape:
                    id = 105;
                    break;
                case CharacterCreateMode.Face:
                    id = 103;
                    break;
                case CharacterCreateMode.Hair:
                    id = 106;
                    break;
                case CharacterCreateMode.Detail:
                    id = 107;
                    break;
                case CharacterCreateMode.Detail1:
                    id = 108;
                    break;
                case CharacterCreateMode.Detail2:
                    id = 109;
                    break;
                case CharacterCreateMode.Voice:
                    id = 112;
                    break;
                case CharacterCreateMode.NameInput:
                    id = 110;
                    break;
                case CharacterCreateMode.FinalConfirm:
                    id = 111;
                    break;
            }
            return _message.GetMessage(id);
        }

        string GetDetailHelpMessage(CharacterCreateDetailMode detailMode)
        {   // 1320:詳細ヘルプメッセージ

            // Detail sub-modes map to ids 120 to 124 in case order; any other value passes -1.
            int id = -1;
            switch (detailMode)
            {
                case CharacterCreateDetailMode.HairColor:
                    id = 120;
                    break;
                case CharacterCreateDetailMode.EyeColor:
                    id = 121;
                    break;
                case CharacterCreateDetailMode.SkinColor:
                    id = 122;
                    break;
                case CharacterCreateDetailMode.BreastSize:
                    id = 123;
                    break;
                case CharacterCreateDetailMode.MuscleMass:
                    id = 124;
                    break;
            }
            return _message.GetMessage(id);
        }

        string GetDetail1HelpMessage(CharacterCreateDetail1Mode detail1Mode)
        {   // 1380:詳細ヘルプメッセージ

            // Detail1 sub-modes map to ids 130 to 134 in case order; any other value passes -1.
            int id = -1;
            switch (detail1Mode)
            {
                case CharacterCreateDetail1Mode.HairSubColor:
                    id = 130;
                    break;
                case CharacterCreateDetail1Mode.HairShadeAddColor:
                    id = 131;
                    break;
                case CharacterCreateDetail1Mode.HairAdjust:
                    id = 132;
                    break;
                case CharacterCreateDetail1Mode.NoseAdjust:
                    id = 133;
                    break;
                case CharacterCreateDetail1Mode.NoseShape:
                    id = 134;
                    break;
            }
            return _message.GetMessage(id);
        }

        string GetDetail2HelpMessage(CharacterCreateDetail2Mode detail2Mode)
        {   // 1440:詳細ヘルプメッセージ

            // Detail2 sub-modes map to ids 140 to 144 in case order; any other value passes -1.
            int id = -1;
            switch (detail2Mode)
            {
                case CharacterCreateDetail2Mode.EyeSize:
                    id = 140;
                    break;
                case CharacterCreateDetail2Mode.EyePosition:
                    id = 141;
                    break;
                case CharacterCreateDetail2Mode.EyebrowColor:
                    id = 142;
                    break;
                case CharacterCreateDetail2Mode.EyebrowPosition:
                    id = 143;
                    break;
                case CharacterCreateDetail2Mode.MouthAdjust:
                    id = 144;
                    break;
            }
            return _message.GetMessage(id);
        }

        void SetCharaRotationByCamera(CharacterCreateModel model)
        {
            // The target is the camera position with y replaced by the model's own y, so `LookAt`
            // turns the model only around the vertical axis and it stays upright. For example, a
            // camera at (0, 1.5, -3) and a model at y 0 give the target (0, 0, -3).
            Vector3 look_at_position = _charaCamera.GetPosition();
            look_at_position.y = model.GetPosition().y;
            model.GetTransform().LookAt(look_at_position);
        }

        // ３Ｄショッピングと同じ4パターン(初期ランダム2、カスタム引継ぎ、女男それぞれ)は作る
        void SetDefaultAvatars() {

            // Fills four avatar slots per gender. Slots 0 and 2 are random presets. Slot 1 comes
            // from the character being created when its saved gender matches, otherwise from
            // another random preset. Slot 3 takes slot 1's value.
            CharacterData autoCharData = GetCreatingCharacterData();

            // 男(ランダム)
            _maleAvatarDatas[0] = _presetData.GetRandomPresetMale();

            // With no creating character, or one of the other gender, slot 1 falls back to a
            // random preset. Otherwise `CopyAvatarData` writes into the existing slot 1 element,
            // using that gender's face and hair resources and its top and bottom constants.
            if (autoCharData != null && autoCharData.saveHumanAvatar.gender == GenderType.Male) {
                CharacterCreateUtil.CopyAvatarData(_maleAvatarDatas[1], autoCharData.saveHumanAvatar,
                    _characterCreateResources.maleFaces,
                    _characterCreateResources.maleHairs,
                    _characterCreateResources.maleFrontHairs,
                    _characterCreateResources.maleBackHairs,
                    _characterCreateResources.maleAddHairs,
                    CharacterCreateConstant.MaleTops,
                    CharacterCreateConstant.MaleBottoms
                );
            } else {
                _maleAvatarDatas[1] = _presetData.GetRandomPresetMale();
            }

            // 男2(ランダム)
            _maleAvatarDatas[2] = _presetData.GetRandomPresetMale();

            // 引継ぎプリセットデータの状態で初期化
            _maleAvatarDatas[3] = _maleAvatarDatas[1];

            // 女(ランダム)
            _femaleAvatarDatas[0] = _presetData.GetRandomPresetFemale();

            if (autoCharData != null && autoCharData.saveHumanAvatar.gender == GenderType.Female) {
                CharacterCreateUtil.CopyAvatarData(_femaleAvatarDatas[1], autoCharData.saveHumanAvatar,
                    _characterCreateResources.femaleFaces,
                    _characterCreateResources.femaleHairs,
                    _characterCreateResources.femaleFrontHairs,
                    _characterCreateResources.femaleBackHairs,
                    _characterCreateResources.femaleAddHairs,
                    CharacterCreateConstant.FemaleTops,
                    CharacterCreateConstant.FemaleBottoms);
            } else {
                _femaleAvatarDatas[1] = _presetData.GetRandomPresetFemale();
            }
            // 女2(ランダム)
            _femaleAvatarDatas[2] = _presetData.GetRandomPresetFemale();

            // 引継ぎプリセットデータの状態で初期化
            _femaleAvatarDatas[3] = _femaleAvatarDatas[1];
        }

        // 2016/05/05 背景ジェスチャ
        void SetMainAreaGestureEnabled(bool b)
        {
            // ロード中にDisableではロード後のリソースロード完了処理が通らず、復帰しませんのでEnableの場合は別途処理する
            _mainAreaGesture.GetView().SetUserInteractionEnabled(b);
            // The view's interaction and the gesture recognizer are switched together with the
            // same flag.
            _mainAreaGesture.SetEnabled(b);
        }

        void SetModelGestureEnabled(bool b)
        {
            // ロード中にDisableではロード後のリソースロード完了処理が通らず、復帰しませんのでEnableの場合は別途処理する
            _modelAreaGesture.GetView().SetUserInteractionEnabled(b);
            // The same paired switch as `SetMainAreaGestureEnabled`, applied to the model-area
            // gesture.
            _modelAreaGesture.SetEnabled(b);
        }

        void SetPageDotMax()
        {

            // Starts at 1, which is also the result for any boot type not listed. Mode-select
            // index 0 picks a type's normal table and any other index its extension table; the
            // page count is that table's length. The dot strip is 32 px wide per page, so the 11
            // entries of `PartnerExtensionModeTable2` give 352 x 32.
            int maxPage = 1;

            if (_bootType == CharacterCreateType.Default) {
                // モードによるページ数
                if (_menuUI._modeSelectWindow.GetSelectIndex() == 0)
                {
                    maxPage = NormalModeTable.Length;
                }
                else
                {
                    maxPage = ExtensionModeTable.Length;
                }
            } else if (_bootType == CharacterCreateType.DefaultPartner) {
                if (_menuUI._modeSelectWindow.GetSelectIndex() == 0)
                {
                    maxPage = PartnerNormalModeTable2.Length;
                }
                else
                {
                    maxPage = PartnerExtensionModeTable2.Length;
                }
            } else if (_bootType == CharacterCreateType.PartnerCoordinate || _bootType == CharacterCreateType.BeautySalonForPartner) {
                // モードによるページ数
                if (_menuUI._modeSelectWindow.GetSelectIndex() == 0)
                {
                    maxPage = PartnerNormalModeTable.Length;
                }
                else
                {
                    maxPage = PartnerExtensionModeTable.Length;
                }
            } else if (_bootType == CharacterCreateType.BeautySalonForPlayer) {
                // モードによるページ数
                if (_menuUI._modeSelectWindow.GetSelectIndex() == 0)
                {
                    maxPage = NormalModeTable.Length;
                }
                else
                {
                    maxPage = ExtensionModeTable.Length;
                }
            } else if (_bootType == CharacterCreateType.PartnerName || _bootType == CharacterCreateType.PartnerRename) {
                maxPage = 1;
            } else if (_bootType == CharacterCreateType.PlayerRename) {
                maxPage = 1;
            }

            _menuUI._pageDot.SetPages(maxPage);
            _menuUI._pageDot.SetSize(new Vector2(32.0f * maxPage, 32.0f));
        }

        void SetCurrentPage()
        {

            // Mode-select index 0 again chooses the normal table. Default uses `NormalModeTable`
            // or `ExtensionModeTable`, and DefaultPartner the "2" tables. PartnerCoordinate and
            // both beauty-salon types use the partner tables. Name and rename types stay on page
            // 0, and other boot types leave the page unchanged.
            if (_bootType == CharacterCreateType.Default) {
                if (_menuUI._modeSelectWindow.GetSelectIndex() == 0)
                {
                    _menuUI._pageDot.SetCurrentPage(GetPageIndex(NormalModeTable));
                }
                else
                {
                    _menuUI._pageDot.SetCurrentPage(GetPageIndex(ExtensionModeTable));
                }
            } else if (_bootType == CharacterCreateType.DefaultPartner) {
                if (_menuUI._modeSelectWindow.GetSelectIndex() == 0)
                {
                    _menuUI._pageDot.SetCurrentPage(GetPageIndex(PartnerNormalModeTable2));
                }
                else
                {
                    _menuUI._pageDot.SetCurrentPage(GetPageIndex(PartnerExtensionModeTable2));
                }
            } else if (_bootType == CharacterCreateType.PartnerCoordinate || _bootType == CharacterCreateType.BeautySalonForPlayer || _bootType == CharacterCreateType.BeautySalonForPartner) {
                if (_menuUI._modeSelectWindow.GetSelectIndex() == 0)
                {
                    _menuUI._pageDot.SetCurrentPage(GetPageIndex(PartnerNormalModeTable));
                }
                else
                {
                    _menuUI._pageDot.SetCurrentPage(GetPageIndex(PartnerExtensionModeTable));
                }
            } else if (_bootType == CharacterCreateType.PartnerName || _bootType == CharacterCreateType.PartnerRename) {
                _menuUI._pageDot.SetCurrentPage(0);
            } else if (_bootType == CharacterCreateType.PlayerRename) {
                _menuUI._pageDot.SetCurrentPage(0);
            }
        }

        // 新しいパートナーの作成 (詳細モード) のページ
        private static readonly CharacterCreateMode[] PartnerExtensionModeTable2 = {
            CharacterCreateMode.Gender, CharacterCreateMode.Preset, CharacterCreateMode.ModeSelect, CharacterCreateMode.Age, CharacterCreateMode.Shape,
            CharacterCreateMode.Face, CharacterCreateMode.Hair, CharacterCreateMode.Detail, CharacterCreateMode.Voice, CharacterCreateMode.NameInput, CharacterCreateMode.FinalConfirm,
        };

        /// <summary>
        /// Finds the first position of `_mode` in the table by linear search, for example Voice in
        /// `PartnerExtensionModeTable2` gives 8. A mode not in the table returns 0, the same as the
        /// first page.
        /// </summary>
        int GetPageIndex(CharacterCreateMode[] table)
        {
            int index = 0;

            for (int i = 0; i < table.Length; i++)
            {
                if (table[i] == _mode)
                {
                    index = i;
                    break;
                }
            }

            return index;
        }

    }
}
