/*
 * Runs the housing edit scene as a step machine that Update drives. Start copies the room data,
 * and Connection waits until OnRecvHousingItemListEvent fills the inventory. Load polls the
 * selected-grid effect's resources, and Init moves the room's blocks into edit structures and
 * builds the camera, collider, menus, gesture input and cursor. In the Update step each frame goes
 * to HousingStateManager, and Release undoes the setup before the step becomes Null, which
 * IsFinished reports. All parts share one HousingGeneralParameter. Taps, drags and the height
 * slider change the selected cell or the editing layer inside it.
 */
namespace Briletro
{
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;
    using System.Collections.Generic;
    using System.Diagnostics;


    /// <summary>
    /// 編集モード.
    /// </summary>
    public class HousingEditModeMain : UIControllableObserverListner, IScene
    {
        /// <summary>
        /// Registered with GameMain in Init and removed in Release. It calls UpdateAnimation on
        /// each post-update.
        /// </summary>
        private AnimationPostUpdateable _animation;

        /// <summary>
        /// 編集操作の状態.
        /// </summary>
        public enum EditLocateMode
        {
            // 通常配置.
            Default,

            // 連続配置.
            ContinuousLocate,

            // 連続削除.
            ContinuousDelete,
        }

        /// <summary>
        /// ステップ.
        /// </summary>
        private enum StateId
        {
            /// <summary>
            /// Null is both the enum's default value before Start runs and the step set after
            /// StateRelease, which IsFinished checks for.
            /// </summary>
            Null,       // 無効状態.
            Connection, // 向こう側の情報待ち.
            Load,       // リソースロード処理.
            Init,       // 初期化処理.
            /// <summary>
            /// The scene stays in this step until the state manager reaches Invalid.
            /// </summary>
            Update,     // 更新処理(ユーザーの入力待ちを含む).
            Release,    // 破棄処理.
        }

        /// <summary>
        /// 状態.
        /// </summary>
        private StateId _state;

        /// <summary>
        /// フェード時間.
        /// </summary>
        private const float FadeDuration = 0.3f;

        /// <summary>
        /// 汎用的パラメータ.
        /// </summary>
        private HousingGeneralParameter _generalParam;

        /// <summary>
        /// 状態遷移.
        /// </summary>
        private HousingStateManager _stateManager;

        /// <summary>
        /// フェード用オブジェクト.
        /// </summary>
        private LegacyUIFade _fade;

        /// <summary>
        /// アニメーション用ポストアップデータブル.
        /// </summary>
        public class AnimationPostUpdateable : IPostUpdateable
        {
            private HousingEditModeMain _main;

            public AnimationPostUpdateable(HousingEditModeMain main)
            {
                _main = main;
            }

            public void PostUpdate()
            {
                _main.UpdateAnimation();
            }
        }

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        public HousingEditModeMain()
        {
        }

        /// <summary>
        /// 初期化.
        /// </summary>
        public void Start(FieldMain fieldMain, FieldContext fieldContext, CharacterManager characterManager, LegacyUICreator uiCreator,
            FieldMessageResource message, MasterDatas masterDatas, UserData userData)
        {
            // Every scene-wide reference goes into one HousingGeneralParameter, so the helpers and
            // the state manager built in Init can all reach them.
            _generalParam = new HousingGeneralParameter();
            _generalParam.masterDatas = masterDatas;
            _generalParam.characterManager = characterManager;
            _generalParam.uiCanvas = UICanvasManager.getInstance().getCanvas(UICanvasManager.ELayerType.HOUSING_STATE);
            _generalParam.fieldMain = fieldMain;
            _generalParam.fieldContext = fieldContext;
            _generalParam.uiCreator = uiCreator;
            _generalParam.userData = userData;
            _generalParam.fieldMessage = message;

            _generalParam.housingData = fieldContext.housingManager.GetHousingData();
            // The room's name, size and id are copied before any edit, so the values from when the
            // scene opened stay available.
            _generalParam.roomNameBeforeSave = _generalParam.housingData.roomName;
            _generalParam.roomSizeBeforeSave = _generalParam.housingData.roomSize;
            _generalParam.roomIdBeforeSave = _generalParam.housingData.roomId;
            // The checker's grid dimensions come from the saved room size, before Init registers
            // any block with it.
            _generalParam.editChecker = create_edit_checker(_generalParam.housingData.roomSize);

            // 解禁判定.
            HousingData houseData = _generalParam.housingData;

            // Each RoomSize unlock record with zero cost has its grade's size flag ORed into
            // unlockRoomSize, so sizes that cost nothing count as unlocked whatever the saved
            // flags say. Records with any other cost are left out, and repeated grades change
            // nothing because OR leaves a bit that is already set unchanged.
            List<HousingRoomUnlockElem> const_room_list = masterDatas.masterHousingRoomUnlockData.recordLists[(int)HousingRoomFunction.RoomSize];
            int const_room_count = const_room_list.Count;
            for (int i = 0; i < const_room_count; i++)
            {
                HousingRoomUnlockElem item = const_room_list[i];
                if (item.unlockData.unlockCost != 0)
                {
                    continue;
                }
                HousingRoomGrade grade = (HousingRoomGrade)item.unlockDataValue;
                HousingRoomSizeFlag unlock_flag = HousingUtility.HousingRoomGradeToSizeFlag(grade);
                houseData.unlockRoomSize |= unlock_flag;
            }

            _generalParam.gridWorldPosition = HousingUtility.GRID_WORLD_POSITION;
            // The fade is created as opaque black and stays that way through Connection and Load,
            // until Init fades it in.
            _fade = this.CreateFade(_generalParam.uiCanvas.canvasTransform, uiCreator);
            _fade.Resize(_generalParam.fieldContext.canvasOrientation);

            // Entering Connection sends the item list request at once through SetState.
            this.SetState(StateId.Connection);
        }

