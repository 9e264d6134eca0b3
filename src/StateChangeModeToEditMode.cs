/*
 * Asks with a yes/no popup whether to switch from walkthrough to edit mode, and applies the answer
 * once it arrives. Yes re-enables grid culling when the gridCulling flag is set, puts every placed
 * block into Edit mode, notifies the room controller and goes to Idle. Any other answer returns to
 * WalkThrough.
 */
using UnityEngine;

namespace Briletro{
    public class StateChangeModeToEditMode : EditState {
        public StateChangeModeToEditMode(HousingStateManager owner, HousingGeneralParameter param) : base(owner,param){}
        
        public override void InitializeState(){
            SetUiEnabled(false);
            CreatePopupNoYes(_generalParameter.fieldMessage.housingNpcuiMessage.GetMessage(10031), _generalParameter.fieldMessage.housingNpcuiMessage.GetMessage(10032));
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

			// On Yes, culling is switched back on before the blocks change mode and before the
			// state change.
			if (ret == 1){
				if (_generalParameter.gridCulling) {
					SetActiveGridCulling(true);
				}
				
				ChangeEditMode();
				_stateOwner.ChangeState(HousingStateManager.EditStateId.Idle);
				return;
			}
			// Any answer other than 1 keeps walkthrough mode and turns UI observer control back
			// on.
			_stateOwner.ChangeState(HousingStateManager.EditStateId.WalkThrough);
			_generalParameter.uiObserver.setEnableControl(true);
		}
        
        /// <summary>
        /// Every instance in dicBlockInstance gets SetMode(Edit). After that,
        /// roomController.OnChangeEdit runs once.
        /// </summary>
        private void ChangeEditMode(){
            var dicItr = _generalParameter.dicBlockInstance.GetEnumerator();
            while (dicItr.MoveNext()){
                var block = dicItr.Current.Value;
                block.SetMode(HousingBlock.GameMode.Edit);
            }
			_generalParameter.housingData.roomController.OnChangeEdit();
        }
        
        public override void FinishState(){
            SetUiEnabled(true);
        }
        
        public override void SelectGrid(HousingGridPosition input_pos){}
    }
}
