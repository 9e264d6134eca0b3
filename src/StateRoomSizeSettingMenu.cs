/*
 * Drives the housing editor's room-size menu. The player previews sizes live, and on decide the
 * choice is confirmed, unlocked through a server request if needed, and applied as one edit
 * command. Update dispatches on State: Default handles the menu buttons, and the confirm and
 * Result states poll the shared housing popup window. WaitConnecting has no update and only
 * changes when OnRecvHousingCreateRoomEvent handles the reply. prevRoomSize holds the size on
 * entry, so cancel can restore it and a shrink can be detected. tempRoomSize tracks the last size
 * previewed. Shrinking the room moves the four boundary pieces to the new edges and queues removal
 * of blocks that no longer fit.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Briletro
{
	public class StateRoomSizeSettingMenu : EditState
	{
		///----------------------------------------------------------------------------------------
		///	state.
		///----------------------------------------------------------------------------------------
		private enum State
		{
			Default,
			RoomSizeDownConfirm,
			RoomOpenConfirm,
			Result,
			WaitConnecting,
		}
		private State _currentState = State.Default;

		private HousingRoomSizeFlag prevRoomSize;
		private HousingRoomSizeFlag tempRoomSize;

		public StateRoomSizeSettingMenu(HousingStateManager owner, HousingGeneralParameter param) : base(owner, param)
		{
		}

		/// <summary>
		/// Handles the server reply to SendRoomSizeChange. On success with a network version later
		/// than 33, the current size is added to the unlock flags first, so the membership test
		/// passes and the result popup is shown directly. On older versions the size is not yet in
		/// the flags. It is added here and a second request is sent with roomSizeBeforeSave; the
		/// reply to that request finds the size unlocked and reaches the popup.
		/// </summary>
		public override void OnRecvHousingCreateRoomEvent(HousingCreateRoomEvent packet)
		{
			if (packet.Result == HousingEditResult.Success)
			{
				HousingRoomSizeFlag currentRoomSize = _generalParameter.housingMenu.roomSizeMenu.GetRoomSize();
				if (GlobalData.gameConfigData.IsNetworkVersionLater(33))
				{
					_generalParameter.housingData.unlockRoomSize |= currentRoomSize;
				}
				HousingRoomSizeFlag unlockRoomFlag = _generalParameter.housingData.unlockRoomSize;
				// Bitwise AND with the unlock flags: a nonzero result means some bit of the
				// selected size is already unlocked.
				bool isAdventCalendarRoomSize = ((currentRoomSize & unlockRoomFlag) != 0);

				if (!isAdventCalendarRoomSize)
				{
					_generalParameter.housingData.unlockRoomSize |= currentRoomSize;

					SendRoomSizeChange(_generalParameter.roomSizeBeforeSave);
				}
				else
				{
					_generalParameter.fieldContext.connectingIcon.Hide();

					ShowResultPopUp(packet.Result);

					_currentState = State.Result;
				}
			}
			else
			{
				_generalParameter.fieldContext.connectingIcon.Hide();

				ShowResultPopUp(packet.Result);

				_currentState = State.Result;
			}
		}

		///----------------------------------------------------------------------------------------
		///	initialize & update & finalize.
		///----------------------------------------------------------------------------------------
		public override void InitializeState()
		{
			SetUiEnabled(false);
			_generalParameter.gesture.SetEnableControl(true);
			
			SetSelectGrid(HousingGridPosition.invalidPosition);

			prevRoomSize = _generalParameter.housingData.roomSize;

			// Starts equal to the stored size, so UpdateDefault rebuilds the room only after the
			// menu reports a different size.
			tempRoomSize = prevRoomSize;

			_generalParameter.housingMenu.roomSizeMenu.SetRoomSize(_generalParameter.housingData.roomSize, _generalParameter.housingData.unlockRoomSize, _generalParameter.masterDatas);
			
			_generalParameter.housingMenu.roomSizeMenu.StartOpenAnimation();

			_generalParameter.housingMenu.roomSizeMenu.SetVisibleButtonActive(true);
		}

		public override void Update()
		{
			switch (_currentState)
			{
				case State.Default:
					UpdateDefault();
					break;
				case State.RoomSizeDownConfirm:
					UpdateRoomSizeDownConfirm();
					break;
				case State.RoomOpenConfirm:
					UpdateRoomOpenConfirm();
					break;
				case State.Result:
					UpdateResult();
					break;
			}
		}

		private void UpdateDefault()
		{
			HousingRoomSizeFlag current_size = _generalParameter.housingMenu.roomSizeMenu.GetRoomSize();
			// Each change of the menu's selection rebuilds the room at that size as a preview. The
			// housing data's roomSize stays unchanged until SuccessFinish.
			if (tempRoomSize != current_size)
			{
				tempRoomSize = current_size;

				_generalParameter.housingData.roomController.ChangeRoomSize(_generalParameter.housingData.roomId, current_size, _generalParameter.masterDatas);
			}

			if (_generalParameter.housingMenu.roomSizeMenu.GetPushedCancel())
			{
				// Cancel rebuilds the room at the size captured on entry, which undoes any
				// preview.
				_generalParameter.housingData.roomController.ChangeRoomSize(_generalParameter.housingData.roomId, prevRoomSize, _generalParameter.masterDatas);

				SoundManager.PlaySE(1001);

				CloseMenu();
				return;
			}
			else if (_generalParameter.housingMenu.roomSizeMenu.GetPushedDecide())
			{
				SoundManager.PlaySE(1004);

				HousingRoomSizeFlag current_room_size = _generalParameter.housingData.roomSize;
				HousingRoomSizeFlag new_size = _generalParameter.housingMenu.roomSizeMenu.GetRoomSize();

				/// ルームサイズ縮小
				if (new_size < current_room_size)
				{
					ShowRoomSizeDownConfirmPopup();

					_currentState = State.RoomSizeDownConfirm;
				}
				/// 現在と違うサイズを選択していたら
				else if (new_size != current_room_size) 
				{
					CheckRoomSizeUnlock();
				}
				/// 現在と同じだったら
				else
				{
					CloseMenu();
				}
				return;
			}
			else if (_generalParameter.housingMenu.roomSizeMenu.GetPushedPreview())
			{
				SoundManager.PlaySE(1004);

				// The menu's active flag is read before toggling. When it is active, the room name
				// is hidden and ALL mode is set; otherwise the name returns and EDIT mode is set.
				bool current_preview = _generalParameter.housingMenu.roomSizeMenu.IsActive();

				_generalParameter.housingMenu.roomSizeMenu.ChangePreview(current_preview);

				_generalParameter.uiRoomName.SetActive(!current_preview);

				LegacyUIHousingMenu.HousingMode menu_type = current_preview   ?  LegacyUIHousingMenu.HousingMode.ALL  : LegacyUIHousingMenu.HousingMode.EDIT;

				_generalParameter.housingMenu.SetMenuType(menu_type);
				return;
			}
		}

		/// <summary>
		/// An already unlocked size is applied at once. Otherwise the cost popup is shown and the
		/// state waits for its answer.
		/// </summary>
		private void CheckRoomSizeUnlock()
		{
			HousingRoomSizeFlag new_size = _generalParameter.housingMenu.roomSizeMenu.GetRoomSize();

			HousingRoomSizeFlag unlockRoomFlag = _generalParameter.housingData.unlockRoomSize;
			bool isAdventCalendarRoomSize = ((new_size & unlockRoomFlag) != 0);
			if (isAdventCalendarRoomSize)
			{
				SuccessFinish(new_size);

				return;
			}

			ShowRoomOpenConfirmPopUp(new_size);

			_currentState = State.RoomOpenConfirm;
		}

		private void ShowRoomSizeDownConfirmPopup()
		{
			_generalParameter.housingMenu.roomSizeMenu.SetEnableControl(false);
			_generalParameter.housingMenu.roomSizeMenu.SetVisibleButtonControl(false);

			var title = _generalParameter.fieldMessage.housingNpcuiMessage.GetMessage(12001);
			var message = _generalParameter.fieldMessage.housingNpcuiMessage.GetMessage(12002);
			CreatePopupNoYes(title, message);

		}

		private void ShowRoomOpenConfirmPopUp(HousingRoomSizeFlag size)
		{
			_generalParameter.housingMenu.roomSizeMenu.SetEnableControl(false);
			_generalParameter.housingMenu.roomSizeMenu.SetVisibleButtonControl(false);

			// The cost stays 0 when no unlock entry exists for the grade.
			int unlockCost = 0;

			HousingRoomGrade grade = HousingUtility.HousingRoomSizeFlagToGrade(size);

			HousingRoomUnlockElem elem = _generalParameter.masterDatas.masterHousingRoomUnlockData.GetByIdWithCategory((int)grade, HousingUnlockCategory.RoomGrade);
			if (elem != null)
			{
				unlockCost = elem.unlockData.unlockCost;
			}

			// The message is filled with the cost and the bag's count of items with master id
			// 7520.
			int itemCount = _generalParameter.userData.inventory.bag.CheckExistCountByMstId(7520);
			string message = TextUtil.Replace(_generalParameter.fieldMessage.housingNpcuiMessage.GetMessage(12004), unlockCost.ToString(), itemCount.ToString());

			var title = _generalParameter.fieldMessage.housingNpcuiMessage.GetMessage(12003);
			CreatePopupCancelEnter(title, message);
		}

		/// <summary>
		/// Applies the size only if it differs from the stored one, then re-enables the menu
		/// controls that the popups disabled, and closes the menu.
		/// </summary>
		private void SuccessFinish(HousingRoomSizeFlag result_size)
		{
			if (_generalParameter.housingData.roomSize != result_size)
			{
				ChangeRoomSize(result_size);
			}
			_generalParameter.housingMenu.roomSizeMenu.SetEnableControl(true);
			_generalParameter.housingMenu.roomSizeMenu.SetVisibleButtonControl(true);
			CloseMenu();
		}

		/// <summary>
		/// Collects block removals, boundary moves and the size change in one container, so a
		/// single InvokeCommand covers them. roomSize is written before the size command is built,
		/// and the command is given prevRoomSize as the value to return to.
		/// </summary>
		private void ChangeRoomSize(HousingRoomSizeFlag result_size)
		{
			HousingEditCommand_Container commandContainer = new HousingEditCommand_Container();

			/// ルームサイズが狭くなったらブロックを消すコマンドを登録する。
			if (result_size < prevRoomSize)
			{
				RemoveBlockOutOfGrid(result_size, commandContainer);
			}

			/// ルームサイズ変更コマンドを登録
			_generalParameter.housingData.roomSize = result_size;

			HousingEditCommand_ChangeRoomSize changeRoomSizeExecutor = new HousingEditCommand_ChangeRoomSize(_generalParameter, prevRoomSize);
			commandContainer.RegisterData(changeRoomSizeExecutor);

			if (commandContainer.IsValid())
			{
				InvokeCommand(commandContainer);
			}
		}

		/// <summary>
		/// For a shrink, moves objects 1 to 4 (back, left and right walls and the door) to the new
		/// edges in old-grid coordinates. Other blocks that fall outside the new grid are queued
		/// for removal, and then blocks under the moved pieces' footprints are queued too.
		/// </summary>
		private void RemoveBlockOutOfGrid(HousingRoomSizeFlag newRoomSize, HousingEditCommand_Container commandContainer)
		{
			HousingGridPosition newRoomGridPos = new HousingGridPosition(newRoomSize);
			HousingGridPosition origRoomGridPos = new HousingGridPosition(prevRoomSize);

			/// グリッドの差分だけ求める
			HousingGridPosition gridDiff = new HousingGridPosition((origRoomGridPos.X - newRoomGridPos.X) / 2, 0, (origRoomGridPos.Z - newRoomGridPos.Z) / 2);

			HousingObjectData wallData = _generalParameter.masterDatas.masterHousingObjectData.GetById(4);
			// The shape of master object 4 gives the footprint used to place and scan all four
			// boundary pieces.
			int width = wallData.shapeData.maxPosX + 1;
			int height = wallData.shapeData.maxPosZ + 1;

			HousingEditCommand_RemoveBlockBundle removeBlockBundle = new HousingEditCommand_RemoveBlockBundle(_generalParameter);
			HousingEditCommand_MoveBlockBundle moveBlockBundle = new HousingEditCommand_MoveBlockBundle(_generalParameter);
			// Indexed 0 door, 1 left, 2 right, 3 back. The index is also the rotation passed to
			// RotationShape below.
			HousingGridPosition[] fieldGridPos = new HousingGridPosition[4];

			List<int> tempIgnoreBlockID = new List<int>();
			foreach (KeyValuePair<int, HousingBlock> pair in _generalParameter.dicBlockInstance)
			{
				int id = pair.Key;
				HousingBlock block = pair.Value;
				HousingGridPosition removeCheckGridPos = block.gridPos;
				HousingGridPosition rotGridPos = removeCheckGridPos - gridDiff;

				/// 奥の壁の座標を求める
				if (block.objectId == 1)
				{
					// Flush against the far X edge of the new area and centred on Z. Example:
					// offset X 4, new X 12 and height 2 give X 14.
					rotGridPos.X = gridDiff.X + newRoomGridPos.X - height;
					rotGridPos.Y = 0;
					rotGridPos.Z = gridDiff.Z + newRoomGridPos.Z / 2 - width / 2;
					fieldGridPos[3] = rotGridPos;
					moveBlockBundle.RegisterData(id, rotGridPos, removeCheckGridPos);
				}
				/// 左の壁の座標を求める
				else if (block.objectId == 2)
				{
					rotGridPos.X = gridDiff.X;
					rotGridPos.Y = 0;
					rotGridPos.Z = gridDiff.Z + newRoomGridPos.Z / 2 - width / 2;
					fieldGridPos[1] = rotGridPos;
					moveBlockBundle.RegisterData(id, rotGridPos, removeCheckGridPos);
				}
				/// 右の壁の座標を求める
				else if (block.objectId == 3)
				{
					rotGridPos.X = gridDiff.X + newRoomGridPos.X / 2 - width / 2;
					rotGridPos.Y = 0;
					rotGridPos.Z = gridDiff.Z;
					fieldGridPos[2] = rotGridPos;
					moveBlockBundle.RegisterData(id, rotGridPos, removeCheckGridPos);
				}
				/// 扉の座標を求める
				else if (block.objectId == 4)
				{
					rotGridPos.X = gridDiff.X + newRoomGridPos.X / 2 - width / 2;
					rotGridPos.Y = 0;
					rotGridPos.Z = gridDiff.Z + newRoomGridPos.Z - height;
					fieldGridPos[0] = rotGridPos;
					moveBlockBundle.RegisterData(id, rotGridPos, removeCheckGridPos);
				}
				else if (!HousingUtility.IsInGrid(rotGridPos, block.CalcRotateShape(), newRoomGridPos))
				{
					tempIgnoreBlockID.Add(id);
					removeBlockBundle.RegisterData(id, block);
				}
			}

			HousingEditChecker checker = _generalParameter.editChecker;
			// Scans each cell the moved boundary pieces will cover and queues whatever block sits
			// there. It skips empty cells, blocks already handled and warp points.
			for (int num = 0; num < fieldGridPos.Length; ++num)
			{
				HousingGridPosition pivot = fieldGridPos[num];
				HousingObjectShapeData shapeData = HousingUtility.RotationShape(wallData.shapeData, num);
				for (int shapeGrid = 0; shapeGrid < shapeData.arrayGridPos.Length; ++shapeGrid)
				{
					int blockId = checker.FindBlockManagementId(pivot + shapeData.arrayGridPos[shapeGrid]);
					if (blockId == -1)
					{
						continue;
					}

					if (tempIgnoreBlockID.Contains(blockId))
					{
						continue;
					}
					else
					{
						tempIgnoreBlockID.Add(blockId);
					}
				
					HousingBlock block;
					if (!_generalParameter.dicBlockInstance.TryGetValue(blockId, out block))
					{
						continue;
					}

					//ワープポイントなら立った位置合わせで長さ関係ないはずなので消さない
					if (HousingUtility.IsWarpPointObject(block.objectId))
					{
						continue;
					}

					removeBlockBundle.RegisterData(blockId, block);
				}
			}
		

			// Empty bundles are left out, so the container holds only bundles with data.
			if (removeBlockBundle.IsValid())
			{
				commandContainer.RegisterData(removeBlockBundle);
			}

			if (moveBlockBundle.IsValid())
			{
				commandContainer.RegisterData(moveBlockBundle);
			}
		}

		private void CloseMenu()
		{
			_generalParameter.housingMenu.roomSizeMenu.StartCloseAnimation();

			_stateOwner.ChangeState(HousingStateManager.EditStateId.Idle);
		}

		private void UpdateRoomSizeDownConfirm()
		{
			// A result of 1 continues to the unlock check for the smaller size. Any other answer
			// re-enables the menu and returns to Default.
			UIPopupWindow popupWindow = _generalParameter.housingMenu.popupWindow;
			int value = popupWindow.getResult();

			if (value == -1)
			{
				return;
			}

			popupWindow.setDestroyImmediately();
			// Clears the shared reference along with the local one, so no later code polls the
			// destroyed window.
			popupWindow = _generalParameter.housingMenu.popupWindow = null;

			if (value == 1)
			{
				CheckRoomSizeUnlock();
			}
			else
			{
				_generalParameter.housingMenu.roomSizeMenu.SetEnableControl(true);
				_generalParameter.housingMenu.roomSizeMenu.SetVisibleButtonControl(true);

				_currentState = State.Default;
			}
		}

		private void UpdateRoomOpenConfirm()
		{
			UIPopupWindow popupWindow = _generalParameter.housingMenu.popupWindow;
			int value = popupWindow.getResult();

			if (value == -1)
			{
				return;
			}

			popupWindow.setDestroyImmediately();
			popupWindow = _generalParameter.housingMenu.popupWindow = null;

			// On 1 the selected size is sent to the server and the state waits for the reply.
			if (value == 1)
			{
				HousingRoomSizeFlag new_size = _generalParameter.housingMenu.roomSizeMenu.GetRoomSize();
				SendRoomSizeChange(new_size);

				_currentState = State.WaitConnecting;
			}
			else
			{
				_generalParameter.housingMenu.roomSizeMenu.SetEnableControl(true);
				_generalParameter.housingMenu.roomSizeMenu.SetVisibleButtonControl(true);

				_currentState = State.Default;
			}
		}

		/// <summary>
		/// Network versions later than 33 send the size flag in UnlockRoomSizeFlag; older ones send
		/// the grade converted from it. The connecting icon stays shown until the reply handler
		/// hides it.
		/// </summary>
		private void SendRoomSizeChange(HousingRoomSizeFlag newRoomSize)
		{
			HousingEditRoomParameter changeRoomParameter = CreateEditRoomPacket();
			if (GlobalData.gameConfigData.IsNetworkVersionLater(33))
			{
				changeRoomParameter.UnlockRoomSizeFlag = newRoomSize;
			}
			else
			{
				changeRoomParameter.RoomGrade = HousingUtility.HousingRoomSizeFlagToGrade(newRoomSize);
			}
			_generalParameter.fieldContext.sendBuffer.SendHousingCreateRoom(changeRoomParameter);

			_generalParameter.fieldContext.connectingIcon.Show();
		}

		private void ShowResultPopUp(HousingEditResult result)
		{
			string message;

			switch (result)
			{
				case HousingEditResult.Success:
					message = _generalParameter.fieldMessage.housingNpcuiMessage.GetMessage(12005);
					break;
				case HousingEditResult.MedalLackError:
					message = _generalParameter.fieldMessage.housingNpcuiMessage.GetMessage(12006);
					break;
				default:
					message = _generalParameter.fieldMessage.housingNpcuiMessage.GetMessage(12007);
					break;
			}

			var title = _generalParameter.fieldMessage.housingNpcuiMessage.GetMessage(12003);
			CreatePopupOk(title, message);

			// Stored so that UpdateResult knows whether to apply the size after the popup closes.
			unlockResult = result;
		}
		private HousingEditResult unlockResult;

		private void UpdateResult()
		{
			UIPopupWindow popupWindow = _generalParameter.housingMenu.popupWindow;
			int value = popupWindow.getResult();

			if (value == -1)
			{
				return;
			}

			popupWindow.setDestroyImmediately();
			popupWindow = _generalParameter.housingMenu.popupWindow = null;
			
			// Success applies the menu's selected size. Any error returns to Default with the
			// controls re-enabled, so another size can be chosen.
			if (unlockResult == HousingEditResult.Success)
			{
				SuccessFinish(_generalParameter.housingMenu.roomSizeMenu.GetRoomSize());
			}
			else
			{
				_generalParameter.housingMenu.roomSizeMenu.SetEnableControl(true);
				_generalParameter.housingMenu.roomSizeMenu.SetVisibleButtonControl(true);

				_currentState = State.Default;
			}
		}

		public override void FinishState()
		{
			// Hides the menu's visible button again and restores the editor UI that
			// InitializeState disabled.
			_generalParameter.housingMenu.roomSizeMenu.SetVisibleButtonActive(false);
			SetUiEnabled(true);
		}

		public override void SelectGrid(HousingGridPosition input_pos)
		{
		}
	}
}