        /// <summary>
        /// 破棄.
        /// </summary>
        public void Destroy()
        {
            this.Release();
        }

        /// <summary>
        /// フェード処理の作成.
        /// </summary>
        /// <returns>フェード用オブジェクト.</returns>
        /// <param name="parent">親Transform.</param>
        private LegacyUIFade CreateFade(Transform parent, LegacyUICreator uiCreator)
        {
            RawImage instance = uiCreator.CreateRawImage();

            GameObject uiObject = instance.gameObject;
            LegacyUIFade fade = uiObject.AddComponent<LegacyUIFade>();

            // Transform.
            uiObject.transform.SetParent(parent, false);

            // 初期色は黒.
            fade.SetCurrentColor(new Color(0f, 0f, 0f, 1f));

            fade.AddBoxCollider();

            return fade;
        }

        /// <summary>
        /// 更新(操作実行を含む).
        /// </summary>
        public void Update()
        {
            // Each call runs only the handler for the current step, and Null does nothing.
            switch (_state)
            {
                case StateId.Connection:
                    this.StateConnection();
                    break;

                case StateId.Load:
                    this.StateLoad();
                    break;
                case StateId.Init:
                    this.StateInit();
                    break;
                case StateId.Update:
                    this.StateUpdate();
                    break;
                case StateId.Release:
                    this.StateRelease();
                    break;
            }
        }

        /// <summary>
        /// アニメーション更新.
        /// </summary>
        public void UpdateAnimation()
        {
        }

        /// <summary>
        /// Scene が終了したかどうかの確認に使用する関数.
        /// </summary>
        public bool IsFinished()
        {
            return (_state == StateId.Null);
        }

        /// <summary>
        /// 状態遷移.
        /// </summary>
        private void SetState(StateId state)
        {
            // Only Connection and Load have entry actions. The other steps do their work in their
            // per-frame handlers.
            _state = state;
            switch (_state)
            {
                case StateId.Connection:
                    this.StartConnection();
                    break;
                case StateId.Load:
                    this.Load();
                    break;
            }
        }

        /// <summary>
        /// 接続処理.
        /// </summary>
        private void StartConnection()
        {
            // The reply arrives in OnRecvHousingItemListEvent, and the connecting icon stays shown
            // until StateConnection sees that reply.
            _generalParam.fieldContext.sendBuffer.SendHousingItemListReq();
            _generalParam.fieldContext.connectingIcon.Show();

            // ここでアンロック待ちリストも一緒にリクエストする.
            List<int> unlockList = _generalParam.fieldContext.housingManager.GetUnlockedList();
            // The list is read from housingManager at this moment and does not wait for a reply.
            _generalParam.listUnlocked = unlockList;
        }

        /// <summary>
        /// 接続状態.
        /// </summary>
        public void StateConnection()
        {
            // Polls every frame. Any reply, even an empty item list, sets a non-null array and
            // lets loading begin.
            if (_generalParam.aHousingInventoryItem == null)
            {
                return;
            }
            _generalParam.fieldContext.connectingIcon.Hide();

            this.SetState(StateId.Load);
        }

        /// <summary>
        /// ロード処理.
        /// </summary>
        private void Load()
        {
            // Loading starts on entry to Load, and StateLoad then polls until PollingLoadUpdate
            // returns true.
            _generalParam.selectedGridEffect = new HousingSelectedGridEffect();
            _generalParam.selectedGridEffect.LoadResource();
        }

