/*
 * Moves a block that is already placed. The real block instance is used as the preview and follows
 * grid taps and rotate presses. On entry it saves the block's position and rotation and the
 * cursor's own rotation. It also registers the block's shape with the edit checker under id -1.
 * Confirming records a move command from the saved values, and cancelling puts the block back. In
 * FinishState the checker gets the block again under its management id at wherever it now stands,
 * and the cursor rotation is restored.
 */
using UnityEngine;

namespace Briletro
{
	public class StateMoveLocatedBlock : EditState
	{
		private int _tempBlockNumber;
		private int _tempBlockStartRotY;
		private HousingGridPosition _tempBlockStartPos;
		
		private int _cursorStartRotY;
		
		public StateMoveLocatedBlock(HousingStateManager owner, HousingGeneralParameter param) : base(owner, param){}
		
		public override void InitializeState()
		{
			int block_management_id = -1;
			// With no block at the selected grid, the state goes straight to Idle and skips all
			// setup.
			if (!TryGetBlockListId(_generalParameter.selectedGrid, out block_management_id))
			{
				_stateOwner.ChangeState(HousingStateManager.EditStateId.Idle); 
				return;
			}
			
			HousingBlock temp_block = _generalParameter.dicBlockInstance[block_management_id];
			
			//グリッド移動をブロック視点から行うためのシェイプを作る
			HousingObjectShapeData rotateBlockShape = temp_block.CalcRotateShape();
			
			// While it moves, the block is registered under -1 instead of its management id.
			// FinishState registers it again under _tempBlockNumber.
			_generalParameter.editChecker.SetEditObject(-1,
			                                            temp_block.gridPos,
			                                            rotateBlockShape);
			
			_generalParameter.tempBlock = temp_block;
			
			enableControlDraggingCamera = false;
			
			//カーソルの回転量と、操作中ブロックの回転量は別物
			_cursorStartRotY = _generalParameter.blockRotationY;
			
			//変数退避
			_tempBlockNumber = block_management_id;
			// The chained assignment sets both the shared rotation and the saved start rotation to
			// the block's rotY. Rotate presses then count up from the block's own rotation.
			_tempBlockStartRotY = _generalParameter.blockRotationY = temp_block.rotY;
			_tempBlockStartPos = temp_block.gridPos;
			
			SetSelectGrid(_tempBlockStartPos);

            if (HousingUtility.IsWarpPointObject(temp_block.objectId))
            {
                _generalParameter.housingMenu.selectMenu.SetMenuMode(LegacyUIHousingSelectMenu.Mode.MoveWarpPoint);
            }
            else
            {
                _generalParameter.housingMenu.selectMenu.SetMenuMode(LegacyUIHousingSelectMenu.Mode.New);
            }

			_generalParameter.cursorController.SelectNewObject(
				_generalParameter.editChecker,
				temp_block.gridPos,
				rotateBlockShape,
				_generalParameter.gridType,
				_generalParameter.baseGridPos);
			_generalParameter.selectedGridEffect.SetEffect(temp_block);
		}

		public override void Update()
		{
			SetSelectMenuPosition( _generalParameter.tempBlock );
			
			if(_generalParameter.housingMenu.selectMenu.GetPushedRotateButton()){
				// The cursor and the blinking effect are rebuilt from the rotated shape, at the
				// block's current grid position.
				_generalParameter.blockRotationY ++;
				SoundManager.PlaySE( SoundManager.SE_ID_BLOCK_ROTATE );
				
				//カーソル配置
				HousingBlock temp_block = _generalParameter.tempBlock;
				temp_block.SetRotation( _generalParameter.blockRotationY );
				
				_generalParameter.cursorController.SelectNewObject(
					_generalParameter.editChecker,
					temp_block.gridPos,
					temp_block.CalcRotateShape(),
					_generalParameter.gridType,
					_generalParameter.baseGridPos);

                //点滅を再生成
                _generalParameter.selectedGridEffect.SetEffect(temp_block);


            }else if(_generalParameter.housingMenu.selectMenu.GetPushedCreateButton()) {
				// The create press is ignored unless the cursor reports Locatable; the state then
				// stays as it is.
				if (_generalParameter.cursorController.cursorState == CursorController.CursorState.Locatable) {
					
					//コマンドをセットして配置
					var command = new HousingEditCommand_MoveBlock( 
					       _generalParameter,
					       _generalParameter.tempBlock ,
					       _tempBlockNumber,
					       _tempBlockStartPos,
					       _tempBlockStartRotY );
					if (command.IsValid()) InvokeCommand(command);
						
					
					_stateOwner.ChangeState(HousingStateManager.EditStateId.Idle);
					SoundManager.PlaySE( SoundManager.SE_ID_STEP_OK );
				}
			}else if(_generalParameter.housingMenu.selectMenu.GetPushedCancelButton()) {
				// The selected grid is reset first, because SetGridPosition below reads the start
				// position back from selectedGrid.
				SetSelectGrid(_tempBlockStartPos);
				_generalParameter.blockRotationY = _tempBlockStartRotY;
				_generalParameter.tempBlock.SetGridPosition(_generalParameter.selectedGrid);
				_generalParameter.tempBlock.SetRotation(_generalParameter.blockRotationY);
				_stateOwner.ChangeState(HousingStateManager.EditStateId.SelectLocatedBlock);
				SoundManager.PlaySE( SoundManager.SE_ID_CANCEL );
			}
		}

		public override void FinishState()
		{
			// This runs after both confirm and cancel, so the position registered is either the
			// new one or the restored one.
			_generalParameter.editChecker.SetEditObject(
				_tempBlockNumber,
				_generalParameter.tempBlock.gridPos,
				_generalParameter.tempBlock.CalcRotateShape());
			
			_generalParameter.tempBlock = null;
			
			//カーソルの回転量と、操作中ブロックの回転量は別物
			_generalParameter.blockRotationY = _cursorStartRotY;
			
			//カーソルのデフォルト配置
			_generalParameter.cursorController.Deselect();
			
			_generalParameter.selectedGridEffect.SetDeactive();
		}

		public override void SelectGrid(HousingGridPosition input_pos)
		{
			// Each tap moves the block with no check here; whether it fits shows only in the
			// cursor state that the create press tests.
			SoundManager.PlaySE( SoundManager.SE_ID_STEP_OK );
			SetSelectGrid(input_pos);

			HousingBlock temp_block = _generalParameter.tempBlock;
			temp_block.SetGridPosition( input_pos );
			
			_generalParameter.cursorController.SelectNewObject(
				_generalParameter.editChecker,
				temp_block.gridPos,
				temp_block.CalcRotateShape(),
				_generalParameter.gridType,
				_generalParameter.baseGridPos);
			_generalParameter.selectedGridEffect.SetEffect(temp_block);
			
			SetSelectMenuPosition(temp_block);
		}
	}
}
