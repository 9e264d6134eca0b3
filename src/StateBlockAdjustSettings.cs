/*
 * Lets the user shift a placed block's position offsets on three axes through a slider window, and
 * writes the slider values to the block every frame. On entry it finds the block under the
 * selected grid and saves its current offsets. It then opens the window with those offsets and the
 * block's per-axis limits, and focuses the camera on the block. On back or close it builds an
 * adjust command from the saved offsets, then moves to the block setting menu.
 */
using UnityEngine;

namespace Briletro
{
	public class StateBlockAdjustSettings : EditState
	{
		private int _targetBlockNumber;
		private HousingBlock _targetBlock;
		/// <summary>
		/// Offsets saved on entry. They go to the command as the before-values because Update
		/// already changes the block live.
		/// </summary>
		private int prevAdjustX;
		private int prevAdjustY;
		private int prevAdjustZ;
		
		public StateBlockAdjustSettings(HousingStateManager owner, HousingGeneralParameter param) : base(owner, param){}
		
		public override void InitializeState()
		{
			SetUiEnabled(false);
			_generalParameter.gesture.SetEnableControl ( true );
			
			int block_management_id;
			// The result is not checked; the dictionary is indexed with the id directly, so the
			// selected grid must hold a block.
			TryGetBlockListId(_generalParameter.selectedGrid, out block_management_id);
			_targetBlockNumber = block_management_id;
			_targetBlock = _generalParameter.dicBlockInstance[block_management_id];
			
			prevAdjustX = _targetBlock.adjustPosValueX;
			prevAdjustY = _targetBlock.adjustPosValueY;
			prevAdjustZ = _targetBlock.adjustPosValueZ;
			
			//Data
			var limitX = _targetBlock.masterData.adjustLimitX;
			var limitY = _targetBlock.masterData.adjustLimitY;
			var limitZ = _targetBlock.masterData.adjustLimitZ;
			
			//UIイベント登録
			_generalParameter.housingMenu.blockAdjustWindow.Open( prevAdjustX, prevAdjustY, prevAdjustZ, limitX, limitY, limitZ );
			
			//UI開く
			_generalParameter.housingMenu.blockAdjustWindow.StartOpenAnimation();
			
			//カメラ移動
			Vector3 worldPosition = _targetBlock.CalcUiTargetPoint();
			_generalParameter.Camera.SetCameraFocusPosition( worldPosition );
		}

		public override void Update()
		{
			LegacyUIHousingMenu uiControl = _generalParameter.housingMenu; 
			// The window update and the slider write below still run in the frame that requests
			// the state change.
			if( KeyConfig.ActionBackDown() || uiControl.blockAdjustWindow.GetPushedFlagCloseButton() ){
				//コマンドをセットして配置
				var command = new HousingEditCommand_AdjustBlock( _generalParameter, _targetBlock ,  _targetBlockNumber , prevAdjustX , prevAdjustY , prevAdjustZ );
				// The command is invoked only when IsValid reports true.
				if (command.IsValid()) InvokeCommand(command);
				_stateOwner.ChangeState(HousingStateManager.EditStateId.BlockSettingMenu);
			}
			uiControl.blockAdjustWindow.Update();
			var sliderValue = uiControl.blockAdjustWindow.currentSliderValue;
			// Each slider axis is a float that is rounded to an int before it is written, so the
			// block follows the slider while the window is open.
			_targetBlock.SetAdjustValue( MathHelper.RoundToInt(sliderValue.x) , MathHelper.RoundToInt(sliderValue.y) , MathHelper.RoundToInt(sliderValue.z) ); 
		}

		public override void FinishState()
		{
			//UI閉じる
			_generalParameter.housingMenu.blockAdjustWindow.Close();
			// Turns back on the UI that InitializeState turned off.
			SetUiEnabled(true);
		}

		public override void SelectGrid(HousingGridPosition input_pos){}
	}
}