        /// <summary>
        /// ロード処理.
        /// </summary>
        private void StateLoad()
        {
            if (!_generalParam.selectedGridEffect.PollingLoadUpdate())
            {
                return;
            }
            this.SetState(StateId.Init);
        }

        /// <summary>
        /// 初期化処理.
        /// </summary>
        private void StateInit()
        {
            // Init ends by setting the Update step, so it runs only once.
            this.Init();
        }

        /// <summary>
        /// 初期化処理.
        /// </summary>
        private void Init()
        {
            _animation = new AnimationPostUpdateable(this);
            GameMain.Instance.AddPostUpdatable(_animation);

            _generalParam.uiObserver = new UIControllableObserver(_generalParam.uiCanvas, this);
            UIGlobal.uiManager.instantiateAndAdd(_generalParam.uiObserver);

            HousingEditChecker checker = _generalParam.editChecker;

            HousingGridPosition grid_size = new HousingGridPosition(_generalParam.housingData.roomSize);
            _generalParam.dicLocatedBlockType = new Dictionary<int, int>();
            _generalParam.dicLocatedFurnitureType = new Dictionary<int, int>();
            _generalParam.dicLocatedNpcType = new Dictionary<int, int>();
            bool[] portalLocated = _generalParam.housingData.isPortalLocated;
            _generalParam.blockCounter = 0;
            _generalParam.dicBlockInstance = new Dictionary<int, HousingBlock>(_generalParam.housingData.instancedBlockList.Count);
            _generalParam.exEditObjects = new Dictionary<int, HousingEditObjectData>(_generalParam.housingData.instancedBlockList.Count);
            // Each block gets a management id from blockCounter, counting 0, 1, 2 in list order.
            // That id is the key in dicBlockInstance and the id given to the checker for its
            // cells, which is how FindBlockManagementId results later index dicBlockInstance.
            for (int i = 0, buildCount = _generalParam.housingData.instancedBlockList.Count; i < buildCount; ++i)
            {
                HousingBlock buildObj = _generalParam.housingData.instancedBlockList[i];
                int instancemanagementId = _generalParam.blockCounter++;
                _generalParam.dicBlockInstance.Add(instancemanagementId, buildObj);
                // A block whose objectId is 1 to 4 and whose matching isPortalLocated entry is
                // false gets no entry in exEditObjects, while every other block gets one. Both
                // kinds are still counted and registered with the checker below.
                if ((
                       (buildObj.objectId == 1 && !portalLocated[0])
                    || (buildObj.objectId == 2 && !portalLocated[1])
                    || (buildObj.objectId == 3 && !portalLocated[2])
                    || (buildObj.objectId == 4 && !portalLocated[3])
                    ))
                {
                }
                else
                {
                    // 親情報用.
                    HousingEditObjectData editObjectData = HousingUtility.ExportBlockObjectData(buildObj);
                    int n = HousingUtility.GridPositionToObjPosNumber(buildObj.gridPos, grid_size);
                    // The key is the block's grid position number, so Dictionary.Add throws if two
                    // blocks map to the same number.
                    _generalParam.exEditObjects.Add(n, editObjectData);
                }

                // 配置数.
                switch (buildObj.objectCategory)
                {
                    // The per-type dictionaries count placements for each objectId, and the menu
                    // shows their Count as the number of distinct types next to the category
                    // total. For example, blocks with ids 7, 7 and 9 give {7: 2, 9: 1}, shown as 2
                    // types and 3 placed.
                    case HousingObjectCategory.Block:
                        _generalParam.currentLocateNumBlock++;
                        if (!_generalParam.dicLocatedBlockType.ContainsKey(buildObj.objectId))
                        {
                            _generalParam.dicLocatedBlockType.Add(buildObj.objectId, 0);
                        }
                        _generalParam.dicLocatedBlockType[buildObj.objectId]++;
                        break;
                    case HousingObjectCategory.Furniture:
                        _generalParam.currentLocateNumFurniture++;
                        if (!_generalParam.dicLocatedFurnitureType.ContainsKey(buildObj.objectId))
                        {
                            _generalParam.dicLocatedFurnitureType.Add(buildObj.objectId, 0);
                        }
                        _generalParam.dicLocatedFurnitureType[buildObj.objectId]++;
                        break;
                    case HousingObjectCategory.Npc:
                        _generalParam.currentLocateNumNpc++;
                        if (!_generalParam.dicLocatedNpcType.ContainsKey(buildObj.objectId))
                        {
                            _generalParam.dicLocatedNpcType.Add(buildObj.objectId, 0);
                        }
                        _generalParam.dicLocatedNpcType[buildObj.objectId]++;
                        break;
                }

                // 編集用部屋情報作成.
                checker.SetEditObject(instancemanagementId, buildObj.gridPos, buildObj.CalcRotateShape());
            }
            // From here on the blocks live only in dicBlockInstance, until Release adds them back
            // to this list.
            _generalParam.housingData.instancedBlockList.Clear(); // 元のは参照を解除しておいて毒を吐かないでおく.

            // The focus limit is half the room on X and Z and its full height on Y, measured in
            // 0.6-unit cells. For example, a 10 by 8 by 10 room gives (3, 4.8, 3), which is then
            // taken relative to the grid's world position.
            Vector3 edit_max_focus_position = new Vector3(grid_size.X * 0.6f * 0.5f, grid_size.Y * 0.6f, grid_size.Z * 0.6f * 0.5f);
            CameraManager.SetHousingEditCamera(false);
            _generalParam.Camera = CameraManager.CameraHousingEdit;
            _generalParam.Camera.Init();
            _generalParam.Camera.SetCameraFocusPosition(_generalParam.gridWorldPosition);
            _generalParam.Camera.SetMaxFocusPosition(edit_max_focus_position - _generalParam.gridWorldPosition);

            HousingEditCollider editCollider = new HousingEditCollider();
            editCollider.CreateGrid(checker.gridLengthX, checker.gridLengthY, checker.gridLengthZ);
            _generalParam.editCollider = editCollider;

            // Editing starts on layer 0 at the middle of X and Z. A 10 by 10 floor gives (5, 0,
            // 5), and integer division rounds odd sizes down.
            _generalParam.baseGridPos = new HousingGridPosition(
                checker.gridLengthX / 2, 0, checker.gridLengthZ / 2);

            string roomName = _generalParam.housingData.roomName;
            _generalParam.uiRoomName = new LegacyUIHousingRoomName(_generalParam.uiCanvas, _generalParam.uiCreator, _generalParam.fieldMessage);
            _generalParam.uiRoomName.SetRoomName(roomName);

            LegacyUIHousingMenu newHousingMenu = new LegacyUIHousingMenu(_generalParam.uiCanvas, _generalParam, _generalParam.uiCreator, _generalParam.fieldMessage);
            newHousingMenu.SetMenuType(LegacyUIHousingMenu.HousingMode.Edit);
            newHousingMenu.heightSlider.SetValueChangeCallBack(new LegacyUISliderRawImage.ValueChangedCallback(OnChangeValueHeightSlider));
            // The highest layer index is gridLengthY - 1. The slider's value is used as a layer
            // index on whichever axis gridType selects.
            newHousingMenu.heightSlider.SetMax(checker.gridLengthY - 1);
            newHousingMenu.selectMenu.SetActive(false);
            _generalParam.housingMenu = newHousingMenu;
            // 配置数のセット.
            newHousingMenu.locateCounterMenu.SetText(HousingObjectCategory.Block, _generalParam.dicLocatedBlockType.Count, _generalParam.currentLocateNumBlock);
            newHousingMenu.locateCounterMenu.SetText(HousingObjectCategory.Furniture, _generalParam.dicLocatedFurnitureType.Count, _generalParam.currentLocateNumFurniture);
            newHousingMenu.locateCounterMenu.SetText(HousingObjectCategory.Npc, _generalParam.dicLocatedNpcType.Count, _generalParam.currentLocateNumNpc);

            LegacyUIHousingGesture gesture = new LegacyUIHousingGesture(_generalParam.Camera, _generalParam.fieldContext.canvasOrientation, _generalParam.uiCreator);
            gesture.SetEnableControl(true);
            // Taps and drags from the gesture layer arrive in OnPointerClick and OnPointerDrag.
            gesture.tapCallBack = this.OnPointerClick;
            gesture.dragCallBack = this.OnPointerDrag;
            _generalParam.gesture = gesture;

            _generalParam.cursorController = new CursorController();
            _generalParam.cursorController.Initialize();

            _generalParam.selectedGridEffect.SetDeactive();

            _generalParam.locateMode = EditLocateMode.Default;
            _generalParam.housingMenu.continuousToggle.SetMode(_generalParam.locateMode);

            // LocateObjects needs the gesture, the room name and the menu, so it can only run
            // after all three have been created above.
            LocateObjects();

            // キャラクター非表示化.
            for (int i = 0, size = _generalParam.characterManager.GetCharacterCount(); i < size; ++i)
            {
                Character character = _generalParam.characterManager.GetCharacterByIndex(i);
                character.SetActive(false);
            }

            _stateManager = new HousingStateManager(_generalParam);
            // The state manager is created after every field it is given through _generalParam has
            // been set.
            _stateManager.ChangeState(HousingStateManager.EditStateId.Idle);

            // Fades from the opaque black set in CreateFade to clear.
            _fade.FadeIn(FadeDuration, Color.black, Color.clear);

            this.SetState(StateId.Update);
        }

