/*
 * Mirrors the edit-mode switch in the other direction. A yes/no popup is polled each frame. Yes
 * turns grid culling off when the gridCulling flag is set and goes to WalkThrough. Any other
 * answer returns to Idle with UI observer control re-enabled.
 */
using UnityEngine;

namespace Briletro{
    public class StateChangeModeToWalkthroughMode : EditState {
        public StateChangeModeToWalkthroughMode(HousingStateManager owner, HousingGeneralParameter param) : base(owner,param){}
        
        public override void InitializeState(){
            SetUiEnabled(false);
            CreatePopupNoYes(_generalParameter.fieldMessage.housingNpcuiMessage.GetMessage(10027), _generalParameter.fieldMessage.housingNpcuiMessage.GetMessage(10028));
        }
        
		public override void Update()
		{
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

			// Block modes are not changed here; only culling and the state change happen.
			if (ret == 1){
				if (_generalParameter.gridCulling) {
					SetActiveGridCulling(false);
				}
				
				_stateOwner.ChangeState(HousingStateManager.EditStateId.WalkThrough);
				return;
			}
			// Declining stays in edit mode.
			_stateOwner.ChangeState(HousingStateManager.EditStateId.Idle);
			_generalParameter.uiObserver.setEnableControl(true);
		}

        
        public override void FinishState(){
            SetUiEnabled(true);
        }
        
        public override void SelectGrid(HousingGridPosition input_pos){}
    }
}
