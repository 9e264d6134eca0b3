/*
 * Runs a ride-management screen as a per-frame state machine. Start fills a shared RideMenuContext
 * and enters Load, which pushes a side panel and then goes one of two ways: it requests the ride
 * list from the server and waits for OnRecvCharacterRideEvent to move to Init, or it goes straight
 * to Init. Init builds the observer, the menu UI, the preview-model helper and three sub-states,
 * after which each Update call drives the preview loading, the sort/filter popup and the active
 * IRideMenuState. Side-panel buttons swap the active sub-state through SelectMenu, and list
 * callbacks forward to the sub-states and replace the 3D preview. The back button starts close
 * animations and moves to Release, which waits for them before freeing everything and reaching
 * None, the value IsFinished checks.
 */
using UnityEngine;



namespace Briletro
{
    public class RideMenuMain : UIControllableObserverListner, IScene, ISidePanelMenu
    {
        /// <summary>
        /// Update dispatches only Init, Update and Release. Load's work runs once inside
        /// TransitionState, and None marks the scene as finished.
        /// </summary>
        private enum StateId
        {
            None,
            Load,
            Init,
            Update,
            Release,
        }

        /// <summary>
        /// These values double as side-panel button tags: they are cast to int when the buttons are
        /// pushed and cast back in OnPointerUpMenuButton, so the numbers must stay in step on both
        /// sides.
        /// </summary>
        private enum MenuType
        {
            Ride        = 1,
            LimitBreak  = 2,
            Skin        = 3,
            Back        = 4,
        }

        /// <summary>
        /// Loading means a preview character was added but its model was not ready yet, so
        /// UpdatePreviewModel finishes the setup on a later frame. Ready means InitPreviewModel has
        /// run.
        /// </summary>
        private enum PreviewModelState
        {
            None,
            Loading,
            Ready,
        }

        /// <summary>
        /// This yaw is passed to the preview helper and reused as the fixed Y angle when the
        /// character's pitch is rebuilt in RotatePreviewModel.
        /// </summary>
        private const float PreviewModelRotationY = 180f;
        /// <summary>
        /// This is the upper bound on preview scale for ride-list items, and the Wide value is the
        /// bound for skin-list items. CalcPreviewModelBoundsScale returns the smaller of this bound
        /// and the scale that fits the view.
        /// </summary>
        private const float PreviewModelScale = 0.7f;
        private const float PreviewModelScaleWide = 1.0f;
        /// <summary>
        /// Degrees of rotation per unit of drag delta. For example, a drag of 40 units turns the
        /// model by 10 degrees.
        /// </summary>
        private const float PreviewModelRotationSensitivity = 0.25f;

        private StateId stateId;
        private MenuType menuType;

        private UICanvas uiCanvas;
        private UIControllableObserver uiObserver;
        private LegacyUICreator uiCreator;

        private LegacyUISortFilterRide uiRideFilterPopup;

        /// <summary>
        /// Shared with uiMenu and with each sub-state. It holds the data passed to Start plus
        /// playerStatus, which Load fills in.
        /// </summary>
        private RideMenuContext context = null;
        private UIRideMenu uiMenu = null;

        private LegacyUICharacterLoadAndGesture characterLoadAndGesture;
        private PreviewModelState previewModelState;
        private Character   previewChara;
        /// <summary>
        /// previewModelPosition, previewModelScale and previewModelViewSize are copied from either
        /// the normal or the wide constants by the list callbacks just before CreatePreviewModel,
        /// so they pick the layout for the model about to be built.
        /// </summary>
        private Vector2     previewModelPosition;
        private float       previewModelScale;
        private Vector2     previewModelViewSize;

        /// <summary>
        /// Stays null until SelectMenu first runs in Init. StateUpdate, the list callbacks and the
        /// packet handlers call it directly, so they must not run before Init.
        /// </summary>
        private IRideMenuState currentState;
        private RideMenuStateRide stateRide;
        private RideMenuStateLimitBreak stateLimitBreak;
        private RideMenuStateSkin stateSkin;