        /// <summary>
        /// 破棄処理.
        /// </summary>
        private void Release()
        {
            GameMain.Instance.RemovePostUpdatable(_animation);

            // 衝突判定上で使っていたものを元の作りに戻しておく.
            if (_generalParam.dicBlockInstance != null)
            {
                // Every block in dicBlockInstance goes back into instancedBlockList, which refills
                // the list emptied in Init. Clearing the dictionary afterwards means a second
                // Release adds nothing.
                Dictionary<int, HousingBlock>.Enumerator it = _generalParam.dicBlockInstance.GetEnumerator();
                while (it.MoveNext())
                {
                    HousingBlock buildObj = it.Current.Value;
                    _generalParam.housingData.instancedBlockList.Add(buildObj);
                }
                _generalParam.dicBlockInstance.Clear(); // 毒撒き禁止.
            }

            // 状態遷移が残っている場合は強制的に破棄.
            if (_stateManager != null)
            {
                // The manager is moved to Invalid through ChangeState before it is dropped,
                // instead of only being dropped.
                if (_stateManager.currentState != HousingStateManager.EditStateId.Invalid)
                {
                    _stateManager.ChangeState(HousingStateManager.EditStateId.Invalid);
                }
                _stateManager = null;
            }

            // Each resource is checked for null and then set to null, so Release skips anything
            // that was never created and never destroys the same resource twice.
            if (null != _fade)
            {
                UnityEngine.Object.DestroyImmediate(_fade.gameObject);
                _fade = null;
            }

            if (_generalParam.selectedGridEffect != null)
            {
                _generalParam.selectedGridEffect.DestroyObject();
                _generalParam.selectedGridEffect = null;
            }

            if (_generalParam.uiObserver != null)
            {
                _generalParam.uiObserver.setDestroyImmediately();
                _generalParam.uiObserver = null;
            }

            if (_generalParam.housingMenu != null)
            {
                _generalParam.housingMenu.Destroy();
                _generalParam.housingMenu = null;
            }

            if (_generalParam.cursorController != null)
            {
                _generalParam.cursorController.Destroy();
                _generalParam.cursorController = null;
            }

            if (_generalParam.gesture != null)
            {
                _generalParam.gesture.Destroy();
                _generalParam.gesture = null;
            }

            if (_generalParam.editCollider != null)
            {
                _generalParam.editCollider.Destroy();
                _generalParam.editCollider = null;
            }

            if (_generalParam.uiRoomName != null)
            {
                _generalParam.uiRoomName.Destroy();
                _generalParam.uiRoomName = null;
            }

            if (_generalParam.blueprintResource != null)
            {
                _generalParam.blueprintResource.Destroy();
                _generalParam.blueprintResource = null;
            }

            // Control returns to the field camera, and the characters hidden in Init are shown
            // again.
            CameraManager.SetFieldCamera(false);

            // キャラクター表示化.
            {
                for (int i = 0, size = _generalParam.characterManager.GetCharacterCount(); i < size; ++i)
                {
                    Character character = _generalParam.characterManager.GetCharacterByIndex(i);
                    character.SetActive(true);
                }
            }
        }

