/*
 * Previews where the block type chosen in the menu would go at the selected grid, before it is
 * created. On entry it reuses the preview in tempBlock if it has the same object id. Otherwise it
 * destroys that preview and builds a new one with -999 as its id argument. The preview follows
 * grid taps and rotate presses, and the cursor and effect are rebuilt each time. Create makes a
 * real block from the preview's id, position and rotation when every placement check passes.
 * FinishState destroys the preview either way.
 */
using UnityEngine;

namespace Briletro
{
	public class StateSelectNewBlock : EditState
	{
		public StateSelectNewBlock(HousingStateManager owner, HousingGeneralParameter param) : base(owner, param){}
		
		public override void InitializeState()
		{
			_generalParameter.housingMenu.selectMenu.SetMenuMode(LegacyUIHousingSelectMenu.Mode.New);
			_generalParameter.housingMenu.selectMenu.StartOpenAnimation();

			//カーソル配置
			int selected_object_id = _generalParameter.selectedBlockData.blockItemData.objData.id;
			HousingBlock temp_block = _generalParameter.tempBlock;
			// A preview left from an earlier selection of a different object is destroyed here, so
			// a new one is built below.
			if( temp_block != null &&
			    temp_block.objectId != selected_object_id )
			{
				temp_block.Destroy();
				temp_block = null;
			}

			if (temp_block == null) {
				// The start position is the grid lengths, one past the last index on each axis;
				// for example lengths 10, 5, 10 give (10, 5, 10). SetGridPosition moves it to the
				// selected grid right after.
				HousingGridPosition temp_grid_position = new HousingGridPosition(
					_generalParameter.editChecker.gridLengthX,
					_generalParameter.editChecker.gridLengthY,
					_generalParameter.editChecker.gridLengthZ);

				var objData = _generalParameter.masterDatas.masterHousingObjectData.GetById(selected_object_id);
				temp_block = new HousingBlock( 
				                              _generalParameter.housingData.blockResources,
				                              selected_object_id,
											  objData,
				                              -999, 
				                              _generalParameter.gridWorldPosition,
				                              temp_grid_position,
				                              HousingBlock.GameMode.Edit );
			}
			temp_block.SetGridPosition( _generalParameter.selectedGrid );
			temp_block.SetRotation( _generalParameter.blockRotationY );
			// Called after the position and rotation are set, for both a reused preview and a new
			// one.
			temp_block.StartInstantiate();

			_generalParameter.tempBlock = temp_block;

			enableControlDraggingCamera = false;

			_generalParameter.cursorController.SelectNewObject(
				_generalParameter.editChecker,
				temp_block.gridPos,
				temp_block.CalcRotateShape(),
				_generalParameter.gridType,
				_generalParameter.baseGridPos);

			_generalParameter.selectedGridEffect.SetEffect(temp_block);
		}

		public override void Update()
		{
			SetSelectMenuPosition( _generalParameter.tempBlock );
			if(_generalParameter.housingMenu.selectMenu.GetPushedRotateButton()) {
				_generalParameter.blockRotationY++;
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
            } else if(_generalParameter.housingMenu.selectMenu.GetPushedCreateButton()) {
				// The cursor must be Locatable, the selected block must be placeable and the
				// category limit must allow it. If any check fails, the press is ignored.
				if(_generalParameter.cursorController.cursorState == CursorController.CursorState.Locatable &&
				   CanLocateSelectedBlock() && CheckLocateLimit( _generalParameter.tempBlock.objectCategory ) == true )
				{
					// CreateBlock is given the preview's values rather than the preview itself;
					// the preview is destroyed in FinishState.
					CreateBlock(
						_generalParameter.tempBlock.objectId, 
						_generalParameter.tempBlock.gridPos,
						_generalParameter.tempBlock.rotY );

					_stateOwner.ChangeState(HousingStateManager.EditStateId.Idle);
					SoundManager.PlaySE( SoundManager.SE_ID_STEP_OK );
				}
			}else if(_generalParameter.housingMenu.selectMenu.GetPushedCancelButton()) {
				_stateOwner.ChangeState(HousingStateManager.EditStateId.Idle);
				SoundManager.PlaySE( SoundManager.SE_ID_CANCEL );
			}
		}

		public override void FinishState()
		{
			// Every exit destroys the preview, so tempBlock must be set whenever this state
			// finishes.
			_generalParameter.tempBlock.Destroy();
			_generalParameter.tempBlock = null;
		}

		public override void SelectGrid(HousingGridPosition input_pos)
		{
			// Each tap moves the preview with no check; the cursor state shows whether it fits,
			// and the create press tests that.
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
