/*
 * Runs the housing "delete all of a category" flow as a small state machine driven by Update. It
 * moves through three sub-states: pick a category from the delete menu, confirm it in a yes/no
 * popup, then acknowledge an OK popup. Every block whose category matches the choice is gathered
 * into one HousingEditCommand_RemoveBlockBundle, and that command goes to InvokeCommand. The popup
 * is shared through housingMenu.popupWindow: this state polls that slot each frame, then destroys
 * the popup and clears the slot itself once an answer arrives.
 */
using UnityEngine;

namespace Briletro{
    public class StateBlockDeleteMenu : EditState {
        /// <summary>
        /// Set in Select and read again in Confirm, after the popup closes, to decide which
        /// categories to collect and which name to show in the completion popup.
        /// </summary>
        private LegacyUIHousingDeleteMenu.DeleteType _selectType = LegacyUIHousingDeleteMenu.DeleteType.None;
        private SubState _subState;
        /// <summary>
        /// Select polls the delete menu, Confirm waits on the yes/no popup and performs the
        /// deletion, and Complete waits on the OK popup before returning to Idle.
        /// </summary>
        private enum SubState{
            Select,
            Confirm,
            Complete,
        }
        
        public StateBlockDeleteMenu(HousingStateManager owner, HousingGeneralParameter param) : base(owner,param){}
        
        public override void InitializeState(){
            SetUiEnabled(false);
            _generalParameter.housingMenu.deleteMenu.StartOpenAnimation();
            // Resetting here makes every entry start at the menu, whatever sub-state an earlier
            // run left behind.
            _subState = SubState.Select;
        }
        
        public override void Update(){
            switch (_subState){
                case SubState.Select:
                    {
                        Select();
                    }
                    break;
                case SubState.Confirm:
                    {
                        Confirm();
                    }
                    break;
                case SubState.Complete:
                    {
                        Complete();
                    }
                    break;
            }
        }
        
        private void Select(){
            var menu = _generalParameter.housingMenu;
            // The back key and the menu's own cancel button both close the menu and return to Idle
            // without opening a popup.
            if (KeyConfig.ActionBackDown() || menu.deleteMenu.GetPushedCancel()){
                menu.deleteMenu.StartCloseAnimation();
                _stateOwner.ChangeState(HousingStateManager.EditStateId.Idle);
                SoundManager.PlaySE(1001);
                return;
            }
            // Polled every frame. None means nothing was pressed, and the empty name fetched for
            // it is never shown.
            _selectType = menu.deleteMenu.GetPushedResult();
            var selectTarget = GetDeleteTargetName(_selectType);
            // Each of the four delete types plays the same sound and opens a yes/no popup. Its
            // first argument is the target name and its second is the message for that type.
            switch (_selectType){
                case LegacyUIHousingDeleteMenu.DeleteType.AllDelete:
                    SoundManager.PlaySE(1004);
                    CreatePopupNoYes(selectTarget, _generalParameter.fieldMessage.housingNpcuiMessage.GetMessage(10013));
                    break;
                case LegacyUIHousingDeleteMenu.DeleteType.BlockDelete:
                    SoundManager.PlaySE(1004);
                    CreatePopupNoYes(selectTarget, _generalParameter.fieldMessage.housingNpcuiMessage.GetMessage(10014));
                    break;
                case LegacyUIHousingDeleteMenu.DeleteType.FurnitureDelete:
                    SoundManager.PlaySE(1004);
                    CreatePopupNoYes(selectTarget, _generalParameter.fieldMessage.housingNpcuiMessage.GetMessage(10015));
                    break;
                case LegacyUIHousingDeleteMenu.DeleteType.NpcDelete:
                    SoundManager.PlaySE(1004);
                    CreatePopupNoYes(selectTarget, _generalParameter.fieldMessage.housingNpcuiMessage.GetMessage(10016));
                    break;
                default:
                    break;
            }
            
            // Moving on only after a real choice keeps the menu polling until a button is pressed.
            if (_selectType != LegacyUIHousingDeleteMenu.DeleteType.None){
                _subState = SubState.Confirm;
            }
        }
        