        /// <summary>
        /// These offsets are added to the uiRideInfo panel position in LocatePreviewModel. The view
        /// sizes are the areas that CalcPreviewModelBoundsScale fits the model's extents into.
        /// </summary>
        private readonly Vector2 PreviewModelPosition       = new Vector2(-112f,  48f);
        private readonly Vector2 PreviewModelViewSize       = new Vector2( 360f, 240f);
        private readonly Vector2 PreviewModelPositionWide   = new Vector2( 0f , -30f);
        private readonly Vector2 PreviewModelViewSizeWide   = new Vector2( 500f, 320f);

        public RideMenuMain()
        {
            DebugGCWatcher.Register(this);
        }

        /// <summary>
        /// The context must be filled before TransitionState, because Load reads saveData and
        /// userData straight away.
        /// </summary>
        public void Start(FieldContext inFieldContext, FieldMessageResource inMessageResource, LegacyUICreator inUICreator, MasterDatas inMasterDatas, SaveData inSaveData, UserData inUserData)
        {
            uiCanvas = UICanvasManager.getInstance().getCanvas(14);
            uiCreator = inUICreator;

            context = new RideMenuContext();
            context.fieldContext    = inFieldContext;
            context.messageResource = inMessageResource;
            context.masterDatas     = inMasterDatas;
            context.saveData        = inSaveData;
            context.userData        = inUserData;

            TransitionState(StateId.Load);
        }

        /// <summary>
        /// Load has no case here. While a ride-list request is pending the scene sits in Load doing
        /// nothing per frame, until OnRecvCharacterRideList moves it on.
        /// </summary>
        public void Update()
        {
            switch (stateId)
            {
                case StateId.Init: StateInit(); break;
                case StateId.Update: StateUpdate(); break;
                case StateId.Release: StateRelease(); break;
            }
        }

        /// <summary>
        /// This may be called in any state. Release skips members that were never created.
        /// </summary>
        public void Destroy()
        {
            Release();
        }

        public bool IsFinished()
        {
            return (stateId == StateId.None);
        }

        /// <summary>
        /// Only Load has an entry action. Every other state does its work on the next Update call,
        /// so a move to Init from Load runs Init on the following frame.
        /// </summary>
        private void TransitionState(StateId newState)
        {
            stateId = newState;

            switch (stateId)
            {
                case StateId.Load: Load(); break;
            }
        }

        /// <summary>
        /// PreCreateRootMenu pushes the side panel with its controls disabled, and CreateRootMenu
        /// enables them again once Init has built the menu.
        /// </summary>
        private void Load()
        {
            PreCreateRootMenu();

            // 自分のキャラクター情報Get
            context.playerStatus = context.saveData.GetCharacterStatus(context.saveData.GetPlayer().id);

            // 必要ならサーバーへ送信
            if (context.userData.rideList.needUpdate)
            {
                // The reply arrives as a GetCharacterList operation in OnRecvCharacterRideEvent,
                // which hides the icon and moves to Init.
                context.fieldContext.sendBuffer.SendCharacterRideListReq();
                context.fieldContext.connectingIcon.Show();
            }
            else
            {
                TransitionState(StateId.Init);
            }
        }

        private void StateInit()
        {
            // IsInitAnimationSidePanel always returns false in this class, so Init runs on the
            // first Init frame.
            if (IsInitAnimationSidePanel())
            {
                return;
            }

            Init();
        }

