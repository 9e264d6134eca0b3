/*
 * Runs the party member side menu as a state machine advanced once per frame by Update. Start
 * requests the party list and StateLoad waits for OnRecvPartyListEvent before Init builds the
 * canvas, observer, member list and side panel. Tapping a member opens a confirm popup; when the
 * answer is 1 a leave request is sent, the state sits idle until OnRecvPartyLeaveEvent shows a
 * result alert, and closing that alert refreshes the list and returns to Update. The back button
 * starts the close animation; when the menu was not booted from the community menu, StateRelease
 * waits for the animation, frees everything and sets Null, which IsFinished reports. When booted
 * from the community menu, TransitionPartyMemberMenu requests the list again and reopens.
 */
using System;

namespace Briletro
{
	public class PartyMenuMain : ISidePanelMenu, UIControllableObserverListner, IPostUpdateable, IScene
	{
		private enum StateId
		{
			Null,
			Load,
			Init,
			Update,
			LeaveOrRemoveConfirm,
			WaitLeaveOrRemove,
			LeaveOrRemoveAlertToUpdate,
			WaitPartyList,
			Release
		}
		/// <summary>
		/// Null is both the initial state and the finished state that IsFinished checks.
		/// </summary>
		private PartyMenuMain.StateId _state;
		private FieldMessageResource _message;
		private MasterDatas _masterDatas;
		private SaveData _saveData;
		private LegacyUICreator _uiCreator;
		private bool _bootSystemMenu;
		private FieldContext _fieldContext;
		private UIControllableObserver _uiObserver;
		private UICanvas _uiCanvas;
		private LegacyUIPartyMemberItemList _uiPartyMemberItemList;
		private bool _isClose;
		private UIPopupWindow _alert;
		private UIPopupWindow _confirm;
		private bool _recvPartyList;
		private PartyListEvent _partyList;
		private UIPartyMemberItemData _selectedPartyMember;
		private bool _isBootCommunityMenu;
		/// <summary>
		/// Set when the back button is pressed without closing the whole menu; outside code can
		/// read or reset it.
		/// </summary>
		private bool _stopFlag;
		public PartyMenuMain()
		{
			DebugGCWatcher.Register(this);
		}
		/// <summary>
		/// Must be called before Update; entering Load here sends the first party list request at
		/// once.
		/// </summary>
		public void Start(bool bootSystemMenu, FieldContext fieldContext, MasterDatas masterDatas, SaveData saveData, LegacyUICreator uiCreator)
		{
			this._bootSystemMenu = bootSystemMenu;
			this._fieldContext = fieldContext;
			this._message = fieldContext.messageResource;
			this._masterDatas = masterDatas;
			this._saveData = saveData;
			this._uiCreator = uiCreator;
			this.SetState(PartyMenuMain.StateId.Load);
		}
		public void Destroy()
		{
			this.Release();
		}
		public void Update()
		{
			// Null has no case, so Update does nothing before Start or after StateRelease
			// finishes.
			PartyMenuMain.StateId state = this._state;
			switch (state)
			{
			case PartyMenuMain.StateId.Load:
				this.StateLoad();
				break;
			case PartyMenuMain.StateId.Init:
				this.StateInit();
				break;
			case PartyMenuMain.StateId.Update:
				this.StateUpdate();
				break;
			case PartyMenuMain.StateId.LeaveOrRemoveConfirm:
				this.StateLeaveOrRemoveConfirm();
				break;
			case PartyMenuMain.StateId.WaitLeaveOrRemove:
				this.StateWaitLeaveOrRemove();
				break;
			case PartyMenuMain.StateId.LeaveOrRemoveAlertToUpdate:
				this.StateLeaveOrRemoveAlertToUpdate();
				break;
			case PartyMenuMain.StateId.WaitPartyList:
				this.StateWaitPartyList();
				break;
			case PartyMenuMain.StateId.Release:
				this.StateRelease();
				break;
			}
		}
		public bool IsFinished()
		{
			return this._state == PartyMenuMain.StateId.Null;
		}
		public bool IsBootSystemMenu()
		{
			return this._bootSystemMenu;
		}
		/// <summary>
		/// Uses _uiPartyMemberItemList, which exists only after Init has run.
		/// </summary>
		public void TotalizedEnableStatedChanged(bool enable)
		{
			this._fieldContext.uiField.uiImproveSidePanel.TotalizedEnableStatedChanged(enable);
			this._uiPartyMemberItemList.TotalizedEnableStatedChanged(enable);
		}
		public void CalledChangedScreenSize()
		{
			// LocateObjects needs the canvas and list that Init builds, so Load and Init skip it;
			// Release skips it as well while the list closes.
			PartyMenuMain.StateId state = this._state;
			switch (state)
			{
			case PartyMenuMain.StateId.Load:
			case PartyMenuMain.StateId.Init:
			case PartyMenuMain.StateId.Release:
				return;
			}
			this.LocateObjects();
		}
		public void PostUpdate()
		{
			// Registered for post-update in Init and removed again in Release.
			this._uiPartyMemberItemList.UpdateAnimation();
		}
		public void OnPointerUpMenuButton(ImproveUISidePanel panel, int tag)
		{
		}
		/// <summary>
		/// Passing false keeps the enclosing menu open and raises _stopFlag; either way the panel
		/// is popped and the list starts closing.
		/// </summary>
		public void OnPointerUpMenuBackButton(bool close)
		{
			this._isClose = close;
			if (!this._isClose)
			{
				this._stopFlag = true;
			}
			this.BackRootMenu();
		}
		public bool IsClose()
		{
			return this._isClose;
		}
		public void TransitionPartyMemberMenu()
		{
			// Only has an effect after SetBootCommunityMenu(true), when BackRootMenu left the
			// object alive instead of releasing it.
			if (this._isBootCommunityMenu)
			{
				this.SendPartyList();
				this._uiObserver.setEnableControl(false);
				this.SetState(PartyMenuMain.StateId.WaitPartyList);
			}
		}
		public void SetBootCommunityMenu(bool b)
		{
			this._isBootCommunityMenu = b;
		}
		public void SetStopFlag(bool b)
		{
			this._stopFlag = b;
		}
		public bool IsStopFlag()
		{
			return this._stopFlag;
		}
		/// <summary>
		/// Hides the icon shown by SendPartyList; _recvPartyList is polled by StateLoad and
		/// StateWaitPartyList.
		/// </summary>
		public void OnRecvPartyListEvent(PartyListEvent packet)
		{
			this._fieldContext.connectingIcon.Hide();
			this._partyList = packet;
			this._recvPartyList = true;
		}
		public void OnRecvPartyLeaveEvent(PartyLeaveEvent packet)
		{
			this._fieldContext.connectingIcon.Hide();
			this._uiObserver.setEnableControl(true);
			// Every result re-enables input, shows an alert and moves to
			// LeaveOrRemoveAlertToUpdate; only Success changes the local _partyList. The leave
			// flag of the selected member picks between leave and remove wording.
			switch (packet.Result)
			{
			case PartyOperationResult.Success:
			{
				string title;
				string text;
				if (this._selectedPartyMember.leave)
				{
					title = this._message.partyMenuMessage.GetMessage(PartyMenuMsgNo.PARTY_MENU_MSG_LEAVE_SUCCESS_ALERT_TITLE);
					text = this._message.partyMenuMessage.GetMessage(PartyMenuMsgNo.PARTY_MENU_MSG_LEAVE_SUCCESS_ALERT_CONTENT);
					this.LeaveParty();
				}
				else
				{
					title = this._message.partyMenuMessage.GetMessage(PartyMenuMsgNo.PARTY_MENU_MSG_REMOVE_SUCCESS_ALERT_TITLE);
					text = TextUtil.Replace(this._message.partyMenuMessage.GetMessage(PartyMenuMsgNo.PARTY_MENU_MSG_REMOVE_SUCCESS_ALERT_CONTENT), this._selectedPartyMember.characterName);
					this.RemovePartyMember(this._selectedPartyMember.characterId);
				}
				this.ShowAlert(title, text);
				this.SetState(PartyMenuMain.StateId.LeaveOrRemoveAlertToUpdate);
				break;
			}
			case PartyOperationResult.NotFoundParty:
			{
				string title;
				string text;
				if (this._selectedPartyMember.leave)
				{
					title = this._message.partyMenuMessage.GetMessage(PartyMenuMsgNo.PARTY_MENU_MSG_LEAVE_NOT_FOUND_PARTY_ALERT_TITLE);
					text = this._message.partyMenuMessage.GetMessage(PartyMenuMsgNo.PARTY_MENU_MSG_LEAVE_NOT_FOUND_PARTY_ALERT_CONTENT);
				}
				else
				{
					title = this._message.partyMenuMessage.GetMessage(PartyMenuMsgNo.PARTY_MENU_MSG_REMOVE_NOT_FOUND_PARTY_ALERT_TITLE);
					text = this._message.partyMenuMessage.GetMessage(PartyMenuMsgNo.PARTY_MENU_MSG_REMOVE_NOT_FOUND_PARTY_ALERT_CONTENT);
				}
				this.ShowAlert(title, text);
				this.SetState(PartyMenuMain.StateId.LeaveOrRemoveAlertToUpdate);
				break;
			}
			case PartyOperationResult.IsBusy:
			{
				string title;
				string text;
				if (this._selectedPartyMember.leave)
				{
					title = this._message.partyMenuMessage.GetMessage(PartyMenuMsgNo.PARTY_MENU_MSG_LEAVE_BUSY_ALERT_TITLE);
					text = this._message.partyMenuMessage.GetMessage(PartyMenuMsgNo.PARTY_MENU_MSG_LEAVE_BUSY_ALERT_CONTENT);
				}
				else
				{
					title = this._message.partyMenuMessage.GetMessage(PartyMenuMsgNo.PARTY_MENU_MSG_REMOVE_BUSY_ALERT_TITLE);
					text = this._message.partyMenuMessage.GetMessage(PartyMenuMsgNo.PARTY_MENU_MSG_REMOVE_BUSY_ALERT_CONTENT);
				}
				this.ShowAlert(title, text);
				this.SetState(PartyMenuMain.StateId.LeaveOrRemoveAlertToUpdate);
				break;
			}
			default:
			{
				string title;
				string text;
				if (this._selectedPartyMember.leave)
				{
					title = this._message.partyMenuMessage.GetMessage(PartyMenuMsgNo.PARTY_MENU_MSG_LEAVE_FAILED_ALERT_TITLE);
					text = this._message.partyMenuMessage.GetMessage(PartyMenuMsgNo.PARTY_MENU_MSG_LEAVE_FAILED_ALERT_CONTENT);
				}
				else
				{
					title = this._message.partyMenuMessage.GetMessage(PartyMenuMsgNo.PARTY_MENU_MSG_REMOVE_FAILED_ALERT_TITLE);
					text = this._message.partyMenuMessage.GetMessage(PartyMenuMsgNo.PARTY_MENU_MSG_REMOVE_FAILED_ALERT_CONTENT);
				}
				this.ShowAlert(title, text);
				this.SetState(PartyMenuMain.StateId.LeaveOrRemoveAlertToUpdate);
				break;
			}
			}
		}
		/// <summary>
		/// Only Load has an entry action; every other state does its work in its own per-frame
		/// handler.
		/// </summary>
		private void SetState(PartyMenuMain.StateId state)
		{
			this._state = state;
			PartyMenuMain.StateId state2 = this._state;
			if (state2 != PartyMenuMain.StateId.Load)
			{
			}
			else
			{
				this.Load();
			}
		}
		private void Load()
		{
			this.SendPartyList();
			// The side panel stays disabled while the list loads; Init enables it again.
			this._fieldContext.uiField.uiImproveSidePanel.TotalizedEnableStatedChanged(false);
		}
		private void Init()
		{
			GameMain.Instance.AddPostUpdatable(this);
			this._uiCanvas = UICanvasManager.getInstance().getCanvas(14);
			this._uiObserver = new UIControllableObserver(this._uiCanvas, this);
			UIGlobal.uiManager.instantiateAndAdd(this._uiObserver);
			this._uiPartyMemberItemList = new LegacyUIPartyMemberItemList(this._uiCanvas, this._message, this._uiCreator);
			// Taps on a member row come back through OnPointerUpPartyMemberItem.
			this._uiPartyMemberItemList.pointerUpCallBack = new LegacyUIPartyMemberItemList.OnPointerUpCallBack(this.OnPointerUpPartyMemberItem);
			this.CreateRootMenu();
			this._fieldContext.uiField.uiImproveSidePanel.TotalizedEnableStatedChanged(true);
			this.LocateObjects();
			this.UpdatePartyMemberList();
			this._uiPartyMemberItemList.StartOpenAnimation();
			this.SetState(PartyMenuMain.StateId.Update);
		}
		/// <summary>
		/// Each object is nulled after being destroyed, so calling Release again, as Destroy may
		/// after StateRelease, skips what was already freed.
		/// </summary>
		private void Release()
		{
			GameMain.Instance.RemovePostUpdatable(this);
			if (this._uiObserver != null)
			{
				this._uiObserver.setDestroyImmediately();
				this._uiObserver = null;
			}
			if (this._uiPartyMemberItemList != null)
			{
				this._uiPartyMemberItemList.Destroy();
				this._uiPartyMemberItemList = null;
			}
			if (this._alert != null)
			{
				this._alert.setDestroyImmediately();
				this._alert = null;
			}
			if (this._confirm != null)
			{
				this._confirm.setDestroyImmediately();
				this._confirm = null;
			}
		}
		private void StateLoad()
		{
			if (this._recvPartyList)
			{
				this.SetState(PartyMenuMain.StateId.Init);
			}
		}
		private void StateInit()
		{
			this.Init();
		}
		private void StateUpdate()
		{
			this._uiPartyMemberItemList.Update();
		}
		private void StateLeaveOrRemoveConfirm()
		{
			// -1 means no answer yet; 1 sends the leave request and 0 returns to the list, while
			// any other value keeps waiting.
			int result = this._confirm.getResult();
			if (result != -1)
			{
				// The popup is suspended, not destroyed, so ShowConfirm can resume it next time.
				this._confirm.setSuspendImmediately();
				if (result == 1)
				{
					// Leaving and removing another member both send the selected characterId
					// through the same request.
					this.SendPartyLeave(this._selectedPartyMember.characterId);
					this._uiObserver.setEnableControl(false);
					this.SetState(PartyMenuMain.StateId.WaitLeaveOrRemove);
				}
				else if (result == 0)
				{
					this.SetState(PartyMenuMain.StateId.Update);
				}
			}
		}
		/// <summary>
		/// Nothing is polled here; OnRecvPartyLeaveEvent moves the state on.
		/// </summary>
		private void StateWaitLeaveOrRemove()
		{
		}
		private void StateLeaveOrRemoveAlertToUpdate()
		{
			int result = this._alert.getResult();
			if (result != -1)
			{
				this._alert.setSuspendImmediately();
				// The list is rebuilt from the edited _partyList, then the previous scroll
				// position is restored.
				this.UpdatePartyMemberList();
				this._uiPartyMemberItemList.SetPrevScrollPosition();
				this.SetState(PartyMenuMain.StateId.Update);
			}
		}
		private void StateWaitPartyList()
		{
			if (this._recvPartyList)
			{
				// Pushes the side panel again after BackRootMenu popped it.
				this.CreateRootMenu();
				this._uiObserver.setEnableControl(true);
				this.UpdatePartyMemberList();
				this._uiPartyMemberItemList.StartOpenAnimation();
				this.SetState(PartyMenuMain.StateId.Update);
			}
		}
		private void StateRelease()
		{
			// Freeing waits until the close animation started in BackRootMenu has finished.
			if (this._uiPartyMemberItemList.IsAnimation())
			{
				return;
			}
			this.Release();
			this._fieldContext.uiField.uiImproveSidePanel.TotalizedEnableStatedChanged(true);
			this.SetState(PartyMenuMain.StateId.Null);
		}
		private void SendPartyList()
		{
			// The flag is cleared before sending so an earlier response cannot pass for this one.
			this._recvPartyList = false;
			this._fieldContext.sendBuffer.SendPartyList();
			this._fieldContext.connectingIcon.Show();
		}
		private void SendPartyLeave(int characterId)
		{
			this._fieldContext.sendBuffer.SendPartyLeave(characterId);
			this._fieldContext.connectingIcon.Show();
		}
		private void BackRootMenu()
		{
			this._uiObserver.setEnableControl(false);
			this._fieldContext.uiField.uiImproveSidePanel.PopPanel();
			this._uiPartyMemberItemList.StartCloseAnimation();
			// Booted from the community menu, the object stays in its current state so
			// TransitionPartyMemberMenu can reopen it.
			if (!this._isBootCommunityMenu)
			{
				this.SetState(PartyMenuMain.StateId.Release);
			}
		}
		private void LocateObjects()
		{
			float leftX = this._uiCanvas.getCoords().getLeftX();
			float bottomY = this._uiCanvas.getCoords().getBottomY();
			// x is 144 pixels right of the canvas left edge; with leftX = -640, bottomY = -360 and
			// a 400x300 list, the centre lands at (-496 + 200, -360 + 150 - 2) = (-296, -212).
			float x = leftX + 160f - 16f;
			this._uiPartyMemberItemList.SetPosition(x + this._uiPartyMemberItemList.GetSize().x * 0.5f, bottomY + this._uiPartyMemberItemList.GetSize().y * 0.5f - 2f);
		}
		private void CreateRootMenu()
		{
			SidePanelData panelData = new SidePanelData(this);
			this._fieldContext.uiField.uiImproveSidePanel.PushPanel(panelData);
		}
		private void UpdatePartyMemberList()
		{
			this._uiPartyMemberItemList.UpdateItemList(this._partyList, this._masterDatas, this._saveData);
		}
		private void ShowAlert(string title, string msg)
		{
			if (this._alert == null)
			{
				// Created once and kept; later calls resume the same popup and change only title
				// and text.
				this._alert = UIPopupWindow.createNewPopupWindowWithOK(title, msg, this._message.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_OK));
				this._alert.setEnableAlertBack(true);
				UIGlobal.uiManager.instantiateAndAdd(this._alert);
			}
			else
			{
				this._alert.resume();
			}
			this._alert.setTitle(title);
			this._alert.setText(msg);
			this._alert.setDefaultPosition();
		}
		private void ShowConfirm(string title, string msg)
		{
			if (this._confirm == null)
			{
				this._confirm = UIPopupWindow.createNewPopupWindowWithNoYes(title, msg, this._message.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_NO), this._message.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_YES));
				this._confirm.setEnableAlertBack(true);
				UIGlobal.uiManager.instantiateAndAdd(this._confirm);
			}
			else
			{
				this._confirm.resume();
			}
			this._confirm.setTitle(title);
			this._confirm.setText(msg);
			this._confirm.setDefaultPosition();
		}
		private void OnPointerUpMenu(int tag)
		{
		}
		private void OnPointerUpPartyMemberItem(UIPartyMemberItemData data)
		{
			SoundManager.PlaySE(1004);
			// Kept for the confirm step and the leave response, which read its leave flag,
			// characterId and characterName.
			this._selectedPartyMember = data;
			if (this._selectedPartyMember.leave)
			{
				this.ShowConfirm(this._message.partyMenuMessage.GetMessage(PartyMenuMsgNo.PARTY_MENU_MSG_LEAVE_CONFIRM_TITLE), this._message.partyMenuMessage.GetMessage(PartyMenuMsgNo.PARTY_MENU_MSG_LEAVE_CONFIRM_CONTENT));
			}
			else
			{
				this.ShowConfirm(this._message.partyMenuMessage.GetMessage(PartyMenuMsgNo.PARTY_MENU_MSG_REMOVE_CONFIRM_TITLE), TextUtil.Replace(this._message.partyMenuMessage.GetMessage(PartyMenuMsgNo.PARTY_MENU_MSG_REMOVE_CONFIRM_CONTENT), data.characterName));
			}
			this.SetState(PartyMenuMain.StateId.LeaveOrRemoveConfirm);
		}
		private void LeaveParty()
		{
			// Leaving empties the local member array, so the refreshed list shows no members.
			this._partyList.PartyMembers = new PartyMemberParameter[0];
		}
		private void RemovePartyMember(int characterId)
		{
			// Removes only the first member with that id; if none matches, the array stays
			// unchanged.
			for (int i = 0; i < this._partyList.PartyMembers.Length; i++)
			{
				if (this._partyList.PartyMembers[i].CharacterId == characterId)
				{
					ArrayExtension.RemoveAt<PartyMemberParameter>(ref this._partyList.PartyMembers, i);
					break;
				}
			}
		}
	}
}
