/*
 * Saves the edited room to the server, or leaves editing, after first asking the player.
 * InitializeState disables the UI, builds remove and edit lists by comparing the placed blocks
 * with exEditObjects, scores the room, and opens a popup chosen by whether anything changed and
 * whether the owner is in the Save state. Update only polls popup results. Once sending starts,
 * the two server-event handlers drive progress, sending chunks of at most DataNumPerPacket entries
 * until both lists are used up. On success the saved baselines and exEditObjects are brought in
 * line with what was sent, and a result popup leads back to editing or to Finish.
 */
namespace Briletro
{

    /// <summary>
    /// 全ルーム一括配置変更サーバー送信状態
    /// </summary>
    public class StateFixEdit : EditState
    {
        /// <summary>
        /// Phase that Update dispatches on. SaveConnection has no per-frame work and only waits for
        /// server replies.
        /// </summary>
        private enum InnerState
        {
            SaveConfirm = 0,
            NoSaveConfirm,
            SaveConnection,
            ResultPopup,
        }
        /// <summary>
        /// Upper bound on removes plus edits in one fix-edit packet. Removes are packed first and
        /// edits fill whatever room is left.
        /// </summary>
        private const int DataNumPerPacket = 100;   //!< パケットあたりのデータ数
        private InnerState state;
        /// <summary>
        /// Position keys to delete on the server. CreateDivPackets builds them once, and they are
        /// read in chunks through removeListIndex.
        /// </summary>
        private System.Collections.Generic.List<int> remainedRemoveList;
        /// <summary>
        /// Added or changed objects to send. They are read in chunks through editListIndex and
        /// start going out only after every remove has been packed.
        /// </summary>
        private System.Collections.Generic.List<HousingEditObjectParameter> remainedEditList;
        /// <summary>
        /// Computed once by CalcRoomScore and sent unchanged with every fix-edit packet.
        /// </summary>
        private int score;
        private int removeListIndex;    //!< next index
        private int editListIndex;  //!< next index
        /// <summary>
        /// True when the room-setting request announced at least one follow-up edit packet. In that
        /// case exEditObjects is updated all at once in CreatePopupComplete rather than after each
        /// reply.
        /// </summary>
        private bool isCreateRoomWithFixEdit;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public StateFixEdit(HousingStateManager owner, HousingGeneralParameter param) : base(owner, param) { }

        // import from state_edit_finish.
        public override void InitializeState()
        {
            // Input stays off for the whole save dialogue; only the branches that return to Idle
            // or WalkThrough turn it on again.
            SetUiEnabled(false);

            // Must run before NeedSaveObjects, which reads the lists it builds, and before any
            // send, which reads the indices it resets.
            CreateDivPackets();
            CalcRoomScore();

            // A difference in room settings, or a non-empty remove or edit list, counts as unsaved
            // work.
            if (NeedSaveRoom() || NeedSaveObjects())
            {
                if (_stateOwner.currentState == HousingStateManager.EditStateId.Save)
                {
                    // 保存指示後の状態で、着手前のままの状態になった。あるはずがないが、問答無用でセーブ。
                    SendSave();
                    // Skips the confirmation popup entirely; from here on, progress comes only
                    // from the server-event handlers.
                    state = InnerState.SaveConnection;
                }
                else
                {
                    // Save confirmation. StateSaveConfirm treats result 1 as save, and for any
                    // other answer reuses this same window for the leave-without-saving question.
                    CreatePopup(
                        this._generalParameter.fieldMessage.housingNpcuiMessage.GetMessage(11001),
                        this._generalParameter.fieldMessage.housingNpcuiMessage.GetMessage(11009),
                        this._generalParameter.fieldMessage.housingNpcuiMessage.GetMessage(11011),
                        this._generalParameter.fieldMessage.housingNpcuiMessage.GetMessage(11010));

                    state = InnerState.SaveConfirm;
                }
            }
            else    // 何も編集されていないまま、保存指示か否か
            {
                // Nothing differs from the saved baseline. A save request only reports that, while
                // a leave request asks the player to confirm.
                if (_stateOwner.currentState == HousingStateManager.EditStateId.Save)
                {
                    // 何も編集されていない状態で保存指示を受けた。
                    CreatePopupOk(
                        this._generalParameter.fieldMessage.housingNpcuiMessage.GetMessage(11001),
                        this._generalParameter.fieldMessage.housingNpcuiMessage.GetMessage(11006));

                    state = InnerState.ResultPopup;
                }
                else
                {
                    // 何も編集されていない状態で終了指示を受けた
                    CreatePopupNoYes(
                        this._generalParameter.fieldMessage.housingNpcuiMessage.GetMessage(11001),
                        this._generalParameter.fieldMessage.housingNpcuiMessage.GetMessage(11013));

                    // StateNoSaveConfirm then reads result 1 as leaving through Finish.
                    state = InnerState.NoSaveConfirm;
                }
            }
        }

