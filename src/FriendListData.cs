/*
 * Keeps the player's friend entries as FriendListDataElement objects matched by FriendId. SetList
 * replaces them all and UpdateFriend merges one change. Lookups, unread counts and the sorted UI
 * list all read this same list.
 */
using System.Collections.Generic;

namespace Briletro
{
	/// <summary>
	/// 自分のフレンド(フォロー・フォロワー含む)一覧。FriendCollectionEvent で丸ごと、FriendDifferenceEvent で1件ずつ更新する。
	/// </summary>
	public class FriendListData
	{
		public List<FriendListDataElement> friendList = new List<FriendListDataElement>();

		// 一覧の入れ替え
		public void SetList(FriendParameter[] list)
		{
			// The list is cleared first, so a null input leaves it empty rather than stale.
			friendList.Clear();
			if (list == null)
			{
				return;
			}
			for (int i = 0; i < list.Length; i++)
			{
				friendList.Add(new FriendListDataElement(list[i]));
			}
		}

		// 1件の追加・更新。拒否状態になった相手は一覧から外す
		public void UpdateFriend(FriendParameter param)
		{
			int index = friendList.FindIndex(e => e.Param.BaseParam.FriendId == param.BaseParam.FriendId);
			if (param.BaseParam.State == FriendState.Refused)
			{
				if (index >= 0)
				{
					friendList.RemoveAt(index);
				}
				return;
			}
			if (index >= 0)
			{
				// The element is rebuilt from param, so its local UnReadNum is reset to the count
				// in param.
				friendList[index] = new FriendListDataElement(param);
			}
			else
			{
				friendList.Add(new FriendListDataElement(param));
			}
		}

		public void RemoveFriend(int friendId)
		{
			friendList.RemoveAll(e => e.Param.BaseParam.FriendId == friendId);
		}

		public FriendListDataElement GetByFriendId(int friendId)
		{
			return friendList.Find(e => e.Param.BaseParam.FriendId == friendId);
		}

		public FriendListDataElement GetByPartnerId(int partnerId)
		{
			// Find returns the first element with that PartnerId, or null when none matches.
			return friendList.Find(e => e.Param.BaseParam.PartnerId == partnerId);
		}

		// 相互フレンドか(キャラクターIDで)
		public bool IsFriend(int partnerId)
		{
			FriendListDataElement element = GetByPartnerId(partnerId);
			return element != null && element.Param.BaseParam.State == FriendState.Friend;
		}

		public void SetUnreadNum(int friendId, int num)
		{
			FriendListDataElement element = GetByFriendId(friendId);
			if (element != null)
			{
				element.UnReadNum = num;
			}
		}

		public int GetTotalUnreadNum()
		{
			int total = 0;
			for (int i = 0; i < friendList.Count; i++)
			{
				total += friendList[i].UnReadNum;
			}
			return total;
		}

		// 表示用データ(指定の並び順)
		public List<UIFriendListData> CreateUIList(long diff, FriendListSortType sortType)
		{
			// diff is passed into each UIFriendListData. Any sort type other than LastMsgDateDesc
			// falls back to SortCompareByInOutDateDesc.
			List<UIFriendListData> list = new List<UIFriendListData>();
			for (int i = 0; i < friendList.Count; i++)
			{
				list.Add(new UIFriendListData(friendList[i], diff));
			}
			if (sortType == FriendListSortType.LastMsgDateDesc)
			{
				list.Sort(UIFriendListSort.SortCompareByLastMsgDateDesc);
			}
			else
			{
				list.Sort(UIFriendListSort.SortCompareByInOutDateDesc);
			}
			return list;
		}
	}
}
