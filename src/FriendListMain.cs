/*
 * Runs the friend list screen as a state machine driven by Update. Load waits one frame, then Init
 * builds the window, list menu and observer. The screen then moves between List, Talk,
 * RemoveConfirm, WaitRemove and Alert until Release destroys the UI and returns to Null. Removing
 * a friend sends a request and waits in WaitRemove for a FriendDifferenceEvent or
 * FriendRefusalEvent handler to show the result. Talk events are forwarded to the open
 * LegacyUIFriendTalk. _selectedFriend carries the chosen entry from the list tap through the
 * confirm popup, the request and the alert text.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// フレンドリスト: 相互フレンドの一覧から、トーク(LegacyUIFriendTalk)を開くかフレンド解除をする。
	/// 交流メニューからは待機状態で作られ TransitionFriendMenu / SelectMenu で開き、戻ると停止フラグを立てる。
	/// フィールドからは SetTransitionFriendTalk で指定のフレンドとのトークを直接開き、閉じると終わる。
	/// </summary>
	public class FriendListMain : UIControllableObserverListner, IScene
	{
		/// <summary>
		/// Set by SelectMenu; it decides whether tapping a friend opens the talk or asks to remove
		/// that friend.
		/// </summary>
		public enum MenuType
		{
			Talk,
			RemoveFriend,
		}

		/// <summary>
		/// Idle and WaitRemove have no handler in Update. Idle leaves only through
		/// TransitionFriendMenu, and WaitRemove only through the received-event handlers.
		/// </summary>
		private enum StateId
		{
			Null,
			Load,
			Init,
			Idle,
			List,
			Talk,
			RemoveConfirm,
			WaitRemove,
			Alert,
			Release,
		}

		/// <summary>
		/// Index of the only window button that StateInit creates.
		/// </summary>
		private const int WindowButtonClose = 0;
		private const float WindowWidth = 480f;
		private const float WindowHeight = 560f;

		private StateId _state = StateId.Null;
		private MenuType _menuType = MenuType.Talk;
		private bool _bootSystemMenu;
		private bool _bootCommunityMenu;
		/// <summary>
		/// Raised when the list is left while the community menu launched this screen; only
		/// SetStopFlag clears it.
		/// </summary>
		private bool _stopFlag;
		// トークを一覧から開いたか(閉じたら一覧へ戻る)
		private bool _talkFromList;
		/// <summary>
		/// A positive id makes Init open the talk with that friend directly. Init clears it whether
		/// or not the friend is found.
		/// </summary>
		private int _transitionFriendId;

		private UICanvas _uiCanvas;
		private FieldMessageResource _message;
		private FieldContext _fieldContext;
		private FieldMain _field;
		private MasterDatas _masterDatas;
		private SaveData _saveData;
		private UserData _userData;
		private GameConfigData _gameConfigData;
		private LegacyUICreator _uiCreator;

		private UIControllableObserver _uiObserver;
		private LegacyUIAnimationObjectNew _animObject;
		private LegacyUIMenuWindow _window;
		private UISimpleButtonListMenu _listMenu;
		private LegacyUIFriendTalk _friendTalk;
		private UIPopupWindow _uiPopup;
		// 一覧に並んでいるフレンド(タグは添字)
		private List<UIFriendListData> _listData = new List<UIFriendListData>();
		private UIFriendListData _selectedFriend;

		public void SetBootCommunityMenu(bool b)
		{
			_bootCommunityMenu = b;
		}

		public void Start(bool bootSystemMenu, FieldContext fieldContext, FieldMain field, MasterDatas masterDatas, SaveData saveData, UserData userData, GameConfigData gameConfigData, LegacyUICreator uiCreator)
		{
			_bootSystemMenu = bootSystemMenu;
			_uiCanvas = UICanvasManager.getInstance().getCanvas(UICanvasManager.CanvasType.CommunityFriendList);
			_message = fieldContext.messageResource;
			_fieldContext = fieldContext;
			_field = field;
			_masterDatas = masterDatas;
			_saveData = saveData;
			_userData = userData;
			_gameConfigData = gameConfigData;
			_uiCreator = uiCreator;
			SetState(StateId.Load);
		}

		// フィールドから: 指定のフレンドとのトークを直接開く
		public void SetTransitionFriendTalk(int friendId)
		{
			_transitionFriendId = friendId;
		}

		/// <summary>
		/// Finished once Release or Destroy has run. Ready once Init has built the UI. Closing
		/// covers both the release frame and everything after it.
		/// </summary>
		public bool IsFinished() { return _state == StateId.Null; }
		public bool IsReady() { return _state != StateId.Null && _state != StateId.Load && _state != StateId.Init; }
		public bool IsBootSystemMenu() { return _bootSystemMenu; }
		public bool IsClose() { return _state == StateId.Release || _state == StateId.Null; }
		public bool IsStopFlag() { return _stopFlag; }
		public void SetStopFlag(bool b) { _stopFlag = b; }

		public void Destroy()
		{
			Release();
			_state = StateId.Null;
		}

		public void Update()
		{
			switch (_state)
			{
			// Load moves to Init on the next frame, so the UI is built one Update after Start.
			case StateId.Load: SetState(StateId.Init); break;
			case StateId.Init: StateInit(); break;
			case StateId.List: StateList(); break;
			case StateId.Talk: StateTalk(); break;
			case StateId.RemoveConfirm: StateRemoveConfirm(); break;
			case StateId.Alert: StateAlert(); break;
			// Release destroys the UI objects in the same frame the state reaches Null.
			case StateId.Release: Release(); SetState(StateId.Null); break;
			}
			// Once created, the list menu is updated in every state, so it keeps running while a
			// popup or the talk is shown.
			if (_listMenu != null)
			{
				_listMenu.Update();
			}
		}

		public void TotalizedEnableStatedChanged(bool enable)
		{
			// _window is created together with _listMenu in StateInit, so this one null check
			// covers both.
			if (_listMenu != null)
			{
				_listMenu.TotalizedEnableStatedChanged(enable);
				_window.SetEnableControl(enable);
			}
		}

		public void CalledChangedScreenSize()
		{
			if (_animObject != null)
			{
				LocateObjects();
			}
		}

		// 交流メニューから: 一覧を開く
		public void TransitionFriendMenu()
		{
			OpenList();
		}

		// 一覧の項目を押した時の動作(トーク / フレンド解除)
		public void SelectMenu(MenuType menuType)
		{
			_menuType = menuType;
			// Only the title changes here; the current list is not rebuilt.
			_window.SetTitle(_message.friendListMenuMessage.GetMessage(menuType == MenuType.Talk ? FriendListMenuMsgNo.FRIEND_LIST_MENU_MSG_SIDE_MENU_TALK : FriendListMenuMsgNo.FRIEND_LIST_MENU_MSG_SIDE_MENU_REMOVE));
		}

		private void SetState(StateId state)
		{
			_state = state;
		}

		private void StateInit()
		{
			_uiObserver = new UIControllableObserver(_uiCanvas, this);
			UIGlobal.uiManager.instantiateAndAdd(_uiObserver);

			_animObject = new LegacyUIAnimationObjectNew(_uiCanvas.canvasTransform, "FriendList");
			_animObject.SetAnimationType(LegacyUIAnimationObjectNew.AnimationType.SlideInFromLeft);
			_animObject.SetAnchor(RectTransformAnchor.MiddleCenter);
			_animObject.SetSize(WindowWidth, WindowHeight);
			// The window starts hidden and only OpenList shows it, so a direct talk or the Idle
			// state never shows the list.
			_animObject.SetActive(false);
			_window = new LegacyUIMenuWindow(_animObject.GetTransform(), _uiCreator);
			_window.SetSize(WindowWidth, WindowHeight);
			_window.SetTitle(_message.friendListMenuMessage.GetMessage(FriendListMenuMsgNo.FRIEND_LIST_MENU_MSG_LIST_TITLE));
			_window.CreateButtons(1);
			_window.SetButton(WindowButtonClose, LegacyUIMenuWindow.ButtonType.Cancel, _message.friendListMenuMessage.GetMessage(FriendListMenuMsgNo.FRIEND_LIST_MENU_MSG_TALK_BUTTON_CANCEL));
			_listMenu = new UISimpleButtonListMenu(_animObject.GetTransform(), _uiCreator);
			// Taps on list items arrive in OnPointerUpFriend carrying the item's tag.
			_listMenu.pointerUpCallBack = OnPointerUpFriend;
			LocateObjects();

			// A friend id set by SetTransitionFriendTalk takes priority over both the Idle path
			// and the list path. An unknown id falls through to them.
			if (_transitionFriendId > 0)
			{
				FriendListDataElement element = _userData.friendListData.GetByFriendId(_transitionFriendId);
				_transitionFriendId = 0;
				if (element != null)
				{
					OpenTalk(new UIFriendListData(element, GetUtcOffset()));
					return;
				}
			}
			if (_bootCommunityMenu)
			{
				SetState(StateId.Idle);
			}
			else
			{
				OpenList();
			}
		}

		/// <summary>
		/// Positions are fixed offsets reapplied when the screen size changes and whenever a talk
		/// is opened.
		/// </summary>
		private void LocateObjects()
		{
			_animObject.SetPosition(0f, 0f);
			_listMenu.SetPosition(0f, -40f);
			if (_friendTalk != null)
			{
				_friendTalk.SetPosition(0f, 0f);
			}
		}

		/// <summary>
		/// Converts the server time to both local time and UTC and returns the offset TimeUtil
		/// computes from the two. Every UIFriendListData built here receives this offset.
		/// </summary>
		private long GetUtcOffset()
		{
			DateTime curTime = ServerTime.ServerTimeToLocalTime(_fieldContext.serverDateTime);
			DateTime utcTime = ServerTime.ServerTimeToUtcTime(_fieldContext.serverDateTime);
			return TimeUtil.GetUtcTimeOffset(curTime, utcTime);
		}

		// 相互フレンドだけを保存された並び順で並べる
		private void CreateList()
		{
			// Entries that are not mutual friends, checked by PartnerID, are dropped, so list
			// index i matches the item tag i that OnPointerUpFriend reads.
			_listData.Clear();
			List<UIFriendListData> all = _userData.friendListData.CreateUIList(GetUtcOffset(), _saveData.friendListSortType);
			for (int i = 0; i < all.Count; i++)
			{
				if (_userData.friendListData.IsFriend(all[i].PartnerID))
				{
					_listData.Add(all[i]);
				}
			}
			_listMenu.ClearData();
			for (int i = 0; i < _listData.Count; i++)
			{
				_listMenu.AddData(i, _listData[i].Name);
			}
			_listMenu.CreateList();
			if (_listData.Count == 0)
			{
				_window.SetBottomText(_message.friendListMenuMessage.GetMessage(FriendListMenuMsgNo.FRIEND_LIST_MENU_MSG_LIST_EMPTY));
			}
			else
			{
				_window.SetBottomText("");
			}
		}

		private void OpenList()
		{
			CreateList();
			// The close button's pushed state is cleared so that a press left from an earlier
			// opening is not read again by StateList.
			_window.GetButton(WindowButtonClose).ClearPushedStatus();
			_animObject.SetActive(true);
			_animObject.StartOpenAnimation();
			_listMenu.SetActive(true);
			_uiObserver.setEnableControl(true);
			SetState(StateId.List);
		}

		private void CloseList()
		{
			_animObject.StartCloseAnimation();
			_listMenu.SetActive(false);
		}

		// 一覧から抜ける: 交流メニューへ戻るか、シーンを終える
		private void BackFromList()
		{
			SoundManager.PlaySE(1001);
			CloseList();
			// When launched from the community menu, the screen stays alive in Idle with the stop
			// flag raised; otherwise it is released on the next Update.
			if (_bootCommunityMenu)
			{
				_stopFlag = true;
				SetState(StateId.Idle);
			}
			else
			{
				SetState(StateId.Release);
			}
		}

		private void StateList()
		{
			if (_window.GetButton(WindowButtonClose).GetPushedFlag() || KeyConfig.ActionBackDown())
			{
				_window.GetButton(WindowButtonClose).ClearPushedStatus();
				BackFromList();
			}
		}

		private void OnPointerUpFriend(UISystemMenuItemData data)
		{
			// Taps outside List are ignored, which also blocks taps while a popup is up, and so
			// are tags outside the current list.
			if (_state != StateId.List || data.itemType < 0 || data.itemType >= _listData.Count)
			{
				return;
			}
			SoundManager.PlaySE(1004);
			_selectedFriend = _listData[data.itemType];
			if (_menuType == MenuType.Talk)
			{
				CloseList();
				_talkFromList = true;
				OpenTalk(_selectedFriend);
				return;
			}
			// Control is switched off while the confirm popup is up. It comes back on after a No
			// answer or after the result alert.
			_uiObserver.setEnableControl(false);
			_uiPopup = UIPopupWindow.createNewPopupWindowWithNoYes(
				_message.friendListMenuMessage.GetMessage(FriendListMenuMsgNo.FRIEND_LIST_MENU_MSG_REMOVE_FRIEND_TITLE),
				TextUtil.Replace(_message.friendListMenuMessage.GetMessage(FriendListMenuMsgNo.FRIEND_LIST_MENU_MSG_REMOVE_FRIEND_MSG), _selectedFriend.Name),
				_message.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_NO),
				_message.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_YES));
			UIGlobal.uiManager.instantiateAndAdd(_uiPopup);
			SetState(StateId.RemoveConfirm);
		}

		private void OpenTalk(UIFriendListData friend)
		{
			_selectedFriend = friend;
			// A talk view is built on first use; if one still exists, it is reopened with its
			// animation and reinitialised for the new friend.
			if (_friendTalk == null)
			{
				_friendTalk = new LegacyUIFriendTalk(_uiCanvas, _message, _fieldContext, _field, _masterDatas, _saveData, _userData, _gameConfigData, _uiCreator, UIGlobal.uiManager);
			}
			else
			{
				_friendTalk.StartOpenAnimation();
			}
			_friendTalk.Init(friend.PartnerID, friend.FriendID, friend.Name);
			LocateObjects();
			// Opening a talk sets that friend's unread count to 0 in the local list.
			_userData.friendListData.SetUnreadNum(friend.FriendID, 0);
			SetState(StateId.Talk);
		}

		private void StateTalk()
		{
			// The talk view runs its own Update each frame; only its close button is checked here.
			_friendTalk.Update();
			if (_friendTalk.GetPushedFlagCloseButton())
			{
				SoundManager.PlaySE(1001);
				// The talk view is destroyed and dropped on close, so the next OpenTalk builds a
				// new one.
				_friendTalk.SetActiveChatInputBar(false);
				_friendTalk.Destroy();
				_friendTalk = null;
				// 直接開いたトーク(フィールドから)は閉じたら終わる
				if (_talkFromList)
				{
					_talkFromList = false;
					OpenList();
				}
				else
				{
					SetState(StateId.Release);
				}
			}
		}

		private void StateRemoveConfirm()
		{
			int result = _uiPopup.getResult();
			// NONE means the popup is still waiting; the popup is destroyed as soon as any answer
			// is read.
			if (result == UIPopupWindow.NONE)
			{
				return;
			}
			_uiPopup.setDestroyImmediately();
			_uiPopup = null;
			if (result == UIPopupWindow.YES)
			{
				// Yes sends the removal request with the selected friend's ids. The connecting
				// icon stays up until a result event arrives in WaitRemove.
				_fieldContext.connectingIcon.Show();
				_fieldContext.sendBuffer.SendFriendRemove(_selectedFriend.FriendID, _selectedFriend.PartnerID);
				SetState(StateId.WaitRemove);
			}
			else
			{
				_uiObserver.setEnableControl(true);
				SetState(StateId.List);
			}
		}

		private void ShowAlert(int messageNo)
		{
			_uiPopup = UIPopupWindow.createNewPopupWindowWithOK(
				_message.friendListMenuMessage.GetMessage(FriendListMenuMsgNo.FRIEND_LIST_MENU_MSG_REMOVE_FRIEND_TITLE),
				TextUtil.Replace(_message.friendListMenuMessage.GetMessage(messageNo), _selectedFriend.Name),
				_message.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_OK));
			UIGlobal.uiManager.instantiateAndAdd(_uiPopup);
			SetState(StateId.Alert);
		}

		private void StateAlert()
		{
			if (_uiPopup.getResult() == UIPopupWindow.NONE)
			{
				return;
			}
			_uiPopup.setDestroyImmediately();
			_uiPopup = null;
			// The list is rebuilt after the alert, so a removed friend disappears because
			// UpdateFriend drops entries in the Refused state.
			CreateList();
			_uiObserver.setEnableControl(true);
			SetState(StateId.List);
		}

		// フレンド解除の成立(相手との関係が拒否状態になった)
		public void OnRecvFriendDifferenceEventForRefused(FriendDifferenceEvent packet)
		{
			// Events arriving outside WaitRemove are ignored, so only a pending removal request
			// gets an answer.
			if (_state != StateId.WaitRemove)
			{
				return;
			}
			_fieldContext.connectingIcon.Hide();
			if (packet.Response == FriendResponse.Success)
			{
				// On success, the friend data in the event is merged into the user data before the
				// alert, and the list rebuilt after the alert reflects it.
				_userData.friendListData.UpdateFriend(packet.Friend);
				ShowAlert(FriendListMenuMsgNo.FRIEND_LIST_MENU_MSG_REMOVE_SUCCESS);
			}
			else
			{
				ShowAlert(FriendListMenuMsgNo.FRIEND_LIST_MENU_MSG_REMOVE_FAILED);
			}
		}

		// フレンド解除の失敗
		public void OnRecvFriendRefusalEventForRelation(FriendRefusalEvent packet)
		{
			if (_state != StateId.WaitRemove)
			{
				return;
			}
			_fieldContext.connectingIcon.Hide();
			ShowAlert(FriendListMenuMsgNo.FRIEND_LIST_MENU_MSG_REMOVE_FAILED);
		}

		public void OnRecvFriendRefusalEventForTalk(FriendRefusalEvent packet)
		{
			// Talk results are forwarded only while a talk view exists; otherwise the event is
			// dropped.
			if (_friendTalk != null)
			{
				_friendTalk.OnTalkFail(packet.FriendId, packet.Response);
			}
		}

		public void OnRecvFriendRefusalEventForPastLog(FriendRefusalEvent packet)
		{
			if (_friendTalk != null)
			{
				_friendTalk.OnPastLogReqFail(packet.FriendId, packet.Response);
			}
		}

		public void OnRecvFriendRefusalEventForUnreadLog(FriendRefusalEvent packet)
		{
			if (_friendTalk != null)
			{
				_friendTalk.OnUnreadLogReqFail(packet.FriendId, packet.Response);
			}
		}

		public void OnRecvFriendTalkListEvent(FriendTalkListEvent packet)
		{
			if (_friendTalk != null)
			{
				_friendTalk.OnRecieveTalkMsgList(packet.TalkList);
			}
		}

		private void Release()
		{
			// Release can run more than once, from the Release state and from Destroy, because
			// each object is set to null after it is destroyed.
			if (_uiPopup != null)
			{
				_uiPopup.setDestroyImmediately();
				_uiPopup = null;
			}
			if (_friendTalk != null)
			{
				_friendTalk.Destroy();
				_friendTalk = null;
			}
			if (_listMenu != null)
			{
				_listMenu.Destroy();
				_listMenu = null;
			}
			if (_animObject != null)
			{
				_animObject.Destroy();
				_animObject = null;
			}
			if (_uiObserver != null)
			{
				_uiObserver.setDestroyImmediately();
				_uiObserver = null;
			}
		}
	}
}