        /// <summary>
        /// EditopearteDataを複数のパケットに分割するぜ。
        /// </summary>
        private void CreateDivPackets()
        {
            // destの部屋サイズを取得
            HousingGridPosition destPos = new HousingGridPosition(this._generalParameter.housingData.roomSize);

            // 編集リストを作る。
            System.Collections.Generic.Dictionary<int, HousingEditObjectData> mergedExEditObjects = this._generalParameter.exEditObjects;

            // ブロック配列から編集候補を作るぜ。
            System.Collections.Generic.Dictionary<int, HousingEditObjectData> dicEditObjectCandidates =
                new System.Collections.Generic.Dictionary<int, HousingEditObjectData>(this._generalParameter.dicBlockInstance.Count);
            {
                // Keys each placed block by its position number in the current room size, so
                // candidates line up with the keys of exEditObjects.
                System.Collections.Generic.Dictionary<int, HousingBlock>.Enumerator block_enumerator = this._generalParameter.dicBlockInstance.GetEnumerator();
                while (block_enumerator.MoveNext())
                {
                    HousingBlock block = block_enumerator.Current.Value;
                    HousingEditObjectData editObject = HousingUtility.ExportBlockObjectData(block);
                    int objPosNumber = HousingUtility.GridPositionToObjPosNumber(editObject.gridPosX, editObject.gridPosY, editObject.gridPosZ, destPos);
                    if (dicEditObjectCandidates.ContainsKey(objPosNumber) == false)
                    {
                        dicEditObjectCandidates.Add(objPosNumber, editObject);
                    }
                    else
                    {
                        // When two blocks map to one position number, only the first is kept and
                        // the later one is left out of the save.
                        UnityEngine.Debug.Assert(false, "不正なインスタンス配置データです");
                    }
                }
            }

            // 削除リストを作る。
            System.Collections.Generic.List<int> removedList = new System.Collections.Generic.List<int>();
            {
                System.Collections.Generic.Dictionary<int, HousingEditObjectData>.Enumerator original_enumerator = mergedExEditObjects.GetEnumerator();
                while (original_enumerator.MoveNext())
                {
                    int key = original_enumerator.Current.Key;
                    HousingEditObjectData editObject = original_enumerator.Current.Value;

                    HousingEditObjectData exObject;
                    // A saved entry is removed when no block now sits at its key or a different
                    // object does. A replaced object therefore appears in both lists; because
                    // removes are sent and applied before edits, the new entry is the one that
                    // remains.
                    if (!(dicEditObjectCandidates.TryGetValue(key, out exObject) && (exObject.objId == editObject.objId)))
                    {
                        removedList.Add(key);
                    }
                    else
                    {
                        // 変更されていないので、どちらでもよい。
                    }
                }
            }

            // 更新リストを作る。
            System.Collections.Generic.List<HousingEditObjectParameter> editedList = new System.Collections.Generic.List<HousingEditObjectParameter>();
            {
                System.Collections.Generic.Dictionary<int, HousingEditObjectData>.Enumerator candidate_enumerator = dicEditObjectCandidates.GetEnumerator();
                while (candidate_enumerator.MoveNext())
                {
                    int key = candidate_enumerator.Current.Key;
                    HousingEditObjectData editObject = candidate_enumerator.Current.Value;
                    HousingEditObjectData exObject;
                    // 変更されていたら登録するのだ。
                    if (
                        !(mergedExEditObjects.TryGetValue(key, out exObject) &&
                            (exObject.objId == editObject.objId) &&
                            (exObject.rotY == editObject.rotY) &&
                            (exObject.adjustX == editObject.adjustX) &&
                            (exObject.adjustY == editObject.adjustY) &&
                            (exObject.adjustZ == editObject.adjustZ) &&
                            (exObject.enableFallOff == editObject.enableFallOff)
                        )
                    )
                    {
                        HousingEditObjectParameter paramObject = new HousingEditObjectParameter();
                        paramObject.ObjectMstId = editObject.objId;
                        paramObject.ObjPosNumber = HousingUtility.GridPositionToObjPosNumber(editObject.gridPosX, editObject.gridPosY, editObject.gridPosZ, destPos);
                        // Rotation is narrowed to a byte for the packet, and adjust offsets are
                        // converted to the packet form.
                        paramObject.RotY = (byte)editObject.rotY;
                        paramObject.AdjustList = HousingUtility.AdjustValueBlockToPacket(editObject.adjustX, editObject.adjustY, editObject.adjustZ);
                        paramObject.EnableFallOff = editObject.enableFallOff;
                        editedList.Add(paramObject);
                    }
                    else
                    {
                        // 変更されていないので、どちらでもよい。
                    }
                }
            }

            // 分配リストの残りをセットするのだ。
            this.remainedRemoveList = removedList;
            this.remainedEditList = editedList;

            // 分配リストのインデックスを戻す。
            this.removeListIndex = 0;
            // Zeroed indices make the next SendFixEditRoom pack from the head of each list.
            this.editListIndex = 0;
        }