        private void Init()
        {
            // UIゲート準備
            uiObserver = new UIControllableObserver(uiCanvas, this);
            // The observer is given this object as its listener, and enable-state changes come
            // back through TotalizedEnableStatedChanged.
            UIGlobal.uiManager.instantiateAndAdd(uiObserver);

            // UIルートメニュー構築
            CreateRootMenu();

            // UIメニュー構築
            uiMenu = new UIRideMenu(uiCanvas, context, uiCreator);
            uiMenu.Init();

            // Ride-list events go to the current sub-state, while skin-list events always go to
            // stateSkin. The item-selection handlers also swap the preview model.
            uiMenu.uiRideList.pointerUpSelectedCallback      = new UIRideListMenu.OnPointerUpSelectedCallback(this.OnPointerUpRideListItem);
            uiMenu.uiRideList.pointerUpButtonCallback        = new UIRideListMenu.OnPointerUpButtonCallback(this.OnPointerUpRideListItemButton);
            uiMenu.uiRideList.pointerUpWindowButtonCallback  = new UIRideListMenu.OnPointerUpSortFilterCallback(this.OnPointerUpRideListWindowButton);
            uiMenu.uiRideSkinList.pointerUpSelectedCallback  = new UIRideSkinListMenu.OnPointerUpSelectedCallback(this.OnPointerUpRideSkinListItem);
            uiMenu.uiRideSkinList.pointerUpButtonCallback    = new UIRideSkinListMenu.OnPointerUpButtonCallback(this.OnPointerUpRideSkinListItemButton);
            uiMenu.uiRideSkinList.pointerUpWindowButtonCallback = new UIRideSkinListMenu.OnPointerUpSortFilterCallback(this.OnPointerUpRideSkinListWindowButton);

            // プレビューモデル
            characterLoadAndGesture = new LegacyUICharacterLoadAndGesture();
            characterLoadAndGesture.Init(uiCanvas.getOrderInLayer(), uiCanvas.getWorldCamera());
            characterLoadAndGesture.SetLeft(false);
            characterLoadAndGesture.characterLoader = context.fieldContext.characterLoader;
            characterLoadAndGesture.characterStoreDatas = new LegacyUICharacterStoreData[0];
            characterLoadAndGesture.SetCharacteRotationY(PreviewModelRotationY);
            characterLoadAndGesture.SetCharacterScale(PreviewModelScale);

            // The drag area is created on canvas 0 rather than the menu canvas, so Release
            // destroys its GameObject explicitly.
            UICanvas uiField = UICanvasManager.getInstance().getCanvas(0);
            characterLoadAndGesture.canvasOrientation = context.fieldContext.canvasOrientation;
            characterLoadAndGesture.modelDragArea = uiCreator.CreateGestureView(uiField.canvasTransform, characterLoadAndGesture.modelAreaGesture);
            characterLoadAndGesture.modelAreaGesture.drag = new LegacyUIGestureRecognizer.DragCallback(OnDragPreviewModel);
            // Gestures stay off until InitPreviewModel enables them after a model is ready.
            characterLoadAndGesture.SetModelGestureEnabled(false);

            // 各機能ステート
            stateRide           = new RideMenuStateRide(context, uiMenu, uiObserver);
            stateLimitBreak     = new RideMenuStateLimitBreak(context, uiMenu, uiObserver);
            stateSkin           = new RideMenuStateSkin(context, uiMenu, uiObserver);

            // 初期メニュー
            SelectMenu(MenuType.Ride);

            // 即描画
            LocateObjects();

            TransitionState(StateId.Update);
        }

        /// <summary>
        /// The preview loader is advanced before the side-panel check so loading continues
        /// regardless of its result.
        /// </summary>
        private void StateUpdate()
        {
            // プレビューモデル更新
            UpdatePreviewModel();

            // サイドパネル切替制御中は下記適用しない
            if (!StateUpdateSidePanel())
            {
                return;
            }

            // When the popup reports a pressed button, Decision applies the filter, and any other
            // button restores the popup's previous selection. Either way control is given back and
            // the popup is closed, yet its Update still runs on that same frame.
            if (uiRideFilterPopup != null && uiRideFilterPopup.IsActive())
            {
                // フィルター項目を選択中はポップアップを閉じない
                LegacyUIPopupWindow.PushedButtonType pushedButton = uiRideFilterPopup.GetPushedButtonType();
                if (pushedButton != LegacyUIPopupWindow.PushedButtonType.None)
                {
                    if (pushedButton == LegacyUIPopupWindow.PushedButtonType.Decision)
                    {
                        // OK時ソート絞込反映
                        SortFilterTypeData[] filterTypeData = uiRideFilterPopup.GetFilterData();
                        // The filter is applied by rebuilding the data list from master, save and
                        // user data, then reloading the UI list and selecting its first entry.
                        uiMenu.rideDataList.SetFilterList(filterTypeData);
                        uiMenu.rideDataList.InitDataList(context.masterDatas, context.saveData, context.userData);
                        uiMenu.uiRideList.InitList(uiMenu.rideDataList.dataList);
                        uiMenu.uiRideList.SelectItemFirst();
                    }
                    else
                    {
                        uiRideFilterPopup.RestoreSelectedIndex();
                    }

                    uiObserver.setEnableControl(true);
                    uiRideFilterPopup.Close();
                }

                uiRideFilterPopup.Update();
            }

            // 各機能ステート更新
            currentState.Update();
        }

