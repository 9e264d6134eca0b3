/*
 * Shows a settings list for a placed block. From the list the user can toggle the block's fall-off
 * flag or go on to the offset adjust state. On entry the block is found from the selected grid,
 * its fall-off flag is saved, and the list's pointer-up callback is bound. In FinishState a
 * setting command is built from the saved flag and invoked if valid, so toggles made in the list
 * are recorded against the entry value. The callback is then cleared and the list closes.
 */
using UnityEngine;

namespace Briletro
{
	public class StateBlockSettingMenu : EditState
	{
		private int _targetBlockNumber;
		private HousingBlock _targetBlock;
		/// <summary>
		/// The fall-off flag at entry, used as the before-value of the setting command.
		/// </summary>
		private bool prevFallEnable;
		
		public StateBlockSettingMenu(HousingStateManager owner, HousingGeneralParameter param) : base(owner, param){}
		
		public override void InitializeState()
		{
			SetUiEnabled(false);

			int block_management_id;
			// The result is ignored; the lookup below needs a block at the selected grid.
			TryGetBlockListId(_generalParameter.selectedGrid, out block_management_id);
			_targetBlockNumber = block_management_id;
			
			_targetBlock = _generalParameter.dicBlockInstance[block_management_id];

			prevFallEnable = _targetBlock.fallOffFlag;
			
			//UIイベント登録
			_generalParameter.housingMenu.blockSettingMenu.pointerUpSelected = OnPointerUpSelectedCallBack;
			_generalParameter.housingMenu.blockSettingMenu.CreateList( _targetBlock.masterData, _targetBlock.fallOffFlag, _generalParameter.uiCreator );

			//UI開く
			_generalParameter.housingMenu.blockSettingMenu.StartOpenAnimation();
		}

		public override void Update()
		{
			LegacyUIHousingMenu uiControl = _generalParameter.housingMenu;
			// Back or close returns to the located-block selection, not to Idle.
			if( KeyConfig.ActionBackDown() || uiControl.blockSettingMenu.GetPushedClose() ){
				SoundManager.PlaySE( SoundManager.SE_ID_CANCEL );
				_stateOwner.ChangeState(HousingStateManager.EditStateId.SelectLocatedBlock);
			}

			uiControl.blockSettingMenu.Update();
		}

		private void OnPointerUpSelectedCallBack( UIHousingBlockSettingData.SettingType setting_type )
		{
			switch(setting_type)
			{
			case UIHousingBlockSettingData.SettingType.Fall:
                    // Each Fall press flips the block's current flag and shows it in the list. Two
                    // presses bring it back to the saved value.
                    bool isNewFall = !_targetBlock.fallOffFlag;
				_targetBlock.SetFallOfFlag ( isNewFall );
				_generalParameter.housingMenu.blockSettingMenu.SetFallOffFlag( isNewFall );
				SoundManager.PlaySE( SoundManager.SE_ID_STEP_OK );

				break;

			case UIHousingBlockSettingData.SettingType.Adjust:
				// ChangeState is called before the sound plays. Leaving for the adjust state goes
				// through this state's FinishState like any other exit.
				_stateOwner.ChangeState(HousingStateManager.EditStateId.BlockAdjustMenu);
				SoundManager.PlaySE( SoundManager.SE_ID_STEP_OK );
				break;
			}
		}

		public override void FinishState()
		{
			//コマンドをセットしていればコマンド登録
			var command = new HousingEditCommand_SettingBlock( _generalParameter, _targetBlock, _targetBlockNumber, prevFallEnable );
			// Built from the block's current state and the saved flag; it is invoked only when
			// IsValid reports true.
			if (command.IsValid()) InvokeCommand(command);

			//UIイベント削除
			_generalParameter.housingMenu.blockSettingMenu.pointerUpSelected = null;

			//UI閉じる
			_generalParameter.housingMenu.blockSettingMenu.StartCloseAnimation();
			SetUiEnabled(true);
		}

		public override void SelectGrid(HousingGridPosition input_pos){}
	}
}