        /// <summary>
        /// ルームのスコアを計算するぜ。
        /// </summary>
        private void CalcRoomScore()
        {
            // Sums each placed block's master point value, then adds 5 per block, 60 per furniture
            // and 50 per NPC. For example, 10 blocks, 2 furniture and 1 NPC add 50 + 120 + 50 =
            // 220 to the point sum.
            int sumObjectScore = 0;
            {
                System.Collections.Generic.Dictionary<int, HousingBlock>.Enumerator instance_enumerator = this._generalParameter.dicBlockInstance.GetEnumerator();
                while (instance_enumerator.MoveNext())
                {
                    HousingBlock block = instance_enumerator.Current.Value;
                    HousingObjectData blockData = block.masterData;

                    sumObjectScore += blockData.point;
                }
            }

            // 配置状況から採点するぜ。
            int sumScoreByLocated = _generalParameter.currentLocateNumBlock * 5 + _generalParameter.currentLocateNumFurniture * 60 + _generalParameter.currentLocateNumNpc * 50;
            int sumScoreBySetting = 0;

            // scoreを計算するぜ。
            this.score = sumObjectScore + sumScoreByLocated + sumScoreBySetting;
        }

        /// <summary>
        /// ルーム設定変更があるか否かを返すのだ。
        /// </summary>
        private bool NeedSaveRoom()
        {
            HousingData home = this._generalParameter.housingData;
            // Compares name, size and the four surface ids with the values captured at the last
            // successful save. OnRecvHousingCreateRoomEvent or CreatePopupComplete refreshes those
            // values.
            return (home.roomName != this._generalParameter.roomNameBeforeSave
                    || home.roomSize != this._generalParameter.roomSizeBeforeSave
                    || home.roomId.wallId != this._generalParameter.roomIdBeforeSave.wallId
                    || home.roomId.floorId != this._generalParameter.roomIdBeforeSave.floorId
                    || home.roomId.ceilingId != this._generalParameter.roomIdBeforeSave.ceilingId
                    || home.roomId.landscapeId != this._generalParameter.roomIdBeforeSave.landscapeId
                    );
        }

        /// <summary>
        /// オブジェクト配置リスト変更があるかを返すのだ。
        /// </summary>
        private bool NeedSaveObjects()
        {
            // Only meaningful after CreateDivPackets has filled the lists.
            return (this.remainedRemoveList.Count > 0 || this.remainedEditList.Count > 0);
        }