        /// <summary>
        /// 編集状態.
        /// </summary>
        private void StateUpdate()
        {
            // When the state manager ends up Invalid, UI input is turned off and the next frame
            // runs StateRelease.
            _stateManager.Update();
            if (_stateManager.currentState == HousingStateManager.EditStateId.Invalid)
            {
                _generalParam.uiObserver.setEnableControl(false);
                this.SetState(StateId.Release);
            }
        }

        /// <summary>
        /// 破棄処理.
        /// </summary>
        private void StateRelease()
        {
            this.Release();
            this.SetState(StateId.Null);
        }

        #region Network_Event
        /// <summary>
        /// Builds the inventory the Connection step waits for. An item is skipped when its master
        /// id is unknown, or when value1 of its first effect names no housing object. The others
        /// keep their stack count. Each item needs at least one effect.
        /// </summary>
        public void OnRecvHousingItemListEvent(HousingItemListEvent packet)
        {
            List<HousingBlockItemData> buildingItemList = new List<HousingBlockItemData>();

            for (int i = 0; i < packet.HousingItemList.Length; i++)
            {
                ItemMstIdWithStackParameter item = packet.HousingItemList[i];
                ItemData itemData = _generalParam.masterDatas.masterItemData.GetById(item.ItemMstId);
                if (itemData == null)
                {
                    continue;
                }
                int housingObjectPredataId = itemData.itemEffects[0].value1;
                HousingObjectData masterItemObjData = _generalParam.masterDatas.masterHousingObjectData.GetById(housingObjectPredataId);
                if (masterItemObjData == null)
                {
                    continue;
                }

                HousingBlockItemData inventoryItem = new HousingBlockItemData();
                inventoryItem.stack = item.Stack;
                inventoryItem.masterItemData = itemData;
                inventoryItem.objData = masterItemObjData;
                buildingItemList.Add(inventoryItem);
            }

            // Sorted by housing object id in ascending order. Assigning the array is what lets
            // StateConnection move on.
            buildingItemList.Sort(CompareHousingBlockItemData);
            _generalParam.aHousingInventoryItem = buildingItemList.ToArray();
        }


