/*
 * Default edit state, with no block selected. On entry it resets the cursor, the selection effect
 * and the selected grid, and puts the menu into edit mode. Each frame it polls the housing menu
 * and moves to the state for the button that was pushed. Grid taps are handled according to the
 * locate mode. In Default, a tap selects a placed block or starts a new placement. In
 * ContinuousLocate, a tap places the selected block at once. In ContinuousDelete, a tap deletes
 * any block that is not a warp point. This state also cycles the locate mode, rotates the editing
 * plane through Y, Z and X, and toggles grid culling.
 */
using UnityEngine;

namespace Briletro
{
	public class StateIdle : EditState
	{
		public StateIdle(HousingStateManager owner, HousingGeneralParameter param) : base(owner, param){}
		
		public override void InitializeState()
		{
			SetActiveCharacter(false);
			
			_generalParameter.editCollider.SetActive(true);

			_generalParameter.housingMenu.SetMenuType( LegacyUIHousingMenu.HousingMode.Edit );
            _generalParameter.uiRoomName.SetChangeButtonActive(true);
            _generalParameter.gesture.SetEnableControl(true);
            _generalParameter.gesture.SetEnableHousingGesture(true);

			CameraManager.SetHousingEditCamera(false);

			// The select menu may still be open from a previous selection state; it is closed
			// here.
			if( _generalParameter.housingMenu.selectMenu.IsActive() ){
				_generalParameter.housingMenu.selectMenu.StartCloseAnimation();
			}
            _generalParameter.cursorController.Deselect();
			_generalParameter.selectedGridEffect.SetDeactive();
			// An invalid position clears the shared selected grid.
			SetSelectGrid( HousingGridPosition.invalidPosition );

			// Camera dragging is on only in Default locate mode. The same rule is applied again
			// whenever the mode cycles in Update.
			enableControlDraggingCamera = _generalParameter.locateMode == HousingEditModeMain.EditLocateMode.Default;
		}

		public override void Update()
		{
			// The else-if chain handles at most one input per frame. If several report pushed, the
			// earliest check wins.
			if (_generalParameter.housingMenu.currentBlockButton.GetPushedFlag()) {
				SoundManager.PlaySE( SoundManager.SE_ID_STEP_OK );
				_stateOwner.ChangeState(HousingStateManager.EditStateId.SelectUseBlock);
			}else if(_generalParameter.housingMenu.buttons.GetPushedFlag( LegacyUIHousingMenuButtons.MenuButton.ChangeMode )){
				SoundManager.PlaySE( SoundManager.SE_ID_STEP_OK );
				_stateOwner.ChangeState(HousingStateManager.EditStateId.ChangeModeToWalkthroughMode);
			}else if(_generalParameter.housingMenu.buttons.GetPushedFlag( LegacyUIHousingMenuButtons.MenuButton.AllDelete )){
				SoundManager.PlaySE( SoundManager.SE_ID_STEP_OK );
				_stateOwner.ChangeState(HousingStateManager.EditStateId.BlockDeleteMenu);
			}else if(_generalParameter.housingMenu.buttons.GetPushedFlag( LegacyUIHousingMenuButtons.MenuButton.Exterior )){
				SoundManager.PlaySE( SoundManager.SE_ID_STEP_OK );
				_stateOwner.ChangeState(HousingStateManager.EditStateId.ExteriorSettingMenu);
			}else if(_generalParameter.housingMenu.buttons.GetPushedFlag( LegacyUIHousingMenuButtons.MenuButton.Help )){
				SoundManager.PlaySE( SoundManager.SE_ID_STEP_OK );
				_stateOwner.ChangeState(HousingStateManager.EditStateId.Help);
			}else if(_generalParameter.housingMenu.buttons.GetPushedFlag( LegacyUIHousingMenuButtons.MenuButton.Save )){
				SoundManager.PlaySE( SoundManager.SE_ID_STEP_OK );
				_stateOwner.ChangeState(HousingStateManager.EditStateId.Save);
			}else if(_generalParameter.housingMenu.buttons.GetPushedFlag( LegacyUIHousingMenuButtons.MenuButton.Exit )){
				SoundManager.PlaySE( SoundManager.SE_ID_STEP_OK );
				_stateOwner.ChangeState(HousingStateManager.EditStateId.FixEdit);
			}else if(_generalParameter.housingMenu.continuousToggle.GetPushedToggle()){
				// Cycles Default to ContinuousLocate, then to ContinuousDelete, then back to
				// Default.
				switch(_generalParameter.locateMode){
				case HousingEditModeMain.EditLocateMode.Default:
					_generalParameter.locateMode = HousingEditModeMain.EditLocateMode.ContinuousLocate;
					break;
				case HousingEditModeMain.EditLocateMode.ContinuousLocate:
					_generalParameter.locateMode = HousingEditModeMain.EditLocateMode.ContinuousDelete;
					break;
				case HousingEditModeMain.EditLocateMode.ContinuousDelete:
					_generalParameter.locateMode = HousingEditModeMain.EditLocateMode.Default;
					break;
				}
				// Clears the selection so that a grid selected under the old mode is not carried
				// over.
				SetSelectGrid(HousingGridPosition.invalidPosition);
				enableControlDraggingCamera = _generalParameter.locateMode == HousingEditModeMain.EditLocateMode.Default;
				_generalParameter.housingMenu.continuousToggle.SetMode( _generalParameter.locateMode );
				
				SoundManager.PlaySE( SoundManager.SE_ID_STEP_OK );
			}else if(_generalParameter.housingMenu.heightSlider.GetPushedSwitch()){
				SoundManager.PlaySE( SoundManager.SE_ID_STEP_OK );
				SwitchGrid();
			}else if(_generalParameter.housingMenu.heightSlider.GetPushedToggle()){
				SoundManager.PlaySE( SoundManager.SE_ID_STEP_OK );
				ToggleGridCulling();
			// 編集戻る
			} else if(_generalParameter.housingMenu.undoRedoButton.GetUndoButtonPushedFlag()) {
				// Undo and redo play no sound from this state.
				UndoCommand();
			// 編集やり直し
			} else if(_generalParameter.housingMenu.undoRedoButton.GetRedoButtonPushedFlag()) {
				RedoCommand();
			} else if(_generalParameter.housingMenu.buttons.GetPushedFlag( LegacyUIHousingMenuButtons.MenuButton.RoomSize )){
				SoundManager.PlaySE( SoundManager.SE_ID_STEP_OK );
				_stateOwner.ChangeState(HousingStateManager.EditStateId.RoomSizeSettingMenu);
            }
            else if (_generalParameter.uiRoomName.GetPushedChangeButton()){
                // The room-name button uses PlayAmbient with its own id rather than PlaySE.
                SoundManager.PlayAmbient( 1004 );
                _stateOwner.ChangeState(HousingStateManager.EditStateId.RoomNameChangeMenu);
            }
			else if(_generalParameter.housingMenu.buttons.GetPushedFlag( LegacyUIHousingMenuButtons.MenuButton.BundleLocateMenu )){
				// The blueprint menu is entered without a sound.
				_stateOwner.ChangeState(HousingStateManager.EditStateId.BlueprintMenu);
            }
        }

