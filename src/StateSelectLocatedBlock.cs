/*
 * Shows the select menu for the placed block under the selected grid, with delete, settings, move
 * and cancel, and highlights that block with the cursor and effect. The block is held in the
 * shared tempBlock while this state runs and cleared in FinishState. Tapping another occupied grid
 * enters this state again for that block. Tapping an empty grid returns to Idle, and invalid
 * positions are ignored.
 */
using UnityEngine;

namespace Briletro
{
	public class StateSelectLocatedBlock : EditState
	{
		public StateSelectLocatedBlock(HousingStateManager owner, HousingGeneralParameter param) : base(owner, param){}
		
		public override void InitializeState()
		{
			int block_management_id;
			// The result is ignored; the dictionary lookup requires a block at the selected grid.
			TryGetBlockListId(_generalParameter.selectedGrid, out block_management_id);
			HousingBlock temp_block = _generalParameter.dicBlockInstance[block_management_id];
			
			//カーソル配置
			_generalParameter.cursorController.SelectSettedObject(
				_generalParameter.editChecker,
				temp_block.gridPos,
				temp_block.CalcRotateShape(),
				_generalParameter.gridType,
				_generalParameter.baseGridPos);
			_generalParameter.selectedGridEffect.SetEffect(temp_block);

			_generalParameter.tempBlock = temp_block;

			enableControlDraggingCamera = false;

            // Warp points get their own menu mode in place of the normal select mode.
            if (HousingUtility.IsWarpPointObject(temp_block.objectId))
            {
                _generalParameter.housingMenu.selectMenu.SetMenuMode(LegacyUIHousingSelectMenu.Mode.SelectWarpPoint);
            }
            else
            {
                _generalParameter.housingMenu.selectMenu.SetMenuMode(LegacyUIHousingSelectMenu.Mode.Select);
            }
            
            // The menu opens only if it is not already active. Moving to another block inside this
            // state does not replay the animation.
            if(_generalParameter.housingMenu.selectMenu.IsActive() == false){
				_generalParameter.housingMenu.selectMenu.StartOpenAnimation();
			}
		}

		public override void Update()
		{
			SetSelectMenuPosition( _generalParameter.tempBlock );

			LegacyUIHousingMenu uiObj = _generalParameter.housingMenu;
			if(uiObj.selectMenu.GetPushedDeleteButton()){
				// The id is looked up again through the edit checker. If the dictionary does not
				// contain it, the delete press does nothing.
				int block_management_id = _generalParameter.editChecker.FindBlockManagementId( _generalParameter.selectedGrid );
				if (_generalParameter.dicBlockInstance.ContainsKey(block_management_id)) {
                    DeleteBlock(block_management_id);
                    _stateOwner.ChangeState(HousingStateManager.EditStateId.Idle);
                    SoundManager.PlaySE(SoundManager.SE_ID_CANCEL);
                }
            }else if(uiObj.selectMenu.GetPushedSettingButton()){
				// Only the settings path closes the select menu here; the other exits leave it to
				// the next state.
				_generalParameter.housingMenu.selectMenu.StartCloseAnimation();
				_stateOwner.ChangeState( HousingStateManager.EditStateId.BlockSettingMenu );
				SoundManager.PlaySE( SoundManager.SE_ID_STEP_OK );
			}else if(uiObj.selectMenu.GetPushedMoveButton()){
				_stateOwner.ChangeState( HousingStateManager.EditStateId.MoveLocatedBlock );
				SoundManager.PlaySE( SoundManager.SE_ID_STEP_OK );
			}else if(_generalParameter.housingMenu.selectMenu.GetPushedCancelButton()) {
				_stateOwner.ChangeState(HousingStateManager.EditStateId.Idle);
				SoundManager.PlaySE( SoundManager.SE_ID_CANCEL );
			}
		}

		public override void FinishState()
		{
			_generalParameter.tempBlock = null;
		}

		public override void SelectGrid(HousingGridPosition input_pos)
		{
			if (input_pos.IsInvalidValue()) {
				return;
			}
			
			int target_block_management_id;
			if( TryGetBlockListId(input_pos, out target_block_management_id) ){
				SetSelectGrid(input_pos);

				// Changing to this same state runs InitializeState again for the newly selected
				// grid.
				_stateOwner.ChangeState(HousingStateManager.EditStateId.SelectLocatedBlock);
				SoundManager.PlaySE( SoundManager.SE_ID_STEP_OK );
			}else{
				_stateOwner.ChangeState(HousingStateManager.EditStateId.Idle);
				SoundManager.PlaySE( SoundManager.SE_ID_CANCEL );
			}
		}
	}
}