        /// <summary>
        /// ID順に入れた構造体を昇順ソートする比較器.
        /// </summary>
        private static int CompareHousingBlockItemData(HousingBlockItemData l, HousingBlockItemData r)
        {
            // The id difference gives the order. For example, ids 3 and 10 give -7, so 3 comes
            // first.
            return l.objData.id - r.objData.id;
        }

        /// <summary>
        /// These forwarders use _stateManager, which exists only from the end of Init until
        /// Release.
        /// </summary>
        public void OnRecvHousingCreateRoomEvent(HousingCreateRoomEvent packet)
        {
            _stateManager.OnRecvHousingCreateRoomEvent(packet);
        }

        public void OnRecvHousingFixEditRoomEvent(HousingFixEditRoomEvent packet)
        {
            _stateManager.OnRecvHousingFixEditRoomEvent(packet);
        }

        public void OnRecvHousingFlagUnLockEvent(HousingFlagUnLockEvent packet)
        {
            _stateManager.OnRecvHousingFlagUnLockEvent(packet);
        }

        /// <summary>
        /// (画面を固定しているので使うことは無いハズ).
        /// </summary>
        /// <param name="packet">パケット情報.</param>
        public void OnRecvInventoryUpdateEvent(InventoryUpdateEvent packet)
        {
        }
        #endregion

        /// <summary>
        /// 画面サイズの変更が通知された.
        /// </summary>
        public void CalledChangedScreenSize()
        {
            // Before Init and during or after Release, the gesture, menu and room name may not exist, so a
            // resize is ignored in those states.
            switch (_state)
            {
                case StateId.Null:
                case StateId.Connection:
                case StateId.Load:
                case StateId.Init:
                case StateId.Release:
                    {
                    }
                    break;
                default:
                    {
                        LocateObjects();
                    }
                    break;
            }
        }

        /// <summary>
        /// UIオブジェクトの配置工程.
        /// </summary>
        private void LocateObjects()
        {
            // Runs at the end of Init and on each screen-size change while in the Update step.
            _generalParam.gesture.Resize();
            _generalParam.uiRoomName.LocateObjects();
            _generalParam.housingMenu.LocateObjects();

            // _fade is null once Release has run.
            if (null != _fade)
            {
                _fade.Resize(_generalParam.fieldContext.canvasOrientation);
            }
        }

        /// <summary>
        /// 画面全体の使用可能状態が変化したとき.
        /// </summary>
        /// <param name="b">true==active.</param>
        public void TotalizedEnableStatedChanged(bool b)
        {
            // There is no state manager before Init ends or after Release, so the change is
            // dropped then.
            if (_stateManager != null)
            {
                _stateManager.SetUiEnabled(b);
            }
        }