		/// <summary>
		/// Left empty, so nothing set up in InitializeState is undone when this state is left.
		/// </summary>
		public override void FinishState()
		{

		}

		public override void SelectGrid(HousingGridPosition input_pos)
		{
			// The select menu is closed only when it is open and not animating. The cursor, the
			// effect and the selected grid are cleared in every case.
			if( input_pos.IsInvalidValue() == true ){
				if( _generalParameter.housingMenu.selectMenu.IsActive() &&
				    _generalParameter.housingMenu.selectMenu.IsAnimation() == false ){
					_generalParameter.housingMenu.selectMenu.StartCloseAnimation();
				}
				_generalParameter.cursorController.Deselect();
				_generalParameter.selectedGridEffect.SetDeactive();
				SetSelectGrid(input_pos);
				return;
			}
			int target_block_management_id;
			// Returns true when a block occupies the position, giving that block's management id.
			if( TryGetBlockListId(input_pos, out target_block_management_id) ){
				SelectLocatedGrid(input_pos, target_block_management_id);
			}else{
				SelectNewGrid(input_pos);
			}
		}

		private void SelectLocatedGrid(HousingGridPosition input_pos, int target_block_management_id)
		{
			switch (_generalParameter.locateMode) {
			case HousingEditModeMain.EditLocateMode.Default:
				SetSelectGrid(input_pos);
				// The selected grid is set before the state change, so SelectLocatedBlock can find
				// the block there.
				_stateOwner.ChangeState(HousingStateManager.EditStateId.SelectLocatedBlock);
				SoundManager.PlaySE( SoundManager.SE_ID_STEP_OK );
				break;
			case HousingEditModeMain.EditLocateMode.ContinuousLocate:
				//既に設置されているブロックをタップした場合、設置処理をしない
				break;
			case HousingEditModeMain.EditLocateMode.ContinuousDelete:
				// Warp-point blocks are skipped in continuous delete. The selection still moves to
				// the tapped grid either way.
				HousingBlock block = _generalParameter.dicBlockInstance[target_block_management_id];
                if ( !HousingUtility.IsWarpPointObject(block.objectId))
                {
                    DeleteBlock(target_block_management_id);
                }
				SetSelectGrid(input_pos);
				break;
			}
		}

