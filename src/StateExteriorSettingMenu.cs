/*
 * Drives the room exterior menu, where the player picks ceiling, floor, wall and landscape parts.
 * Each pick is shown on the room right away and held in _tempId, while housingData.roomId keeps
 * the committed parts until SettingRoomExterior runs. Decide commits at once when every selected
 * part is already unlocked. Otherwise a cost popup opens, and on Yes unlock requests go to the
 * server one id at a time. OnRecvHousingFlagUnLockEvent sends the next request after each success
 * and opens a result popup at the end. Closing that popup after a success commits the parts and
 * leaves.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Briletro{
    public class StateExteriorSettingMenu : EditState {
        /// <summary>
        /// Default edits parts, Confirm waits on the cost popup, and WaitConnection waits for
        /// server replies, with no Update branch. Result waits on the outcome popup.
        /// </summary>
        private State _currentState;
        private HousingRoomId _tempId;
        /// <summary>
        /// Unlock ids still to request. The head is the id whose reply is pending.
        /// </summary>
        private List<int> remainedUnlockList;
        /// <summary>
        /// Written by ShowResultPopUp and read by UpdateResult to choose between committing and
        /// returning to editing.
        /// </summary>
        private bool unlockResult;
        
        private enum State{
            Default,
            Confirm,
            Result,
            WaitConnection,
        }
        
        public StateExteriorSettingMenu(HousingStateManager owner, HousingGeneralParameter param) : base(owner,param){}
        
        /// <summary>
        /// Example: with the pending list [12, 15], a success adds 12 to listUnlocked and sends 15.
        /// A second success adds 15, empties the list, hides the connecting icon and shows the
        /// success popup. Any failure stops the chain at once and shows the failure popup.
        /// </summary>
        public override void OnRecvHousingFlagUnLockEvent(HousingFlagUnLockEvent packet){
            if (packet.Result){
                int unlockId = remainedUnlockList[0];
                _generalParameter.listUnlocked.Add(unlockId);
                remainedUnlockList.RemoveAt(0);
                if (remainedUnlockList.Count > 0){
                    int nextId = remainedUnlockList[0];
                    _generalParameter.fieldContext.sendBuffer.SendHousingFlagUnLock(nextId);
                }else{
                    _generalParameter.fieldContext.connectingIcon.Hide();
                    ShowResultPopUp(true);
                    _currentState = State.Result;
                }
            }else{
                _generalParameter.fieldContext.connectingIcon.Hide();
                ShowResultPopUp(false);
                _currentState = State.Result;
            }
        }
        
        public override void InitializeState(){
            SetUiEnabled(false);
            _generalParameter.gesture.SetEnableControl(true);
            // Starts from the committed parts. Comparing against them later tells whether anything
            // changed.
            _tempId = _generalParameter.housingData.roomId;
			_generalParameter.housingMenu.exteriorMenu.SetCurrentRoomId(_tempId);
			_generalParameter.housingMenu.exteriorMenu.SetArrayUnlockId(_generalParameter.listUnlocked);
            _generalParameter.housingMenu.exteriorMenu.CreateUiData(_generalParameter.masterDatas);
            _generalParameter.housingMenu.exteriorMenu.SetSelectedParts(_generalParameter.housingData.roomId);
            _generalParameter.housingMenu.exteriorMenu.ChangeTab(LegacyUIHousingExteriorMenu.TabType.Floor);
            _generalParameter.housingMenu.exteriorMenu.StartOpenAnimation();
            _generalParameter.housingMenu.exteriorMenu.SetVisibleButtonActive(true);
        }
        
        public override void Update(){
            switch (_currentState){
                case State.Default:
                    UpdateDefault();
                    break;
                case State.Confirm:
                    UpdateConfirm();
                    break;
                case State.Result:
                    UpdateResult();
                    break;
            }
        }
        
        /// <summary>
        /// Runs every frame in Default. It applies each tab's selection to the room, tracks whether
        /// all selected parts are unlocked, and then checks the cancel, decide and preview buttons.
        /// </summary>
        private void UpdateDefault(){
            // A tab with no selection leaves the flag as it is. One locked selection makes the
            // flag false for this frame.
            bool unlockFlag = true;
            
            UiHousingExteriorData data = _generalParameter.housingMenu.exteriorMenu.arraySelectData[(int)LegacyUIHousingExteriorMenu.TabType.Ceiling];
            if (data != null){
                unlockFlag = unlockFlag && _generalParameter.listUnlocked.Contains(data.unlockData.id);
				// The room controller is called only when the selection differs from _tempId, so
				// an unchanged pick does not reapply its part every frame.
				if (data.partsData.id != _tempId.ceilingId){
					_tempId.ceilingId = (data).partsData.id;
					_generalParameter.housingData.roomController.ChangeCeiling(_tempId.ceilingId, _generalParameter.masterDatas);
				}
			}
            data = _generalParameter.housingMenu.exteriorMenu.arraySelectData[(int)LegacyUIHousingExteriorMenu.TabType.Floor];
            if (data != null){
                unlockFlag = unlockFlag && _generalParameter.listUnlocked.Contains(data.unlockData.id);
				if (data.partsData.id != _tempId.floorId){
					_tempId.floorId = (data).partsData.id;
					_generalParameter.housingData.roomController.ChangeFloor(_tempId.floorId, _generalParameter.masterDatas);
				}
			}
            data = _generalParameter.housingMenu.exteriorMenu.arraySelectData[(int)LegacyUIHousingExteriorMenu.TabType.Wall];
            if (data != null){
                unlockFlag = unlockFlag && _generalParameter.listUnlocked.Contains(data.unlockData.id);
                if (data.partsData.id != _tempId.wallId){
					_tempId.wallId = (data).partsData.id;
					_generalParameter.housingData.roomController.ChangeWall(_tempId.wallId, _generalParameter.masterDatas);
				}
			}
            data = _generalParameter.housingMenu.exteriorMenu.arraySelectData[(int)LegacyUIHousingExteriorMenu.TabType.Landscape];
            if (data != null){
				unlockFlag = unlockFlag && _generalParameter.listUnlocked.Contains(data.unlockData.id);
                if (data.partsData.id != _tempId.landscapeId){
					_tempId.landscapeId = (data).partsData.id;
					_generalParameter.housingData.roomController.ChangeLandscape(_tempId.landscapeId, _generalParameter.masterDatas);
				}
			}
            // Cancel restores the room from housingData.roomId, which still holds the committed
            // parts, so the live previews are discarded.
            if (_generalParameter.housingMenu.exteriorMenu.GetPushedCancel()){
                _generalParameter.housingMenu.exteriorMenu.StartCloseAnimation();
				_generalParameter.housingData.roomController.ChangeAll(_generalParameter.housingData.roomId, _generalParameter.masterDatas);
                SoundManager.PlaySE(1001);
				_stateOwner.ChangeState(HousingStateManager.EditStateId.Idle);
				return;
			}
            // to Confirm
            if (_generalParameter.housingMenu.exteriorMenu.GetPushedDecide()){
                SoundManager.PlaySE(1004);
                // When all parts are unlocked there is no cost popup and the selection is
                // committed directly.
                if (unlockFlag){
                    SuccessFinish();
                    return;
                }
                // 解放コスト確認ポップアップを表示
                CreatePopupCancelEnter(_generalParameter.fieldMessage.housingNpcuiMessage.GetMessage(10025),CreateUnlockConfirmMessage() );
				_generalParameter.housingMenu.exteriorMenu.SetEnableControl(false);
				_generalParameter.housingMenu.exteriorMenu.SetVisibleButtonControl(false);
				_currentState = State.Confirm;
            }else if(_generalParameter.housingMenu.exteriorMenu.GetPushedPreview()){
                SoundManager.PlaySE(1004);
                var isPreview 						= _generalParameter.housingMenu.exteriorMenu.IsActive();
                _generalParameter.housingMenu.exteriorMenu.ChangePreview(isPreview);
                _generalParameter.uiRoomName.SetActive(!isPreview);
                _generalParameter.housingMenu.SetMenuType((isPreview ? LegacyUIHousingMenu.HousingMode.Default : LegacyUIHousingMenu.HousingMode.DoHide));
            }
        }
        
        private void SuccessFinish(){
            _generalParameter.housingMenu.exteriorMenu.SetEnableControl(true);
            _generalParameter.housingMenu.exteriorMenu.SetVisibleButtonControl(true);
            // A command is created only when at least one of the four part ids differs from the
            // committed ones. The menu closes either way.
            if (_generalParameter.housingData.roomId.wallId != _tempId.wallId || 
                _generalParameter.housingData.roomId.floorId != _tempId.floorId || 
                _generalParameter.housingData.roomId.ceilingId != _tempId.ceilingId ||
                _generalParameter.housingData.roomId.landscapeId != _tempId.landscapeId) {
                SettingRoomExterior();
            }
			CloseExteriorMenu();
        }
        
        private void CloseExteriorMenu(){
			_generalParameter.housingMenu.exteriorMenu.StartCloseAnimation();
            _stateOwner.ChangeState(HousingStateManager.EditStateId.Idle);
        }
        
        /// <summary>
        /// The previous ids are captured before roomId is overwritten, so the command receives the
        /// old parts and roomId holds the new ones.
        /// </summary>
        private void SettingRoomExterior(){
            var prevRoomId = _generalParameter.housingData.roomId;
            _generalParameter.housingData.roomId = _tempId;
            var command = new HousingEditCommand_ChangeExterior(_generalParameter, prevRoomId);
            InvokeCommand(command);
        }
        
        private void UpdateConfirm(){
            var popupWindow = _generalParameter.housingMenu.popupWindow;
            if (popupWindow == null){
                return;
            }
            int ret = popupWindow.getResult();
            if (ret == -1){
                return;
            }
            popupWindow.setDestroyImmediately();
            _generalParameter.housingMenu.popupWindow = null;
            popupWindow = null;
            // On Yes the pending list is built and its first id is sent, and replies continue in
            // OnRecvHousingFlagUnLockEvent. On No the controls come back and the UI setup from
            // InitializeState is reapplied.
            switch (ret){
                case 1: // はい
                    CreateUnlockList();
                    int unlockId = remainedUnlockList[0];
                    _generalParameter.fieldContext.sendBuffer.SendHousingFlagUnLock(unlockId);
                    _generalParameter.fieldContext.connectingIcon.Show();
                    _currentState = State.WaitConnection;
                    break;
                case 0:// いいえ
                    _generalParameter.housingMenu.exteriorMenu.SetEnableControl(true);
                    _generalParameter.housingMenu.exteriorMenu.SetVisibleButtonControl(true);
                    SetUiEnabled(false);
                    _generalParameter.gesture.SetEnableControl(true);
                    _currentState = State.Default;
                    break;
            }
        }
        
        /// <summary>
        /// Collects ids of unlock records that have a non-zero cost, are not yet unlocked, and have
        /// an element matching a part currently in _tempId.
        /// </summary>
        private void CreateUnlockList(){
            remainedUnlockList = new List<int>();
            for (int i=0; i<_generalParameter.masterDatas.masterHousingRoomUnlockData.records.Length; ++i){
                HousingRoomUnlockData data = _generalParameter.masterDatas.masterHousingRoomUnlockData.records[i];
                if (data.unlockCost == 0){
                    continue;
                }
                if (_generalParameter.listUnlocked.Contains(data.id)){
                    continue;   // 解除済み
                }
                for (int j=0; j<data.unlockElems.Length; ++j){
                    HousingRoomUnlockElem elem = data.unlockElems[j];
                    if (elem.category == HousingUnlockCategory.Wall && elem.unlockDataValue == _tempId.wallId){
                        remainedUnlockList.Add(data.id);
                    } else if (elem.category == HousingUnlockCategory.Floor && elem.unlockDataValue == _tempId.floorId){
                        remainedUnlockList.Add(data.id);
                    } else if (elem.category == HousingUnlockCategory.Ceiling && elem.unlockDataValue == _tempId.ceilingId){
                        remainedUnlockList.Add(data.id);
                    } else if (elem.category == HousingUnlockCategory.Landscape && elem.unlockDataValue == _tempId.landscapeId){
                        remainedUnlockList.Add(data.id);
                    }else{
                        continue;
                    }
                    // Reached only after a match, this break adds a record at most once even when
                    // several of its elements match.
                    break;
                }
            }
        }
        
        /// <summary>
        /// Acts only on an answer of 0. After a failure, editing resumes with the previewed parts
        /// still held in _tempId.
        /// </summary>
        private void UpdateResult(){
            var popupWindow = _generalParameter.housingMenu.popupWindow;
            if (popupWindow == null){
                return;
            }
            int ret = popupWindow.getResult();
            if (ret == 0){// OK
                popupWindow.setDestroyImmediately();
                _generalParameter.housingMenu.popupWindow = null;
                popupWindow = null;
                if (unlockResult){
                    SuccessFinish();
                }else{
                    _generalParameter.housingMenu.exteriorMenu.SetEnableControl(true);
                    _generalParameter.housingMenu.exteriorMenu.SetVisibleButtonControl(true);
                    SetUiEnabled(false);
                    _generalParameter.gesture.SetEnableControl(true);
                    _currentState = State.Default;
                }
            }
        }
        
        /// <summary>
        /// Adds one line per selected part that is still locked, in Floor, Wall, Ceiling, Landscape
        /// order. Example: floor and wall share unlock id 3 costing 100, and ceiling has id 4
        /// costing 50. Both floor and wall get a line, but unlockList counts id 3 once, so the
        /// total is 150.
        /// </summary>
        private string CreateUnlockConfirmMessage(){
            List<int> unlockList = new List<int>();
            int totalCost = 0;
            StringBuilder sb = new StringBuilder();
            UiHousingExteriorData data = _generalParameter.housingMenu.exteriorMenu.arraySelectData[(int)LegacyUIHousingExteriorMenu.TabType.Floor];
            if (data != null && !_generalParameter.listUnlocked.Contains(data.unlockData.id)){
                sb.AppendLine(TextUtil.Replace(_generalParameter.fieldMessage.housingNpcuiMessage.GetMessage(10063), data.partsData.viewName));
                if (!unlockList.Contains(data.unlockData.id)){
					unlockList.Add(data.unlockData.id);
					totalCost += data.unlockData.unlockCost;
				}
			}
            data = _generalParameter.housingMenu.exteriorMenu.arraySelectData[(int)LegacyUIHousingExteriorMenu.TabType.Wall];
            if (data != null && !_generalParameter.listUnlocked.Contains(data.unlockData.id)){
                sb.AppendLine(TextUtil.Replace(_generalParameter.fieldMessage.housingNpcuiMessage.GetMessage(10064), data.partsData.viewName));
                if (!unlockList.Contains(data.unlockData.id)){
					unlockList.Add(data.unlockData.id);
					totalCost += data.unlockData.unlockCost;
				}
			}
            data = _generalParameter.housingMenu.exteriorMenu.arraySelectData[(int)LegacyUIHousingExteriorMenu.TabType.Ceiling];
            if (data != null && !_generalParameter.listUnlocked.Contains(data.unlockData.id)){
                sb.AppendLine(TextUtil.Replace(_generalParameter.fieldMessage.housingNpcuiMessage.GetMessage(10065), data.partsData.viewName));
                if (!unlockList.Contains(data.unlockData.id)){
					unlockList.Add(data.unlockData.id);
					totalCost += data.unlockData.unlockCost;
				}
			}
            data = _generalParameter.housingMenu.exteriorMenu.arraySelectData[(int)LegacyUIHousingExteriorMenu.TabType.Landscape];
            if (data != null && !_generalParameter.listUnlocked.Contains(data.unlockData.id)){
                sb.AppendLine(TextUtil.Replace(_generalParameter.fieldMessage.housingNpcuiMessage.GetMessage(10066), data.partsData.viewName));
                if (!unlockList.Contains(data.unlockData.id)){
					unlockList.Add(data.unlockData.id);
					totalCost += data.unlockData.unlockCost;
				}
			}
			// The closing text holds the total cost and the player's held count of master item
			// 7520. It uses Append, so the message does not end with a line break.
			var haveCount = _generalParameter.userData.inventory.bag.CheckExistCountByMstId(7520);
			sb.Append(TextUtil.Replace(_generalParameter.fieldMessage.housingNpcuiMessage.GetMessage(10026), totalCost.ToString(), haveCount.ToString()));
            return sb.ToString();
        }
        
        /// <summary>
        /// Opens the OK popup with the success or failure message and stores the outcome for
        /// UpdateResult.
        /// </summary>
        private void ShowResultPopUp(bool result){
            int id;
            if (result){
                id = 10067;
            }else{
                id = 10068;
            }
			CreatePopupOk(_generalParameter.fieldMessage.housingNpcuiMessage.GetMessage(10025), _generalParameter.fieldMessage.housingNpcuiMessage.GetMessage(id));
            unlockResult = result;
        }
        
        /// <summary>
        /// Hides the visible button shown in InitializeState and turns the general UI back on.
        /// </summary>
        public override void FinishState(){
            _generalParameter.housingMenu.exteriorMenu.SetVisibleButtonActive(false);
            SetUiEnabled(true);
        }
        
        public override void SelectGrid(HousingGridPosition input_pos){}
    }
}