        /// <summary>
        /// 操作メニュー中の高さ調整用スライダ.
        /// </summary>
        public void OnChangeValueHeightSlider(LegacyUISliderRawImage sender)
        {
            // The slider value is a layer index along the gridType axis, and the 0.6 cell size
            // turns it into a world offset: value 3 gives 1.8 units from gridWorldPosition.
            // beforeHeight stays 0 if gridType matches no case.
            int beforeHeight = 0;
            int afterHeight = sender.GetValue();
            float controlHeight = afterHeight * 0.6f;

            Vector3 cameraPosition = _generalParam.Camera.GetCameraFocusPosition();
            switch (_generalParam.gridType)
            {
                case HousingEditGridType.Y:
                    {
                        beforeHeight = _generalParam.baseGridPos.Y;
                        // baseGridPos is updated before SetActiveBlocksOnGrid runs, and that
                        // method compares blocks against it.
                        _generalParam.baseGridPos.Y = afterHeight;
                        _generalParam.editCollider.SetCurrentHeight(_generalParam.gridWorldPosition.y + controlHeight);
                        // The camera focus follows the collider's new position on this one axis
                        // only.
                        cameraPosition.y = _generalParam.editCollider.GetCurrentGridPos().y;
                    }
                    break;
                case HousingEditGridType.Z:
                    {
                        beforeHeight = _generalParam.baseGridPos.Z;
                        _generalParam.baseGridPos.Z = afterHeight;
                        _generalParam.editCollider.SetCurrentHeight(_generalParam.gridWorldPosition.z + controlHeight);
                        cameraPosition.z = _generalParam.editCollider.GetCurrentGridPos().z;
                    }
                    break;
                case HousingEditGridType.X:
                    {
                        beforeHeight = _generalParam.baseGridPos.X;
                        _generalParam.baseGridPos.X = afterHeight;
                        _generalParam.editCollider.SetCurrentHeight(_generalParam.gridWorldPosition.x + controlHeight);
                        cameraPosition.x = _generalParam.editCollider.GetCurrentGridPos().x;
                    }
                    break;
            }

            _generalParam.Camera.SetCameraFocusPosition(cameraPosition);

            if (_generalParam.gridCulling)
            {
                SetActiveBlocksOnGrid(afterHeight, beforeHeight);
            }

            // 現在選択中のグリッド位置の情報を再セット.
            if (false == _generalParam.selectedGrid.IsInvalidValue())
            {
                // The selected cell keeps its other two coordinates and moves to the new layer.
                // For example, (4, 2, 6) with value 5 on a Y grid becomes (4, 5, 6).
                HousingGridPosition grid = _generalParam.selectedGrid;
                switch (_generalParam.gridType)
                {
                    case HousingEditGridType.Y:
                        grid.Y = afterHeight;
                        break;
                    case HousingEditGridType.Z:
                        grid.Z = afterHeight;
                        break;
                    case HousingEditGridType.X:
                        grid.X = afterHeight;
                        break;
                }

                SelectGrid(grid);
            }
        }

        #region Tap_Control
        public void OnPointerClick(LegacyUIGestureRecognizer sender, LegacyUITapEvent e)
        {
            this.HitRayCast(e.position);
        }

        public void OnPointerDrag(LegacyUIGestureRecognizer sender, LegacyUIDragEvent e)
        {
            // While the state manager allows camera control, a drag moves the camera for the
            // current grid type. Otherwise each drag position is ray cast like a tap, so cells are
            // selected as the pointer moves.
            if (_stateManager.EnableControlCamera())
            {
                _generalParam.gesture.ControlCamera(e, _generalParam.gridType);
            }
            else
            {
                this.HitRayCast(e.position);
            }
        }

        /// <summary>
        /// タップ情報からRayCastを飛ばし、グリッドとの衝突判定を行う.
        /// </summary>
        private void HitRayCast(Vector3 position)
        {
            Ray ray = CameraManager.Camera.ScreenPointToRay(position);
            RaycastHit hit;
            // Physics.Raycast only hits colliders on layers set in layerMask, and only within 100
            // units along the ray.
            int layerMask = 0x8000;
            if (Physics.Raycast(ray, out hit, 100.0f, layerMask))
            {
                HousingEditChecker checker = _generalParam.editChecker;
                // The hit is taken relative to the collider's current grid position, which the
                // code treats as the grid's centre. Dividing by the grid's full width (cells ×
                // 0.6) and adding 0.5 maps the hit to 0..1, and scaling by the cell count gives
                // the index. For example, 10 cells on X and an offset of 0.9 give 0.9 / 6 + 0.5 =
                // 0.65, then 6.5, then cell 6.
                Vector3 grid_pos = (hit.point - _generalParam.editCollider.GetCurrentGridPos());
                grid_pos.x = grid_pos.x / (checker.gridLengthX * 0.6f) + 0.5f;
                grid_pos.y = grid_pos.y / (checker.gridLengthY * 0.6f) + 0.5f;
                grid_pos.z = grid_pos.z / (checker.gridLengthZ * 0.6f) + 0.5f;
                int cordX = (int)(grid_pos.x * checker.gridLengthX);
                int cordY = (int)(grid_pos.y * checker.gridLengthY);
                int cordZ = (int)(grid_pos.z * checker.gridLengthZ);

                HousingGridPosition tape_point = new HousingGridPosition(0, 0, 0);
                // The coordinate on the gridType axis comes from baseGridPos and not from the hit,
                // so selection stays on the current layer. Unmatched types are handled as Y.
                switch (_generalParam.gridType)
                {
                    case HousingEditGridType.Y:
                    default:
                        tape_point = new HousingGridPosition(cordX, _generalParam.baseGridPos.Y, cordZ);
                        break;
                    case HousingEditGridType.Z:
                        tape_point = new HousingGridPosition(cordX, cordY, _generalParam.baseGridPos.Z);
                        break;
                    case HousingEditGridType.X:
                        tape_point = new HousingGridPosition(_generalParam.baseGridPos.X, cordY, cordZ);
                        break;
                }

                // Clamping keeps edge hits inside 0..length-1. A hit just past the far side would
                // map to length and is pulled back to the last cell.
                tape_point.X = Mathf.Clamp(tape_point.X, 0, checker.gridLengthX - 1);
                tape_point.Y = Mathf.Clamp(tape_point.Y, 0, checker.gridLengthY - 1);
                tape_point.Z = Mathf.Clamp(tape_point.Z, 0, checker.gridLengthZ - 1);

                SelectGrid(tape_point);
            }
        }