		private void SelectNewGrid(HousingGridPosition input_pos)
		{
			switch (_generalParameter.locateMode) {
			case HousingEditModeMain.EditLocateMode.Default:
				// When the selected block cannot be placed, the tap does nothing: the grid is not
				// selected and the state stays.
				if (CanLocateSelectedBlock()){
					SetSelectGrid(input_pos);
					_stateOwner.ChangeState(HousingStateManager.EditStateId.SelectNewBlock);
					SoundManager.PlaySE( SoundManager.SE_ID_STEP_OK );
                }
				break;
			case HousingEditModeMain.EditLocateMode.ContinuousLocate:
				if (CanLocateSelectedBlock()){
					SetSelectGrid(input_pos);
					
					// The shape is rotated by the current rotation so the check uses the footprint
					// as it would be placed. The grid is selected even when the category limit or
					// CheckLocatable refuses the placement.
					HousingObjectShapeData rotateBlockShape = HousingUtility.RotationShape(_generalParameter.selectedBlockData.blockItemData.objData.shapeData, _generalParameter.blockRotationY);
					if( CheckLocateLimit( _generalParameter.selectedBlockData.blockItemData.objData.category ) == true &&
					    _generalParameter.editChecker.CheckLocatable(input_pos, rotateBlockShape)){
						CreateBlock( _generalParameter.selectedBlockData.blockItemData.objData.id, input_pos, _generalParameter.blockRotationY);
						SoundManager.PlaySE( SoundManager.SE_ID_STEP_OK );
					}
				}

				break;
			case HousingEditModeMain.EditLocateMode.ContinuousDelete:
				//選択してもなにもしない（行動が意味不明になると怖いので）
				break;
			}
		}

		/// <summary>
		/// Cycles the editing plane Y to Z, Z to X, X to Y. It takes the new axis's base index and
		/// grid length for the slider. For example, going from Y to Z with gridLengthZ 8 and
		/// baseGridPos.Z 3 sets the slider max to 7 and its value to 3.
		/// </summary>
		private void SwitchGrid()
		{
			HousingEditGridType currentGridType = _generalParameter.gridType;
			int myIndex = 0;
			int myLength = 0;
			switch(currentGridType)
			{
			case HousingEditGridType.Y:
				currentGridType = HousingEditGridType.Z;
				myIndex = _generalParameter.baseGridPos.Z;
				myLength = _generalParameter.editChecker.gridLengthZ;
				break;
			case HousingEditGridType.Z:
				currentGridType = HousingEditGridType.X;
				myIndex = _generalParameter.baseGridPos.X;
				myLength = _generalParameter.editChecker.gridLengthX;
				break;
			case HousingEditGridType.X:
				currentGridType = HousingEditGridType.Y;
				myIndex = _generalParameter.baseGridPos.Y;
				myLength = _generalParameter.editChecker.gridLengthY;
				break;
			}

			_generalParameter.gridType = currentGridType;
			
			//UI
			_generalParameter.housingMenu.heightSlider.SetSwitchState( currentGridType, _generalParameter.fieldMessage );

			//グリッドサイズに合わせてコライダーの再設定
			_generalParameter.editCollider.SetGridType( currentGridType );
			
			//カーソルをデフォルトの位置に
			SetSelectGrid(HousingGridPosition.invalidPosition);

			//スライダーの設定
			_generalParameter.housingMenu.heightSlider.SetMax(myLength-1);
			_generalParameter.housingMenu.heightSlider.SetValue(myIndex);

			//カメラをその高さにセット
			Vector3 pos = _generalParameter.gridWorldPosition + _generalParameter.editCollider.GetCurrentGridPos();
			_generalParameter.Camera.SetCameraFocusPosition( pos );

			// Visibility is recomputed for the new plane only while culling is on.
			if(_generalParameter.gridCulling) {
				SetActiveBlocksOnGrid();
			}
		}

		/// <summary>
		/// Flips the shared culling flag, shows the new state on the toggle and applies it to the
		/// blocks between grids.
		/// </summary>
		private void ToggleGridCulling()
		{
			var toggle = !_generalParameter.gridCulling;
			_generalParameter.gridCulling = toggle;
			
			//UI
			_generalParameter.housingMenu.heightSlider.SetToggleState(toggle);
			
			//グリッド間に建ったブロック遮蔽解除
			SetActiveGridCulling(toggle);
		}
	}
}