        /// <summary>
        /// Waits until the close animations started in BackRootMenu have all ended. It then frees
        /// everything, re-enables the parent side panel and reaches None, after which IsFinished
        /// returns true.
        /// </summary>
        private void StateRelease()
        {
            if (IsReleaseAnimationSidePanel())
            {
                return;
            }

            Release();

            StateReleaseSidePanel();

            TransitionState(StateId.None);
        }

        /// <summary>
        /// This is also called from Destroy, so each member is cleared after it is freed. That
        /// makes a second call skip them. characterLoadAndGesture is null until Init has run.
        /// </summary>
        private void Release()
        {
            if (uiObserver != null)
            {
                uiObserver.setDestroyImmediately();
                uiObserver = null;
            }
            if (uiRideFilterPopup != null)
            {
                uiRideFilterPopup.Destroy();
                uiRideFilterPopup = null;
            }
            if (uiMenu != null)
            {
                uiMenu.Destroy();
                uiMenu = null;
            }
            // The drag area was created on the field canvas, so it is destroyed here rather than
            // with uiMenu.
            if (characterLoadAndGesture != null && characterLoadAndGesture.modelDragArea != null)
            {
                GameObject.DestroyImmediate(characterLoadAndGesture.modelDragArea.gameObject);
                characterLoadAndGesture.modelDragArea = null;
            }

            DestroyPreviewModel();

            ReleaseSidePanel();
        }

        // ルートリストプルダウンで項目選択
        private void OnPointerUpRideListItem(UIRideListItemData itemData)
        {
            // The sub-state handles the selection first. The old preview is always removed, and a
            // null item leaves no preview.
            currentState.OnPointerUpRideListItem(itemData);

            // プレビューモデル差し替え
            DestroyPreviewModel();
            if (itemData != null)
            {
                previewModelPosition = PreviewModelPosition;
                previewModelScale = PreviewModelScale;
                previewModelViewSize = PreviewModelViewSize;
                CreatePreviewModel(itemData.avatarPetData);
            }
        }

        // ルートリストプルダウン内選択でボタン押下
        private void OnPointerUpRideListItemButton(UIRideListItemData itemData, UIRideListItemData.ButtonType buttonType)
        {
            currentState.OnPointerUpRideListItemButton(itemData, buttonType);
        }

        // ルートリストプルダウンで項目選択
        private void OnPointerUpRideSkinListItem(UIRideSkinListItemData itemData)
        {
            // Skin selections go to stateSkin whatever the current menu is, and the preview uses
            // the wide position, scale and view size.
            stateSkin.OnPointerUpRideSkinLideListItem(itemData);

            // プレビューモデル差し替え
            DestroyPreviewModel();
            if (itemData != null)
            {
                previewModelPosition = PreviewModelPositionWide;
                previewModelScale = PreviewModelScaleWide;
                previewModelViewSize = PreviewModelViewSizeWide;
                CreatePreviewModel(itemData.avatarPetData);
            }
        }

        // ルートリストプルダウン内選択でボタン押下
        private void OnPointerUpRideSkinListItemButton(UIRideSkinListItemData itemData, UIRideSkinListItemData.ButtonType buttonType)
        {
            stateSkin.OnPointerUpRideSkinListItemButton(itemData, buttonType);
        }

        /// <summary>
        /// Only the SortFilter button is handled here, and other indices are ignored.
        /// </summary>
        private void OnPointerUpRideListWindowButton(UIRideListMenu.WindowButtonIndex buttonIndex)
        {
            switch (buttonIndex)
            {
                case UIRideListMenu.WindowButtonIndex.SortFilter:
                {
                    // ソート・絞込ポップアップ
                    SoundManager.PlaySE(1004);
                    CreateFilterPopup();
                    break;
                }
            }
        }

        /// <summary>
        /// Only Close is handled; it plays a sound and forwards to stateSkin.
        /// </summary>
        private void OnPointerUpRideSkinListWindowButton(UIRideSkinListMenu.WindowButtonIndex buttonIndex)
        {
            switch (buttonIndex)
            {
                case UIRideSkinListMenu.WindowButtonIndex.Close:
                {
                    // 閉じる
                    SoundManager.PlaySE(1001);
                    stateSkin.OnPointerUpRideSkinListWindowButton(buttonIndex);
                    break;
                }
            }
        }