        /// <summary>
        /// Maps a delete type to its display name from the message table. None, or any value not
        /// listed, gives string.Empty.
        /// </summary>
        private string GetDeleteTargetName(LegacyUIHousingDeleteMenu.DeleteType type){
            switch (type){
                case LegacyUIHousingDeleteMenu.DeleteType.AllDelete:
                    return _generalParameter.fieldMessage.housingNpcuiMessage.GetMessage(10009);
                case LegacyUIHousingDeleteMenu.DeleteType.BlockDelete:
                    return _generalParameter.fieldMessage.housingNpcuiMessage.GetMessage(10010);
                case LegacyUIHousingDeleteMenu.DeleteType.FurnitureDelete:
                    return _generalParameter.fieldMessage.housingNpcuiMessage.GetMessage(10011);
                case LegacyUIHousingDeleteMenu.DeleteType.NpcDelete:
                    return _generalParameter.fieldMessage.housingNpcuiMessage.GetMessage(10012);
                default:
                    return string.Empty;
            }
        }
        
        private void Confirm(){
            var popupWindow = _generalParameter.housingMenu.popupWindow;
            if (popupWindow == null){
                return;
            }
            // -1 means the popup has not been answered yet, so this frame does nothing and the
            // poll repeats next frame.
            int ret = popupWindow.getResult();
            if (ret == -1){
                return;
            }
            // The popup is destroyed and the shared slot is cleared before branching. That leaves
            // the slot empty for the completion popup, so Complete never reads this popup's
            // answer.
            popupWindow.setDestroyImmediately();
            _generalParameter.housingMenu.popupWindow = null;
            popupWindow = null;
            // Any answer other than 1 counts as No. The flow returns to Select with the delete
            // menu still open, UI observer control on and gesture control off.
            if (ret != 1){
                _subState = SubState.Select;
                _generalParameter.uiObserver.setEnableControl(true);
                _generalParameter.gesture.SetEnableControl(false);
                return;
            }
            
            // One command gathers all matches. For AllDelete it receives Block, then Furniture,
            // then Npc entries.
            var command = new HousingEditCommand_RemoveBlockBundle(_generalParameter);
            switch (_selectType){
                case LegacyUIHousingDeleteMenu.DeleteType.AllDelete:
                    DeleteAllBlock(command);
                    break;
                case LegacyUIHousingDeleteMenu.DeleteType.BlockDelete:
                    DeleteBlock(HousingObjectCategory.Block, command);
                    break;
                case LegacyUIHousingDeleteMenu.DeleteType.FurnitureDelete:
                    DeleteBlock(HousingObjectCategory.Furniture, command);
                    break;
                case LegacyUIHousingDeleteMenu.DeleteType.NpcDelete:
                    DeleteBlock(HousingObjectCategory.Npc, command);
                    break;
            }
            // The command is invoked only when IsValid reports true, but the completion popup
            // below opens either way.
            if (command.IsValid()){
                InvokeCommand(command);
            }
            var selectTarget = GetDeleteTargetName(_selectType);
            CreatePopupOk(selectTarget, _generalParameter.fieldMessage.housingNpcuiMessage.GetMessage(10062));
            _subState = SubState.Complete;
        }
        
        private void DeleteAllBlock(HousingEditCommand_RemoveBlockBundle command){
            DeleteBlock(HousingObjectCategory.Block, command);
            DeleteBlock(HousingObjectCategory.Furniture, command);
            DeleteBlock(HousingObjectCategory.Npc, command);
        }
        
        /// <summary>
        /// Walks every placed instance and passes the dictionary key and block to RegisterData when
        /// the category matches. Nothing is invoked until Confirm has finished collecting.
        /// </summary>
        private void DeleteBlock(HousingObjectCategory category, HousingEditCommand_RemoveBlockBundle command){
            var dicItr = _generalParameter.dicBlockInstance.GetEnumerator();
            while (dicItr.MoveNext()){
                var block = dicItr.Current.Value;
                if (block.objectCategory != category){
                    continue;
                }
                int key = dicItr.Current.Key;
                command.RegisterData(key, block);
            }
        }
        
        /// <summary>
        /// Waits for any non -1 answer from the OK popup, then disposes of it, returns to Idle and
        /// turns UI observer control back on.
        /// </summary>
        private void Complete(){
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
            
            _stateOwner.ChangeState(HousingStateManager.EditStateId.Idle);
            _generalParameter.uiObserver.setEnableControl(true);
        }
        
        /// <summary>
        /// Restores the general UI that InitializeState disabled and plays the delete menu's close
        /// animation.
        /// </summary>
        public override void FinishState(){
            SetUiEnabled(true);
            _generalParameter.housingMenu.deleteMenu.StartCloseAnimation();
        }
        
        /// <summary>
        /// Grid taps are ignored while this menu is up.
        /// </summary>
        public override void SelectGrid(HousingGridPosition input_pos){}
    }
}
