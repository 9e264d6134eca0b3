using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// Status menu state for the status page. While active it keeps the profile window and the
	/// equip status window open, and lets the player edit the mood text shown in the profile.
	/// </summary>
	public class StatusMenuStateStatus : IStatusMenuState
	{
		const int EditMaxLength = 20;
		// The mood label 11108 titles the edit window; the other two numbers are not fixed by
		// anything in src and are numbered in the order they are first used here.
		const int MessageMoodTitle = 11108;
		const int MessageMoodNotes = 11111;
		const int MessageMoodFailed = 11113;

		UIControllableObserver _uiObserver = null;
		StatusMenuMain _menuMain = null;
		StatusMenuContext _menuContext = null;
		StatusMenuUI _menuUi = null;

		enum StateId
		{
			Null,
			Update,
			EditMood,
			WaitRequest,
			WaitOkPopup,
		};

		StateId _stateId = StateId.Null;

		public StatusMenuStateStatus(
			UICanvas uiCanvas,
			LegacyUICreator uiCreator,
			UIControllableObserver uiObserver,
			StatusMenuMain menuMain,
			StatusMenuContext menuContext,
			StatusMenuUI menuUi)
		{
			_uiObserver = uiObserver;
			_menuMain = menuMain;
			_menuContext = menuContext;
			_menuUi = menuUi;
		}

		public void Start()
		{
			SetState(StateId.Update);

			_menuUi.uiProfileWindow.SetCurrentCharacterStatus(_menuContext.currentCharacterStatus);
			if ( ! _menuUi.uiProfileWindow.IsActive())
			{
				_menuUi.uiProfileWindow.StartOpenAnimation();
			}
			_menuUi.uiProfileWindow.SetProfile();

			_menuMain.OpenEquipStatusMenu(true);
		}


		/// <summary>
		/// An open mood edit window or popup is dropped, so it does not stay over the next page.
		/// </summary>
		public void End()
		{
			if (_stateId == StateId.EditMood && _menuUi.uiMoodMessageWindow != null)
			{
				_menuUi.uiMoodMessageWindow.setSuspendImmediately();
			}
			if (_stateId == StateId.WaitOkPopup && _menuUi.okPopup != null)
			{
				_menuUi.okPopup.setSuspendImmediately();
			}

			_stateId = StateId.Null;

			if (_menuUi.uiProfileWindow != null && _menuUi.uiProfileWindow.IsActive())
			{
				_menuUi.uiProfileWindow.StartCloseAnimation();
			}
			_menuMain.CloseEquipStatusMenu();
		}


		public void ChangeCharacter()
		{
			_menuUi.uiProfileWindow.SetCurrentCharacterStatus(_menuContext.currentCharacterStatus);
			_menuUi.uiProfileWindow.SetProfile();
			_menuMain.UpdateStatus();

			_menuMain.TransitionUpdate();
		}


		public void Update()
		{
			switch (_stateId)
			{
			case StateId.Update:
				StateUpdate();
				break;
			case StateId.EditMood:
				StateEditMood();
				break;
			case StateId.WaitOkPopup:
				StateWaitOkPopup();
				break;
			}
		}


		void SetState(StateId state)
		{
			_stateId = state;
			switch (_stateId)
			{
			case StateId.WaitRequest:
				_uiObserver.setEnableControl(false);
				_menuContext.fieldContext.connectingIcon.Show();
				break;
			case StateId.Update:
			case StateId.WaitOkPopup:
				_uiObserver.setEnableControl(true);
				_menuContext.fieldContext.connectingIcon.Hide();
				break;
			}
		}


		void StateUpdate()
		{
			_menuUi.uiProfileWindow.Update();

			if (_menuUi.uiProfileWindow.GetTabType() == UIProfileWindow.TabType.Profile
			 && _menuUi.uiProfileWindow.GetPushedEditMoodButton())
			{
				SoundManager.PlaySE((int)SEIndex.Ok);
				OpenMoodEdit(_menuContext.saveData.profile);
			}
		}


		void OpenMoodEdit(string initText)
		{
			_menuUi.CreateInputText(
				_menuContext.message.statusMenuMessage.GetMessage(MessageMoodTitle),
				_menuContext.message.statusMenuMessage.GetMessage(MessageMoodNotes),
				initText ?? string.Empty, EditMaxLength);
			SetState(StateId.EditMood);
		}


		/// <summary>
		/// 1 is decide, 0 is cancel, -1 is no answer yet. A text with NG words is not sent; a
		/// warning popup is shown instead.
		/// </summary>
		void StateEditMood()
		{
			int result = _menuUi.uiMoodMessageWindow.getInputTextResult();
			if (result == -1)
			{
				return;
			}

			_menuUi.uiMoodMessageWindow.setSuspendImmediately();

			if (result != 1)
			{
				SetState(StateId.Update);
				return;
			}

			string mood = CharCode.TrimEnd(_menuUi.uiMoodMessageWindow.getUIInputText().getInputedText());
			if ( ! NgWord.CheckNgWord(mood))
			{
				_menuUi.CreateOkPopup(
					_menuContext.message.statusMenuMessage.GetMessage(MessageMoodTitle),
					_menuContext.message.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_NG_WORD));
				SetState(StateId.WaitOkPopup);
				return;
			}

			_menuContext.fieldContext.sendBuffer.SendMoodChange(mood);
			SetState(StateId.WaitRequest);
		}


		void StateWaitOkPopup()
		{
			if (_menuUi.okPopup.getResult() != -1)
			{
				_menuUi.okPopup.setSuspendImmediately();
				SetState(StateId.Update);
			}
		}


		/// <summary>
		/// The server's mood is kept in the save data and shown, whether or not this page asked.
		/// </summary>
		public void OnRecvMyMoodEvent(MyMoodEvent packet)
		{
			_menuContext.saveData.profile = packet.Message;
			if (_menuUi.uiProfileWindow != null)
			{
				_menuUi.uiProfileWindow.SetProfile();
			}

			if (_stateId == StateId.WaitRequest)
			{
				SetState(StateId.Update);
			}
		}


		public void OnRecvFriendRefusalEventForMood(FriendRefusalEvent packet)
		{
			if (_stateId != StateId.WaitRequest)
			{
				return;
			}

			_menuUi.CreateOkPopup(
				_menuContext.message.statusMenuMessage.GetMessage(MessageMoodTitle),
				_menuContext.message.statusMenuMessage.GetMessage(MessageMoodFailed));
			SetState(StateId.WaitOkPopup);
		}
	}
}