        /// <summary>
        /// グリッド上に選択グリッドを設置.
        /// </summary>
        private void SelectGrid(HousingGridPosition target_pos)
        {
            // Before Init ends or after Release, a selection is ignored.
            if (_stateManager != null)
            {
                _stateManager.SetGridPosition(target_pos);
            }
        }

        /// <summary>
        /// GridCullingでブロックのアクティブを開始/終了する高さの設定.
        /// </summary>
        private void SetActiveBlocksOnGrid(int currentHeight, int prevHeight)
        {
            HousingGridPosition first_point = new HousingGridPosition(0, 0, 0);
            HousingGridPosition last_point = new HousingGridPosition(_generalParam.housingData.roomSize);
            HousingGridPosition baseGridPoint = last_point;

            // The two heights are put in order, so the scan on the gridType axis runs upward from
            // first_point to one short of last_point. The other two axes scan the room from 0 to
            // its size.
            if (prevHeight > currentHeight)
            {
                int buf = prevHeight;
                prevHeight = currentHeight;
                currentHeight = buf;
            }

            switch (_generalParam.gridType)
            {
                case HousingEditGridType.Y:
                    first_point.Y = prevHeight;
                    last_point.Y = currentHeight + 1;
                    baseGridPoint.Y = _generalParam.baseGridPos.Y;
                    break;
                case HousingEditGridType.Z:
                    first_point.Z = prevHeight;
                    last_point.Z = currentHeight + 1;
                    baseGridPoint.Z = _generalParam.baseGridPos.Z;
                    break;
                case HousingEditGridType.X:
                    first_point.X = prevHeight;
                    last_point.X = currentHeight + 1;
                    baseGridPoint.X = _generalParam.baseGridPos.X;
                    break;
            }

            List<int> recentlyTargetList = new List<int>();
            for (int x = first_point.X; x < last_point.X; ++x)
            {
                for (int y = first_point.Y; y < last_point.Y; ++y)
                {
                    for (int z = first_point.Z; z < last_point.Z; ++z)
                    {
                        HousingGridPosition grid = new HousingGridPosition(x, y, z);
                        int managementBlockNumber = _generalParam.editChecker.FindBlockManagementId(grid);
                        if (managementBlockNumber == -1)
                        {
                            continue;
                        }
                        // A block that covers several cells is decided once, by the first of its
                        // cells reached in x, y, z loop order.
                        if (recentlyTargetList.Contains(managementBlockNumber))
                        {
                            continue;
                        }

                        HousingBlock block;
                        if (_generalParam.dicBlockInstance.TryGetValue(managementBlockNumber, out block))
                        {
                            // The block is active only if this cell lies at or below baseGridPoint
                            // on every axis.
                            block.SetActive(
                                grid.X <= baseGridPoint.X && grid.Y <= baseGridPoint.Y && grid.Z <= baseGridPoint.Z);
                            recentlyTargetList.Add(managementBlockNumber);
                        }
                    }
                }
            }
        }
        #endregion

        #region Build_and_Locate
        /// <summary>
        /// お部屋レベルに応じた編集チェッカーの確保.
        /// 一度きるものなので、ここに配置.
        /// </summary>
        /// <param name="size">お部屋サイズ.</param>
        private HousingEditChecker create_edit_checker(HousingRoomSizeFlag size)
        {
            // The grid's cell counts on each axis come from the room size flag.
            HousingGridPosition grid_size = new HousingGridPosition(size);
            HousingEditChecker checker = new HousingEditChecker(grid_size.X, grid_size.Y, grid_size.Z);

            return checker;
        }
        #endregion

        /// <summary>
        /// Conditional means calls to this method are compiled only when UNITY_EDITOR is defined.
        /// </summary>
        [Conditional("UNITY_EDITOR")]
        private void test_control()
        {
        }
    }
}