        /// <summary>
        /// The popup is created once, on canvas 26, and reused. The filter from the data list is
        /// copied into it only at creation, so later opens keep the popup's own state. Control
        /// stays disabled until StateUpdate sees a pressed button.
        /// </summary>
        private void CreateFilterPopup()
        {
            if (uiRideFilterPopup == null)
            {
                UICanvas canvasPopup = UICanvasManager.getInstance().getCanvas(26);
                uiRideFilterPopup = new LegacyUISortFilterRide(SortFilterTypeCategory.Filter, canvasPopup, context.messageResource, uiCreator);
                uiRideFilterPopup.CreateFilterText();

                // フィルターの復元
                uiRideFilterPopup.SetFilterData(uiMenu.rideDataList.GetFilterList());
            }

            uiRideFilterPopup.Open();
            uiObserver.setEnableControl(false);
        }

        /// <summary>
        /// The old sub-state is ended before the new one begins. Re-selecting the same menu is
        /// blocked earlier, in OnPointerUpMenuButton.
        /// </summary>
        private void SelectMenu(MenuType newMenuType)
        {
            SelectMenuSidePanel(newMenuType);

            menuType = newMenuType;

            if (currentState != null)
            {
                currentState.End();
            }

            switch (menuType)
            {
                case MenuType.Ride:         currentState = stateRide; break;
                case MenuType.LimitBreak:   currentState = stateLimitBreak; break;
                case MenuType.Skin:         currentState = stateSkin; break;
            }

            currentState.Begin();
        }

        /// <summary>
        /// Control is disabled first so no input lands while the panels close. Close animations
        /// start only on panels that are active, and StateRelease waits for them.
        /// </summary>
        private void BackRootMenu()
        {
            uiObserver.setEnableControl(false);

            if (uiMenu.uiRideList.IsActive())
            {
                uiMenu.uiRideList.StartCloseAnimation();
            }
            if (uiMenu.uiRideSkinList.IsActive())
            {
                uiMenu.uiRideSkinList.StartCloseAnimation();
            }
            if (uiMenu.uiRideInfo.IsActive())
            {
                uiMenu.uiRideInfo.StartCloseAnimation();
            }

            BackRootMenuSidePanel();

            TransitionState(StateId.Release);
        }

        /// <summary>
        /// In Load and Init, uiMenu has not been built yet, and in Release it is closing, so
        /// relayout is skipped in those states.
        /// </summary>
        public void CalledChangedScreenSize()
        {
            switch (stateId)
            {
                case StateId.Load:
                case StateId.Init:
                case StateId.Release:
                    //何もしない
                    break;
                default:
                    LocateObjects();
                    break;
            }
        }

        /// <summary>
        /// Forwards the observer's enable state to the side panel, the menu and the popup. The menu
        /// and the popup may not exist yet, hence the null checks.
        /// </summary>
        public void TotalizedEnableStatedChanged(bool enable)
        {
            SetEnableControlSidePanel(enable);

            if (uiMenu != null)
            {
                uiMenu.TotalizedEnableStatedChanged(enable);
            }
            if (uiRideFilterPopup != null)
            {
                uiRideFilterPopup.SetEnableControl(enable);
            }
        }

        /// <summary>
        /// The preview is moved only when its model is ready. Otherwise InitPreviewModel positions
        /// it once loading ends.
        /// </summary>
        private void LocateObjects()
        {
            float leftX = uiCanvas.getCoords().getLeftX();
            float topY = -uiCanvas.getCoords().getTopY();

            // UIメニュー再配置
            uiMenu.LocateObjects();

            // モデル位置計算
            if (!Character.IsNullOrDestroy(previewChara) && previewChara.IsModelReady())
            {
                LocatePreviewModel();
            }

            LocateObjectsSidePanel(leftX, topY);
        }