        /// <summary>
        /// 一括編集を送信するのだ。
        /// </summary>
        private void SendSave()
        {
            // With room changes, the room-setting request goes first and the edit chunks follow
            // its reply. Otherwise the first edit chunk is sent straight away.
            if (NeedSaveRoom())
            {
                // 初回は必ずCreateRoomWithFixEdit
                SendRoomSetting();
            }
            else
            {
                SendFixEditRoom();
            }

            // 送信中は通信アイコンを表示し続けるのだ。
            _generalParameter.fieldContext.connectingIcon.Show();
        }

        /// <summary>
        /// ルーム設定をサーバーに送信するのだ。
        /// </summary>
        private void SendRoomSetting()
        {
            // 部屋編集なら、CreateRoomWithFixEdit
            HousingData home = this._generalParameter.housingData;

            HousingEditRoomParameter param = CreateEditRoomPacket();
            param.RoomName = home.roomName;
            param.RoomGrade = HousingUtility.HousingRoomSizeFlagToGrade(home.roomSize);
            param.WallTypeId = home.roomId.wallId;
            param.FloorTypeId = home.roomId.floorId;
            param.CeilingTypeId = home.roomId.ceilingId;
            param.LandscapeTypeId = home.roomId.landscapeId;
            // Ceiling division of all entries by DataNumPerPacket. For example, 150 removes and 80
            // edits give (230 + 99) / 100 = 3 packets, and two empty lists give 0.
            int numEditPacket = (this.remainedRemoveList.Count + this.remainedEditList.Count + DataNumPerPacket - 1) / DataNumPerPacket;

            // With zero follow-up packets, the room-setting reply by itself completes the save.
            this.isCreateRoomWithFixEdit = (numEditPacket > 0);

            _generalParameter.fieldContext.sendBuffer.SendHousingCreateRoom(param, numEditPacket);
        }

        /// <summary>
        /// 一括編集を送信するのだ。
        /// </summary>
        private void SendFixEditRoom()
        {
            // パケット詰め
            int numRemove = UnityEngine.Mathf.Min(this.remainedRemoveList.Count - this.removeListIndex, DataNumPerPacket);
            // Takes up to DataNumPerPacket removes from removeListIndex, then fills the rest with
            // edits from editListIndex. With 150 removes and 80 edits, successive packets carry
            // 100+0, 50+50 and 0+30. Indices do not move here; UpdateCurrentBlockList advances
            // them when the reply arrives.
            int[] removedArray = new int[numRemove];
            if (numRemove > 0)
            {
                for (int i = 0; i < removedArray.Length; ++i)
                {
                    removedArray[i] = this.remainedRemoveList[i + this.removeListIndex];
                }
            }
            // Once a packet is full of removes, the edit count becomes zero and an empty edit
            // array is sent.
            int numEdit = UnityEngine.Mathf.Min(this.remainedEditList.Count - this.editListIndex, DataNumPerPacket - numRemove);
            HousingEditObjectParameter[] editedArray = new HousingEditObjectParameter[numEdit];
            if (numEdit > 0)
            {
                for (int i = 0; i < editedArray.Length; ++i)
                {
                    editedArray[i] = this.remainedEditList[i + this.editListIndex];
                }
            }

            // 配置送信
            _generalParameter.fieldContext.sendBuffer.SendHousingFixEditRoom(removedArray, editedArray, this.score);
        }

        /// <summary>
        /// 返却されたデータから現在配置物を更新するのだ。
        /// </summary>
        private void UpdateCurrentBlockList()
        {
            // Recomputes exactly the chunk sizes SendFixEditRoom used. It must run once per reply
            // and before the next send, or the indices would drift from what the server received.
            int numRemove = UnityEngine.Mathf.Min(this.remainedRemoveList.Count - this.removeListIndex, DataNumPerPacket);
            if (numRemove > 0)
            {
                // In the create-room path the local copy is left alone until CreatePopupComplete
                // applies the full lists.
                if (this.isCreateRoomWithFixEdit == false)
                {
                    ApplyRemoveList(this.removeListIndex, this.removeListIndex + numRemove, this._generalParameter.exEditObjects);
                }

                // 参照した分だけIndexを進める。
                this.removeListIndex += numRemove;
            }


            // Edits are limited by the space left after this chunk's removes, matching the packing
            // in SendFixEditRoom.
            int numEdit = UnityEngine.Mathf.Min(this.remainedEditList.Count - this.editListIndex, DataNumPerPacket - numRemove);
            if (numEdit > 0)
            {
                if (this.isCreateRoomWithFixEdit == false)
                {
                    ApplyEditList(this.editListIndex, this.editListIndex + numEdit, this._generalParameter.exEditObjects);
                }

                // 参照した分だけIndexを進める。
                this.editListIndex += numEdit;
            }
        }

