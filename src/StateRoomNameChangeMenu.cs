/*
 * Lets the player rename the housing room through a text-input popup, checking the trimmed name
 * before committing it as an edit command. Update dispatches on a small local state: Default polls
 * the input popup, and ConfirmPopup shows an OK-only message and then returns to polling the input
 * popup. Both popups are created on first use and resumed afterwards. FinishState destroys
 * whichever popups exist and restores the editor UI.
 */
using UnityEngine;

namespace Briletro
{
    public class StateRoomNameChangeMenu : EditState 
    {
        private enum LocalState
        {
            Default,
            ConfirmPopup,
        }
		/// <summary>
		/// Set to ConfirmPopup only while a validation message is shown, and set back to Default
		/// once that message is answered.
		/// </summary>
		private LocalState _currentState = LocalState.Default;

		private UIPopupWindow _uiPopupInputName;

        private UIPopupWindow _uiPopupConfirm;

		public StateRoomNameChangeMenu(HousingStateManager owner, HousingGeneralParameter param) : base(owner, param)
		{
		}

		public override void InitializeState()
        {
			SetUiEnabled(false);

			// The arguments are the title, the prompt text, a 20-character edit limit and the
			// current room name as prefilled text.
			ShowPopupInputName(_generalParameter.fieldMessage.housingNpcuiMessage.GetMessage(2116),
							   _generalParameter.fieldMessage.housingNpcuiMessage.GetMessage(2120),
							   20,
							   _generalParameter.housingData.roomName);

			_currentState = LocalState.Default;
        }

		public override void Update()
		{
			switch (_currentState)
			{
				case LocalState.Default:
					UpdateDefault();
					break;
				case LocalState.ConfirmPopup:
					UpdateConfirmPopup();
					break;
			}
		}

		private void UpdateDefault()
        {
			if (_uiPopupInputName == null)
			{
				return;
			}

			// A suspended input popup is ignored; polling resumes only once it is active again.
			bool suspendFlag = _uiPopupInputName.getSuspendFlag();
			if (suspendFlag)
			{
				return;
			}
        
            // -1 means no answer yet. 1 takes the entered name, 0 leaves without changes, and any
            // other value does nothing this frame.
            int result = _uiPopupInputName.getInputTextResult();
            if(result == -1)
            {
                return;
            }


            if(result == 1)
            {
                string roomName = _uiPopupInputName.getUIInputText().getInputedText();
                // Trimmed before the checks below, so the unchanged, empty and NG-word tests all
                // see the trimmed text.
                roomName = CharCode.TrimEnd(roomName);

				/// 変更しないで終了なら
                if (roomName == _generalParameter.housingData.roomName)
                {
                    _stateOwner.ChangeState(HousingStateManager.EditStateId.Idle);
                    return;
                }

				/// 空文字だったら
                if (string.IsNullOrEmpty(roomName))
                {
                    ShowPopupConfirm(_generalParameter.fieldContext.messageResource.housingNpcuiMessage.GetMessage(2116), _generalParameter.fieldContext.messageResource.housingNpcuiMessage.GetMessage(2130));
					_currentState = LocalState.ConfirmPopup;

					return;
                }

				/// NGワード
				if (!NgWord.CheckNgWord(roomName))
				{
					ShowPopupConfirm(_generalParameter.fieldContext.messageResource.housingNpcuiMessage.GetMessage(2116), _generalParameter.fieldContext.messageResource.commonMessage.GetMessage(151));
					_currentState = LocalState.ConfirmPopup;

					return;
				}

                // Only a name that differs from the stored one and passes both checks reaches this
                // point.
                ChangeRoomName(roomName);

                _stateOwner.ChangeState(HousingStateManager.EditStateId.Idle);
            }
            /// キャンセル
            else if (result == 0)
            {
                _stateOwner.ChangeState(HousingStateManager.EditStateId.Idle);

            }
        }

        /// <summary>
        /// Writes the new name into the shared housing data first, then builds the command with the
        /// shared parameters and the previous name. The command therefore holds the old value
        /// alongside the data it changes.
        /// </summary>
        private void ChangeRoomName(string _inputName)
        {
			var prevRoomName = _generalParameter.housingData.roomName;
			_generalParameter.housingData.roomName = _inputName;

			HousingEditCommand_ChangeRoomName changeRoomName = new HousingEditCommand_ChangeRoomName(_generalParameter, prevRoomName);
            InvokeCommand(changeRoomName);
        }

		private void UpdateConfirmPopup()
		{
			if (_uiPopupConfirm == null)
			{
				return;
			}

			bool suspendFlag = _uiPopupConfirm.getSuspendFlag();
			if (suspendFlag)
			{
				return;
			}

			// Any answer other than -1 dismisses the message by suspending it, so ShowPopupConfirm
			// can resume the same window later.
			if (_uiPopupConfirm.getResult() != -1)
			{
				_uiPopupConfirm.setSuspendImmediately();
				_currentState = LocalState.Default;
			}
		}

		public override void FinishState()
        {
			// Both popups are destroyed and cleared, so re-entering the state builds fresh ones
			// through the null checks in the Show methods.
			if (_uiPopupInputName != null)
			{
				_uiPopupInputName.setDestroyImmediately();
				_uiPopupInputName = null;
			}

			if (_uiPopupConfirm != null)
			{
				_uiPopupConfirm.setDestroyImmediately();
				_uiPopupConfirm = null;
			}

			SetUiEnabled(true);
		}

		public override void SelectGrid(HousingGridPosition input_pos)
        {

        }

		private void ShowPopupInputName(string title, string msg, int limitLength, string initString)
		{
			// A popup left from earlier in this state is resumed instead of recreated. In both
			// paths the title, text, position and initial text are reset.
			if (_uiPopupInputName == null)
			{
				_uiPopupInputName = UIPopupWindow.createNewPopupWindowWithForInputText(title, msg, _generalParameter.fieldContext.messageResource.commonMessage.GetMessage(105), _generalParameter.fieldContext.messageResource.commonMessage.GetMessage(104));
				_uiPopupInputName.getUIInputText().setEditLength(limitLength);
				UIGlobal.uiManager.instantiateAndAdd(_uiPopupInputName);
			}
			else
			{
				_uiPopupInputName.getUIInputText().setEditLength(limitLength);
				_uiPopupInputName.resume();
			}

			_uiPopupInputName.setTitle(title);
			_uiPopupInputName.setText(msg);
			_uiPopupInputName.setDefaultPosition();
			_uiPopupInputName.getUIInputText().setText(initString);
		}

		private void ShowPopupConfirm(string title, string msg)
		{
			if (_uiPopupConfirm == null)
			{
				_uiPopupConfirm = UIPopupWindow.createNewPopupWindowWithOK(title, msg, _generalParameter.fieldContext.messageResource.commonMessage.GetMessage(101));
				UIGlobal.uiManager.instantiateAndAdd(_uiPopupConfirm);
			}
			else
			{
				_uiPopupConfirm.resume();
				_uiPopupConfirm.setTitle(title);
				_uiPopupConfirm.setText(msg);
			}

			_uiPopupConfirm.setDefaultPosition();
		}
	}
}