        /// <summary>
        /// Builds coordinate data from the pet data, using motionPath for the animation group too,
        /// and adds a pet character at the origin with its name and talk turned off. If the model
        /// is already ready it is set up at once; otherwise the state becomes Loading.
        /// </summary>
        private void CreatePreviewModel(AvatarPetData avatarPetData)
        {
            // モデル作成
            CoordinateData coordData        = new CoordinateData();
            coordData.id                    = avatarPetData.id;
            coordData.modelPath             = avatarPetData.modelPath;
            coordData.texturePath           = avatarPetData.texturePath;
            coordData.utilityTexturePath    = avatarPetData.utilityTexturePath;
            coordData.motionPath            = avatarPetData.motionPath;
            coordData.animationGroupPath    = avatarPetData.motionPath;
            coordData.skeletonPath          = string.Empty;
            coordData.hitBoneName           = string.Empty;

            CharacterCoordinateAvatarData avatarData = new CharacterCoordinateAvatarData(avatarPetData.id, null, coordData);
            previewChara = context.fieldContext.characterManager.AddPetCharacter(Vector3.zero, 0f, 0, avatarData, string.Empty);
            previewChara.useModelObject = false;
            previewChara.displayNameVisible = false;
            previewChara.talkEnabled = false;

            characterLoadAndGesture.SetCurrentCharacter(previewChara);
            characterLoadAndGesture.SetCharacteRotationY(PreviewModelRotationY);

            // 準備状態チェック
            LegacyUICharacterState checkState = characterLoadAndGesture.CheckModelReady(previewChara, context.saveData, context.fieldContext.characterManager);
            if (checkState == LegacyUICharacterState.Ready)
            {
                // 初期化
                InitPreviewModel();
            }
            else
            {
                characterLoadAndGesture.SetModelGestureEnabled(false);
                previewModelState = PreviewModelState.Loading;
            }
        }

        /// <summary>
        /// If the model is ready, resets its render settings (light probes, layer 14, order 0,
        /// alpha, look-at IK, offscreen updates) before handing the character to RemoveCharacter.
        /// Setting the state to None stops UpdatePreviewModel from initialising a removed model.
        /// </summary>
        private void DestroyPreviewModel()
        {
            if (Character.IsNullOrDestroy(previewChara))
            {
                return;
            }

            if (previewChara.IsModelReady())
            {
                previewChara.modelObject.SetLightProbeEnabled(true);
                previewChara.modelObject.SetLayer(14);
                previewChara.modelObject.SetOrderInLayer(0);
                previewChara.modelObject.SetAlphaEnabled(false);
                previewChara.modelObject.SetLookAtIKEnabled(true);
                previewChara.modelObject.SetUpdateWhenOffscreen(false);
            }
            context.fieldContext.characterManager.RemoveCharacter(previewChara);
            previewChara = null;
            previewModelState = PreviewModelState.None;
        }

        /// <summary>
        /// While the loader has running jobs it is pumped and nothing else happens that frame.
        /// Setup of a Loading model waits until no loads remain and the uiRideInfo panel has
        /// stopped animating.
        /// </summary>
        private void UpdatePreviewModel()
        {
            // モデル読み込み更新
            if (characterLoadAndGesture.characterLoader.GetRunCount() > 0)
            {
                characterLoadAndGesture.characterLoader.Update();
                return;
            }

            if (Character.IsNullOrDestroy(previewChara))
            {
                return;
            }

            // プレビュー初期化
            if (previewModelState == PreviewModelState.Loading && !uiMenu.uiRideInfo.IsAnimation())
            {
                InitPreviewModel();
            }
        }

        /// <summary>
        /// Materials are duplicated before anything else touches the model. The scale comes from
        /// the model's bounds, and gestures are enabled only after the model has been initialised.
        /// </summary>
        private void InitPreviewModel()
        {
            previewChara.modelObject.DuplicateMaterial();

            // サイズ調整
            float scale = CalcPreviewModelBoundsScale();
            characterLoadAndGesture.SetCharacterScale(scale);

            // アクティブ性設定
            characterLoadAndGesture.ActiveCharacter(previewChara);

            // プレビュー初期化
            characterLoadAndGesture.InitCurrentModel();
            characterLoadAndGesture.SetModelGestureEnabled(true);

            // 即描画
            LocatePreviewModel();

            previewModelState = PreviewModelState.Ready;
        }

