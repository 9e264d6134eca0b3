/*
 * Builds a hidden, left-sliding friend list window with filter and sort buttons and a list menu;
 * LocateObjects places it and StartOpenAnimation shows it. Update must run each frame: it drives
 * the list menu, reports the end of the opening animation once, and forwards filter and sort
 * pushes to their callbacks. UpdateList rebuilds _listData from the user's friend data, filtered
 * and sorted. Each list item's id is its index into _listData, which is how OnPointerUpFriend maps
 * a tap back to the friend. Follow, unfollow and block only send requests, so the list changes
 * only when UpdateList runs again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// 交流メニューのフレンド一覧(CommunityFriendListMain)。ユーザーデータのフレンドを絞り込みと並び順で並べ、
	/// 名前を押すとその相手を伝える。下部にフィルタ・ソートボタン。フォロー・解除・ブロックはサーバーへ送る
	/// </summary>
	public class LegacyUICommunityFriendItemList
	{
		public delegate void OnAnimationEndCallBack(bool b);
		public delegate void OnPointerUpCallBack(UICommunityFriendListData data);
		public delegate void OnPointerUpSortFiolterButtonCallBack();

		private const int ButtonIndexFilter = 0;
		private const int ButtonIndexSort = 1;
		private const int ButtonIndexMax = 2;
		private const float WindowWidth = 480f;
		private const float WindowHeight = 636f;

		public OnAnimationEndCallBack animationEndCallBack;
		public OnPointerUpCallBack pointerUpCallBack;
		public OnPointerUpSortFiolterButtonCallBack pointerUpSortButtonCallBack;
		public OnPointerUpSortFiolterButtonCallBack pointerUpFilterButtonCallBack;

		private UICanvas _uiCanvas;
		private FieldContext _fieldContext;
		private FieldMessageResource _message;
		private SaveData _saveData;
		private UserData _userData;
		private LegacyUIAnimationObjectNew _animObject;
		private LegacyUIMenuWindow _window;
		private UISimpleButtonListMenu _listMenu;
		/// <summary>
		/// Index i here is the item id given to the list menu; it stays valid only until the next
		/// UpdateList.
		/// </summary>
		private List<UICommunityFriendListData> _listData = new List<UICommunityFriendListData>();
		private CommunityFirendSortFilterType _sortType;
		private SortFilterTypeData[] _filterList;
		/// <summary>
		/// Set by StartOpenAnimation and cleared by Update when the animation stops or by
		/// StartCloseAnimation, so the end callback fires once per open.
		/// </summary>
		private bool _opening;

		public LegacyUICommunityFriendItemList(UICanvas uiCanvas, FieldContext fieldContext, FieldMessageResource message, SaveData saveData, UserData userData, LegacyUICreator uiCreator)
		{
			_uiCanvas = uiCanvas;
			_fieldContext = fieldContext;
			_message = message;
			_saveData = saveData;
			_userData = userData;
			// The sort order is restored from save data; SetSortType writes it back.
			_sortType = (CommunityFirendSortFilterType)saveData.friendListSortType;
			// 初めは3つのタブすべて(絞り込みなし)
			_filterList = new SortFilterTypeData[3];
			// Entry i gets type i (0, 1, 2), so every tab starts selected and nothing is filtered
			// out.
			for (int i = 0; i < _filterList.Length; i++)
			{
				_filterList[i] = new SortFilterTypeData();
				_filterList[i].type = i;
			}
			_animObject = new LegacyUIAnimationObjectNew(uiCanvas.canvasTransform, "CommunityFriendList");
			_animObject.SetAnimationType(LegacyUIAnimationObjectNew.AnimationType.SlideInFromLeft);
			_animObject.SetAnchor(RectTransformAnchor.MiddleCenter);
			_animObject.SetSize(WindowWidth, WindowHeight);
			_animObject.SetActive(false);
			// Parented to the animated object so the window slides with it.
			_window = new LegacyUIMenuWindow(_animObject.GetTransform(), uiCreator);
			_window.SetSize(WindowWidth, WindowHeight);
			_window.SetTitle(message.friendListMenuMessage.GetMessage(FriendListMenuMsgNo.FRIEND_LIST_MENU_MSG_LIST_TITLE));
			_window.CreateButtons(ButtonIndexMax);
			_window.SetButton(ButtonIndexFilter, LegacyUIMenuWindow.ButtonType.Normal, message.fieldMessage.GetMessage(604));
			_window.SetButtonSize(ButtonIndexFilter, 152f);
			// Buttons 152 wide centred at -80 and 80 span -156..-4 and 4..156, leaving an 8-unit
			// gap.
			_window.SetButtonPosition(ButtonIndexFilter, -80f);
			_window.SetButton(ButtonIndexSort, LegacyUIMenuWindow.ButtonType.Normal, message.fieldMessage.GetMessage(602));
			_window.SetButtonSize(ButtonIndexSort, 152f);
			_window.SetButtonPosition(ButtonIndexSort, 80f);
			_listMenu = new UISimpleButtonListMenu(_animObject.GetTransform(), uiCreator);
			_listMenu.pointerUpCallBack = OnPointerUpFriend;
		}

		public void Destroy()
		{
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
		}

		/// <summary>開くアニメーションが終わったら animationEndCallBack(true) で操作を戻させる</summary>
		public void Update()
		{
			_listMenu.Update();
			// Fires when opening was requested and the animation has stopped, then clears the flag
			// so it does not fire again.
			if (_opening && !_animObject.IsAnimation())
			{
				_opening = false;
				if (animationEndCallBack != null) animationEndCallBack(true);
			}
			// When both buttons report a push in the same frame, only the filter callback runs.
			if (_window.GetButton(ButtonIndexFilter).GetPushedFlag())
			{
				SoundManager.PlaySE(1004);
				if (pointerUpFilterButtonCallBack != null) pointerUpFilterButtonCallBack();
			}
			else if (_window.GetButton(ButtonIndexSort).GetPushedFlag())
			{
				SoundManager.PlaySE(1004);
				if (pointerUpSortButtonCallBack != null) pointerUpSortButtonCallBack();
			}
		}

		/// <summary>
		/// ユーザーデータから並べ直す。日付の並びは UICommunityFriendListSort、レベル順はレベルを持たないので入退場順
		/// </summary>
		public void UpdateList()
		{
			DateTime curTime = ServerTime.ServerTimeToLocalTime(_fieldContext.serverDateTime);
			DateTime utcTime = ServerTime.ServerTimeToUtcTime(_fieldContext.serverDateTime);
			// One offset is computed for the whole list and passed to every entry.
			long diff = TimeUtil.GetUtcTimeOffset(curTime, utcTime);
			_listData.Clear();
			List<FriendListDataElement> friends = _userData.friendListData.friendList;
			for (int i = 0; i < friends.Count; i++)
			{
				UICommunityFriendListData data = new UICommunityFriendListData(friends[i], diff);
				// IsSkipFilter returning true excludes the friend.
				if (!LegacyUISortFilterCommunityFriend.IsSkipFilter(data, _filterList))
				{
					_listData.Add(data);
				}
			}
			// Every sort type other than LastMsgDateDesc falls back to the in/out date order.
			if (_sortType == CommunityFirendSortFilterType.LastMsgDateDesc)
			{
				_listData.Sort(UICommunityFriendListSort.SortCompareByLastMsgDateDesc);
			}
			else
			{
				_listData.Sort(UICommunityFriendListSort.SortCompareByInOutDateDesc);
			}
			_listMenu.ClearData();
			for (int i = 0; i < _listData.Count; i++)
			{
				// Passing i as the id lets OnPointerUpFriend index _listData directly.
				_listMenu.AddData(i, _listData[i].Name);
			}
			_listMenu.CreateList();
			// The empty message appears when no friend passes the filters, including when there
			// are no friends at all.
			_window.SetBottomText(_listData.Count == 0 ? _message.friendListMenuMessage.GetMessage(FriendListMenuMsgNo.FRIEND_LIST_MENU_MSG_LIST_EMPTY) : "");
		}

		public void UpdateFriendList()
		{
			UpdateList();
		}

		// フォローされている相手をフォローし返す
		public void FollowFromFriendList(int partnerId)
		{
			_fieldContext.sendBuffer.SendFriendAttract(partnerId);
		}

		public void UnFollow(int partnerId)
		{
			FriendListDataElement element = _userData.friendListData.GetByPartnerId(partnerId);
			// An unknown partner sends nothing.
			if (element != null)
			{
				_fieldContext.sendBuffer.SendFriendRemove(element.Param.BaseParam.FriendId, partnerId);
			}
		}

		public void Block(int partnerId)
		{
			_fieldContext.sendBuffer.SendBlock(partnerId);
		}

		// トークを開いた相手の未読を0にする
		public void SetAllReadByPartnerId(int partnerId)
		{
			FriendListDataElement element = _userData.friendListData.GetByPartnerId(partnerId);
			if (element != null)
			{
				// The user data entry and the cached list entry are both zeroed, so the counts
				// agree without a rebuild.
				element.UnReadNum = 0;
			}
			for (int i = 0; i < _listData.Count; i++)
			{
				if (_listData[i].PartnerID == partnerId) _listData[i].UnReadMsgNum = 0;
			}
		}

		public void SetSortType(CommunityFirendSortFilterType sortType)
		{
			_sortType = sortType;
			// Only these two types are saved; any other type applies only until the next restore
			// from save data.
			if (sortType == CommunityFirendSortFilterType.InOutDateDesc || sortType == CommunityFirendSortFilterType.LastMsgDateDesc)
			{
				_saveData.friendListSortType = (FriendListSortType)sortType;
			}
		}

		public CommunityFirendSortFilterType GetSortType() { return _sortType; }
		/// <summary>
		/// The array is kept as given, not copied, and takes effect at the next UpdateList.
		/// </summary>
		public void SetFilterData(SortFilterTypeData[] filterList) { _filterList = filterList; }
		public SortFilterTypeData[] GetFilterData() { return _filterList; }

		public void SetEnableControl(bool b)
		{
			_listMenu.SetEnableControl(b);
			_window.SetEnableControl(b);
		}

		// 左端に寄せる(トークと同じ位置)
		public void LocateObjects()
		{
			// The window centre sits 388 right of the canvas left edge.
			_animObject.SetPosition(_uiCanvas.getCoords().getLeftX() + 388f, 0f);
			_listMenu.SetPosition(0f, -40f);
		}

		public void StartOpenAnimation()
		{
			_animObject.SetActive(true);
			_animObject.StartOpenAnimation();
			_listMenu.SetActive(true);
			_opening = true;
		}

		public void StartCloseAnimation()
		{
			_animObject.StartCloseAnimation();
			_listMenu.SetActive(false);
			// Clearing the flag means a close that interrupts opening never reports the end of the
			// opening animation.
			_opening = false;
		}

		private void OnPointerUpFriend(UISystemMenuItemData data)
		{
			// Ids outside the current list are ignored.
			if (data.itemType < 0 || data.itemType >= _listData.Count) return;
			if (pointerUpCallBack != null) pointerUpCallBack(_listData[data.itemType]);
		}
	}
}