        /// <summary>
        /// 指定範囲の削除リストを適用させるのだ。
        /// </summary>
        private void ApplyRemoveList(int startIndex, int endIndex, System.Collections.Generic.Dictionary<int, HousingEditObjectData> exEditObjects)
        {
            // Removing a key that is already absent leaves the dictionary unchanged.
            for (int i = startIndex; i < endIndex; ++i)
            {
                int key = this.remainedRemoveList[i];
                exEditObjects.Remove(key);
            }
        }

        /// <summary>
        /// 指定区間の編集リストを適用させるのだ。
        /// </summary>
        private void ApplyEditList(int startIndex, int endIndex, System.Collections.Generic.Dictionary<int, HousingEditObjectData> exEditObjects)
        {
            // destの部屋サイズを取得
            HousingGridPosition destPos = new HousingGridPosition(this._generalParameter.housingData.roomSize);

            for (int i = startIndex; i < endIndex; ++i)
            {
                HousingEditObjectParameter param = this.remainedEditList[i];
                // The decoded grid position is only used when a new entry has to be created.
                HousingGridPosition grid = HousingUtility.ObjPosNumberToGridPosition(param.ObjPosNumber, destPos);

                HousingEditObjectData editData;
                // An existing entry at this position has its fields overwritten. Otherwise a new
                // entry is built from the decoded grid position and added under the same position
                // number.
                if (exEditObjects.TryGetValue(param.ObjPosNumber, out editData))
                {
                    // 完結状態でおｋ
                    editData.objId = param.ObjectMstId;
                    editData.rotY = param.RotY;
                    HousingUtility.AdjustValuePacketToBlock(param.AdjustList, out editData.adjustX, out editData.adjustY, out editData.adjustZ);
                    editData.enableFallOff = param.EnableFallOff;
                }
                else
                {
                    editData = new HousingEditObjectData(param.ObjectMstId, grid.X, grid.Y, grid.Z, param.RotY);
                    HousingUtility.AdjustValuePacketToBlock(param.AdjustList, out editData.adjustX, out editData.adjustY, out editData.adjustZ);
                    editData.enableFallOff = param.EnableFallOff;
                    exEditObjects.Add(param.ObjPosNumber, editData);
                }
            }
        }

        // import from state_edit_submit.
        public override void Update()
        {
            // SaveConnection does nothing per frame and waits for OnRecvHousingCreateRoomEvent or
            // OnRecvHousingFixEditRoomEvent.
            switch (this.state)
            {
                case InnerState.SaveConfirm:
                    StateSaveConfirm();
                    break;
                case InnerState.NoSaveConfirm:
                    StateNoSaveConfirm();
                    break;
                case InnerState.ResultPopup:
                    StateResultPopup();
                    break;

                case InnerState.SaveConnection:
                default:
                    break;
            }
        }