        /// <summary>
        /// A default Bounds is centred on the origin with zero size, so the union of renderer
        /// bounds always includes the origin. The result is capped by previewModelScale: a fit
        /// scale of 0.5 with a cap of 0.7 gives 0.5, while a fit scale of 1.2 gives 0.7.
        /// </summary>
        private float CalcPreviewModelBoundsScale()
        {
            Bounds bounds;
            bounds = new Bounds();
            int depth = previewChara.modelObject.GetShapeCount();
            for (int i = 0; i < depth; ++i)
            {
                Shape          shape   = previewChara.modelObject.GetShape(i);
                Renderer       renderer = shape.GetRenderer();
                bounds.Encapsulate(renderer.bounds);
            }
            float imageScale;
            Vector3 extents = Quaternion.AngleAxis(previewChara.Rotation.z, Vector3.forward) * bounds.extents;
            // The component-wise max keeps whichever of the rotated or the original extent is
            // larger on each axis.
            extents = Vector3.Max(extents, bounds.extents);
            uiCanvas.canvasTransform.ScreenToWorldScale(uiCanvas.getWorldCamera(), extents, previewModelViewSize, out imageScale);
            if (imageScale < previewModelScale)
            {
                return imageScale;
            }
            return previewModelScale;
        }

        /// <summary>
        /// Drags are ignored when there is no character or its model is not ready.
        /// </summary>
        private void OnDragPreviewModel(LegacyUIGestureRecognizer sender, LegacyUIDragEvent e)
        {
            // キャラクターがいなければ処理しない
            if (Character.IsNullOrDestroy(previewChara))
            {
                return;
            }
            // モデルの準備ができていなければ処理しない
            if (!previewChara.IsModelReady())
            {
                return;
            }

            RotatePreviewModel(e.delta);
        }

        /// <summary>
        /// Vertical drag changes the character's pitch within 0 to 30 degrees while its yaw stays
        /// at 180, and horizontal drag spins the model transform freely. For example, a pitch of 10
        /// with delta.y 20 gives 10 − 5 = 5, while delta.y −100 gives 35, which is clamped to 30.
        /// </summary>
        private void RotatePreviewModel(Vector2 delta)
        {
            // X軸はマイナス方向への回転を制限
            float rotationX = previewChara.Rotation.eulerAngles.x;
            rotationX = Mathf.Clamp(rotationX - (delta.y * PreviewModelRotationSensitivity), 0f, 30f);
            previewChara.Rotation = Quaternion.Euler(rotationX, PreviewModelRotationY, 0f);

            float rotationY = previewChara.modelObject.transform.localEulerAngles.y;
            rotationY -= (delta.x * PreviewModelRotationSensitivity);
            previewChara.modelObject.transform.localRotation = Quaternion.Euler(0f, rotationY, 0f);
        }

        /// <summary>
        /// Canvas X is the canvas width plus the info panel X plus the offset X, and canvas Y is
        /// the negated sum of the panel Y and the offset Y. Both are converted to screen pixels and
        /// then divided by the screen size. For example, a width of 1136, a panel X of −400 and an
        /// offset of −112 give 624.
        /// </summary>
        private void LocatePreviewModel()
        {
            Vector2 uiMenuPosition = uiMenu.uiRideInfo.GetPosition();

            int width = uiCanvas.getCoords().getWidth();
            Vector2 modelPosition;
            modelPosition.x = uiCanvas.getCoords().convertToActualScreenWidth((int)(width + uiMenuPosition.x + previewModelPosition.x));
            modelPosition.y = uiCanvas.getCoords().convertToActualScreenHeight((int)(-uiMenuPosition.y - previewModelPosition.y));

            characterLoadAndGesture.Resize();
            characterLoadAndGesture.SetPositionForUIAvatarPreview(modelPosition.x / Screen.width, modelPosition.y / Screen.height);
        }

        //パケットハンドリング
        public void OnRecvInventoryUpdateEvent(InventoryUpdateEvent packet)
        {
            // Forwarded to the active sub-state without any filtering.
            currentState.OnRecvInventoryUpdateEvent(packet);
        }

