/*
 * Ends housing editing without saving. InitializeState disables the UI and shows an OK popup.
 * Update waits for any answer, destroys the popup and switches the owner to Invalid. FinishState
 * calls the room controller's walk-through change and turns grid culling off.
 */
namespace Briletro
{

    /// <summary>
    /// 何もせずに編集終了として戻る状態
    /// </summary>
    public class StateFinish : EditState
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public StateFinish(HousingStateManager owner, HousingGeneralParameter param) : base(owner, param) { }

        public override void InitializeState()
        {
            SetUiEnabled(false);
            // Message 11001 is passed as the title and 11005 as the body, the same argument order
            // the save state uses.
            CreatePopupOk(this._generalParameter.fieldMessage.housingNpcuiMessage.GetMessage(11001), this._generalParameter.fieldMessage.housingNpcuiMessage.GetMessage(11005));
        }

        public override void Update()
        {
            UIPopupWindow popup = _generalParameter.housingMenu.popupWindow;

            int popupResult = popup.getResult();
            // Any button ends the state. Clearing the shared popupWindow reference keeps later
            // states from polling the destroyed window.
            if (popupResult != UIPopupWindow.RESULT_NONE)
            {
                // POPUPウィンドウを解放
                popup.setDestroyImmediately();
                popup = _generalParameter.housingMenu.popupWindow = null;

                // 何もせず終わるぜ。
                _stateOwner.ChangeState(HousingStateManager.EditStateId.Invalid);
            }
        }

        public override void FinishState()
        {
            _generalParameter.housingData.roomController.OnChangeWalkThrough();
            SetActiveGridCulling(false);
        }

        /// <summary>
        /// 編集できないので
        /// </summary>
        public override void SelectGrid(HousingGridPosition input_pos) { }
    }
}