        /// <summary>
        /// StateSaveConfirm処理
        /// </summary>
        private void StateSaveConfirm()
        {
            UIPopupWindow popup = _generalParameter.housingMenu.popupWindow;
            // While no popup exists the phase is kept and checked again next frame.
            if (popup == null)
            {
                return;
            }

            int popupResult = popup.getResult();
            if (popupResult != -1)
            {
                // Result 1 saves. Any other answer keeps the window open and turns it into a
                // no/yes question about leaving without saving.
                if (popupResult == 1)
                {
                    // POPUPウィンドウを解放
                    popup.setDestroyImmediately();
                    // The popup is destroyed before sending, so no window stays open during
                    // SaveConnection.
                    popup = _generalParameter.housingMenu.popupWindow = null;

                    // server通知
                    SendSave();
                    state = InnerState.SaveConnection;
                }
                else
                {
                    // POPUPウィンドウをサスペンド
                    popup.setTitle(this._generalParameter.fieldMessage.housingNpcuiMessage.GetMessage(11001));
                    popup.setText(this._generalParameter.fieldMessage.housingNpcuiMessage.GetMessage(11012));
                    // Button 0 becomes No and button 1 Yes, so result 1 in StateNoSaveConfirm
                    // means leaving without saving.
                    popup.getButton(0).setText(this._generalParameter.fieldContext.messageResource.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_NO));
                    popup.getButton(1).setText(this._generalParameter.fieldContext.messageResource.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_YES));
                    popup.setDefaultPosition();
                    popup.setSuspendAndResume();

                    state = InnerState.NoSaveConfirm;
                }
            }
        }

        /// <summary>
        /// StateNoSaveConfirm処理
        /// </summary>
        private void StateNoSaveConfirm()
        {
            UIPopupWindow popup = _generalParameter.housingMenu.popupWindow;
            if (popup == null)
            {
                return;
            }

            int popupResult = popup.getResult();
            if (popupResult != -1)
            {
                // POPUPウィンドウを解放
                popup.setDestroyImmediately();
                popup = _generalParameter.housingMenu.popupWindow = null;
                // Result 1 leaves the editor through Finish. Any other answer resumes editing in
                // the mode the owner was in.
                if (popupResult == 1)
                {
                    _stateOwner.ChangeState(HousingStateManager.EditStateId.Finish);
                }
                else
                {
                    // UI復活
                    SetUiEnabled(true);
                    if (_stateOwner.isEditMode)
                    {
                        _stateOwner.ChangeState(HousingStateManager.EditStateId.Idle);
                    }
                    else
                    {
                        _stateOwner.ChangeState(HousingStateManager.EditStateId.WalkThrough);
                    }

                    // Control is handed back to the UI observer only on the resume path; the
                    // Finish path leaves it as it is.
                    _generalParameter.uiObserver.setEnableControl(true);
                }
            }
        }

        /// <summary>
        /// StateResultPopup処理
        /// </summary>
        private void StateResultPopup()
        {
            UIPopupWindow popup = _generalParameter.housingMenu.popupWindow;
            if (popup == null)
            {
                return;
            }

            int popupResult = popup.getResult();
            if (popupResult != -1)
            {
                // POPUPウィンドウを解放
                popup.setDestroyImmediately();
                popup = _generalParameter.housingMenu.popupWindow = null;

                // 現状は「保存完了」popupから来た場合のみ本流で動作し、「空データ保存」contextからはdummyルートしか飛んでこない想定。
                if (_stateOwner.currentState == HousingStateManager.EditStateId.Save)
                {
                    // UI復活
                    SetUiEnabled(true);
                    if (_stateOwner.isEditMode)
                    {
                        _stateOwner.ChangeState(HousingStateManager.EditStateId.Idle);
                    }
                    else
                    {
                        _stateOwner.ChangeState(HousingStateManager.EditStateId.WalkThrough);
                    }

                    _generalParameter.uiObserver.setEnableControl(true);
                }
                else
                {
                    _stateOwner.ChangeState(HousingStateManager.EditStateId.Finish);
                }
            }
        }

        /// <summary>
        /// ブロックは動かせないので
        /// </summary>
        public override void FinishState() { }

        /// <summary>
        /// ブロックは動かせないので
        /// </summary>
        public override void SelectGrid(HousingGridPosition input_pos) { }

        /// <summary>
        /// 完了Popup作成処理
        /// </summary>
        private void CreatePopupComplete()
        {
            // サーバと合意が得られたので、ローカル側も整合性をとるぜ。
            // Save済みのデータを保管
            if (this.isCreateRoomWithFixEdit)
            {
                // Only the create-room path defers local updates. Here it refreshes the baselines
                // and applies the full lists, removes before edits so that a replaced object's new
                // entry is kept.
                HousingData home = this._generalParameter.housingData;
                this._generalParameter.roomNameBeforeSave = home.roomName;
                this._generalParameter.roomSizeBeforeSave = home.roomSize;
                this._generalParameter.roomIdBeforeSave = home.roomId;

                ApplyRemoveList(0, this.remainedRemoveList.Count, this._generalParameter.exEditObjects);
                ApplyEditList(0, this.remainedEditList.Count, this._generalParameter.exEditObjects);
            }

            // Shows the completion message and waits in ResultPopup for the player to close it.
            CreatePopupOk(
                this._generalParameter.fieldMessage.housingNpcuiMessage.GetMessage(11003),
                this._generalParameter.fieldMessage.housingNpcuiMessage.GetMessage(11007));

            state = InnerState.ResultPopup;
        }

        /// <summary>
        /// エラーPopup作成処理
        /// </summary>
        private void CreatePopupError(HousingEditResult result)
        {
            // Every failure shows message 11008 except MedalLackError, which uses 12006.
            int messageId = 11008;

            switch (result)
            {
                case HousingEditResult.MedalLackError:
                    messageId = 12006;
                    break;

                default:
                    break;
            }

            CreatePopupOk(
                this._generalParameter.fieldMessage.housingNpcuiMessage.GetMessage(11004),
                this._generalParameter.fieldMessage.housingNpcuiMessage.GetMessage(messageId));

            state = InnerState.ResultPopup;
        }

        /// <summary>
        /// サーバからの結果によって処理を変えるぜ。
        /// </summary>
        /// <param name="packet">Packet.</param>
        public override void OnRecvHousingCreateRoomEvent(HousingCreateRoomEvent packet)
        {
            switch (packet.Result)
            {
                case HousingEditResult.Success:
                case HousingEditResult.WaitNextPacket:
                    // When no edit packets follow, this reply ends the save, so the baselines are
                    // refreshed here. Otherwise CreatePopupComplete refreshes them after the last
                    // chunk.
                    if (this.isCreateRoomWithFixEdit == false)
                    {
                        HousingData home = this._generalParameter.housingData;
                        this._generalParameter.roomNameBeforeSave = home.roomName;
                        this._generalParameter.roomSizeBeforeSave = home.roomSize;
                        this._generalParameter.roomIdBeforeSave = home.roomId;
                    }

                    // Sends the first edit chunk if either list has entries; with both lists
                    // empty, the save is already complete.
                    if (this.remainedRemoveList.Count > 0 || this.remainedEditList.Count > 0)
                    {
                        // これが出尽くしていないなら、継続処理を蹴ります
                        SendFixEditRoom();
                    }
                    else
                    {
                        // 送信が出尽くし、返却が出尽くしたら送信完了
                        _generalParameter.fieldContext.connectingIcon.Hide();
                        CreatePopupComplete();
                    }
                    break;

                default:
                    // Any other result ends the save with an error popup. The local copy keeps
                    // whatever earlier replies already applied.
                    _generalParameter.fieldContext.connectingIcon.Hide();
                    CreatePopupError(packet.Result);
                    break;
            }
        }

        /// <summary>
        /// サーバからの結果によって処理を変えるぜ。
        /// </summary>
        /// <param name="packet">Packet.</param>
        public override void OnRecvHousingFixEditRoomEvent(HousingFixEditRoomEvent packet)
        {
            switch (packet.Result)
            {
                case HousingEditResult.Success:
                case HousingEditResult.WaitNextPacket:
                    // Advances the indices past the chunk just confirmed before deciding whether
                    // another chunk is needed.
                    UpdateCurrentBlockList();

                    // Compares indices rather than counts, so sending stops once every entry has
                    // been confirmed.
                    if (this.removeListIndex < this.remainedRemoveList.Count || this.editListIndex < this.remainedEditList.Count)
                    {
                        // これが出尽くしていないなら、継続処理を蹴ります
                        SendFixEditRoom();
                    }
                    else
                    {
                        // 送信が出尽くし、返却が出尽くしたら送信完了
                        _generalParameter.fieldContext.connectingIcon.Hide();
                        CreatePopupComplete();
                    }
                    break;

                default:
                    _generalParameter.fieldContext.connectingIcon.Hide();
                    CreatePopupError(packet.Result);
                    break;
            }
        }
    }
}