        public void OnRecvCharacterRideEvent(CharacterRideEvent packet)
        {
            // GetCharacterList is handled here. The listed operations go to the active sub-state,
            // and any other operation is ignored.
            switch (packet.Operation)
            {
                case CharacterRideOperationCode.GetCharacterList:
                    OnRecvCharacterRideList(packet);
                    break;
                case CharacterRideOperationCode.StartRiding:
                case CharacterRideOperationCode.OpenRideCharacter:
                case CharacterRideOperationCode.LimitBreak:
                case CharacterRideOperationCode.OpenLookRideCharacter:
                case CharacterRideOperationCode.SetLookRideCharacter:
                case CharacterRideOperationCode.SetActive:
                    currentState.OnRecvCharacterRideEvent(packet);
                    break;
            }
        }

        private void OnRecvCharacterRideList(CharacterRideEvent packet)
        {
            // The list is stored before Init, because Init and the sub-states build their lists
            // from userData.
            context.userData.rideList.FromPacket(packet);
            context.fieldContext.connectingIcon.Hide();

            TransitionState(StateId.Init);
        }

        private bool IsInitAnimationSidePanel()
        {
            return false;
        }

        private bool StateUpdateSidePanel()
        {
            return true;
        }

        private bool IsReleaseAnimationSidePanel()
        {
            // True while any of the three panels is still animating, which keeps StateRelease
            // waiting.
            return (uiMenu.uiRideList.IsAnimation() || uiMenu.uiRideSkinList.IsAnimation() || uiMenu.uiRideInfo.IsAnimation());
        }

        private void StateReleaseSidePanel()
        {
            context.fieldContext.uiField.uiImproveSidePanel.TotalizedEnableStatedChanged(true);
        }

        private void ReleaseSidePanel()
        {
        }

        /// <summary>
        /// Adds three buttons tagged with MenuType values and pre-selects Ride to match the
        /// SelectMenu call in Init. The panel stays disabled until CreateRootMenu runs.
        /// </summary>
        private void PreCreateRootMenu()
        {
            SidePanelData panelData = new SidePanelData(this);
            panelData.SetIsRoot(false);
            panelData.PushButtonData((int)MenuType.Ride, SideMenuIcon.General, context.messageResource.rideMessage.GetMessage(  2));
            panelData.PushButtonData((int)MenuType.LimitBreak, SideMenuIcon.General, context.messageResource.rideMessage.GetMessage(  3));
            panelData.PushButtonData((int)MenuType.Skin, SideMenuIcon.General, context.messageResource.rideMessage.GetMessage(  4));

            ImproveUISidePanel uiImproveSidePanel = context.fieldContext.uiField.uiImproveSidePanel.PushPanel(panelData);
            uiImproveSidePanel.SelectButton((int)MenuType.Ride);
            context.fieldContext.uiField.uiImproveSidePanel.GetCurrentSidePanel().TotalizedEnableStatedChanged(false);
        }

        private void CreateRootMenu()
        {
            context.fieldContext.uiField.uiImproveSidePanel.GetCurrentSidePanel().TotalizedEnableStatedChanged(true);
        }

        private void SelectMenuSidePanel(MenuType newMenuType)
        {

        }

        private void BackRootMenuSidePanel()
        {
            // Pops the panel pushed in PreCreateRootMenu. StateRelease later re-enables the panel
            // that remains.
            context.fieldContext.uiField.uiImproveSidePanel.PopPanel();
        }

        private void LocateObjectsSidePanel(float leftX, float topY)
        {

        }

        private void SetEnableControlSidePanel(bool enable)
        {
            context.fieldContext.uiField.uiImproveSidePanel.TotalizedEnableStatedChanged(enable);
        }

        public void OnPointerUpMenuButton(ImproveUISidePanel uiSidePanel, int tag)
        {
            // Input is accepted only in Update, so taps during loading or closing are dropped. A
            // tag equal to the current menu returns early so its state is not ended and begun
            // again.
            if (stateId != StateId.Update)
            {
                return;
            }

            MenuType newMenuType = (MenuType)tag;
            if (newMenuType == menuType)
            {
                return;
            }

            SelectMenu(newMenuType);

            // ボタン見た目切り替え
            uiSidePanel.SelectButton(tag);
        }

        public void OnPointerUpMenuBackButton(bool close)
        {
            // Ignored outside Update, so a second back press during Release cannot start the close
            // sequence again.
            if (stateId != StateId.Update)
            {
                return;
            }

            // 戻るボタン
            BackRootMenu();
        }
    }
}
