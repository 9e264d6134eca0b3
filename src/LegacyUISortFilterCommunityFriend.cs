/*
 * Builds either a filter popup or a sort popup for the community friend list, replacing whichever
 * was built before. The OpenFilterMode overloads create a multi-select popup with friend, follow
 * and follower entries, then restore a given selection or select all. The OpenSortMode overloads
 * create a two-entry sort popup and can preselect an entry by tag. GetFilterData or GetSortData
 * reads back the choice, and the static IsSkipFilter applies a filter selection to one list row.
 * _popup stays null until an Open method runs.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Briletro
{
	public class LegacyUISortFilterCommunityFriend
	{
		UICanvas _uiCanvas;
		LegacyUICreator _uiCreator;
		FieldMessageResource _message;
		
		LegacyUISortFilterPopup _popup;
		
		public LegacyUISortFilterCommunityFriend( UICanvas uiCanvas, LegacyUICreator uiCreator, FieldMessageResource message )
		{
			_uiCanvas = uiCanvas;
			_uiCreator = uiCreator;
			_message = message;
		}
		
		public void Destroy()
		{
			if (null != _popup)
			{
				_popup.Destroy();
				_popup = null;
			}
		}
		
		public void Update()
		{
			_popup.Update();
		}
		
		public LegacyUIPopupWindow.PushedButtonType GetPushedButtonType() { return _popup.GetPushedButtonType(); }
		
		/** フィルターモードを開く */
		public void OpenFilterMode()
		{
			CreateFilterPopup();
			Open();
		}
		
		public void OpenFilterMode( SortFilterTypeData[] filterData )
		{
			CreateFilterPopup();
			// When no array is given, every entry is selected instead of keeping the defaults set
			// in CreateFilterPopup.
			if( filterData != null ) _popup.SetSelectList( filterData );
			else _popup.SelectAll();
			Open();
		}
		
		/** ソートモードを開く */
		public void OpenSortMode()
		{
			CreateSortPopup();
			Open();
		}
		
		public void OpenSortMode( CommunityFirendSortFilterType sortType )
		{
			CreateSortPopup();
			_popup.SetSelectedIndexByTag( (int)sortType );
			Open();
		}
		
		private void Open()
		{
			_popup.UpdateItemList();
			_popup.StartOpenAnimation();
		}
		
		public void Close()
		{
			_popup.StartCloseAnimation();
		}
		
		public bool IsActive()
		{
			return _popup.IsActive();
		}
		
		public void SetEnableControl( bool b )
		{
			_popup.SetEnabled(b);
		}
		
		public void RestoreSelectedIndex()
		{
			_popup.RestoreSelectedIndex();
		}
		
		// 選択中のフィルターを取得
		public SortFilterTypeData[] GetFilterData()
		{
			return _popup.GetSelectDataArray();
		}
		
		// 選択中のソートを取得
		public SortFilterTypeData GetSortData()
		{
			return _popup.GetSelectData();
		}
		
		/// <summary>
		/// Returns true when the row should be left out. With all three entries selected, nothing
		/// is skipped. Otherwise a row is kept only if its friendState matches the type of a
		/// selected entry. For example, a list holding only Follow skips a row whose state is
		/// Friend. An empty list skips every row.
		/// </summary>
		public static bool IsSkipFilter( UICommunityFriendListData data, SortFilterTypeData[] filterList )
		{
			
			// Three is the number of entries CreateFilterPopup adds, so this is the shortcut for
			// everything being selected.
			if( filterList.Length == 3 )
			{
				return false;
			}
			else
			{
				SortFilterTypeData[] filters = filterList;
				bool isSkip = true;
				
				for( int i = 0; i < filters.Length; ++i )
				{
					// The loop stops at the first selected entry that matches the row's state,
					// because one match is enough to keep the row.
					if( filterList[i].type == (int)UICommunityFriendListData.TabType.Friend )
					{
						if( data.friendState == FriendState.Friend )
						{
							isSkip = false;
							break;
						}
					}
					else if( filterList[i].type == (int)UICommunityFriendListData.TabType.Follow )
					{
						if( data.friendState == FriendState.Follow )
						{
							isSkip = false;
							break;
						}
					}
					else if( filterList[i].type == (int)UICommunityFriendListData.TabType.Follower )
					{
						if( data.friendState == FriendState.Follower )
						{
							isSkip = false;
							break;
						}
					}
				}
				
				return isSkip;
			}
		}
		
		private void CreateFilterPopup()
		{
			if( _popup != null )
			{
				_popup.Destroy();
				_popup = null;
			}
			
			_popup = new LegacyUISortFilterPopup( SortFilterTypeCategory.Filter, _uiCanvas, _message, _uiCreator );
			_popup.InitSortFilter( _message.fieldMessage.GetMessage(603) );
			_popup.AddAllSelectAndAllDeselect();
			
			// Entry tags are TabType values, the same values IsSkipFilter compares each row
			// against.
			_popup.AddSortFilter( (int)UICommunityFriendListData.TabType.Friend, _message.friendListMenuMessage.GetMessage( FriendListMenuMsgNo.FRIEND_LIST_MENU_MSG_LIST_FILTER_FRIEND ), true );
			_popup.AddSortFilter( (int)UICommunityFriendListData.TabType.Follow, _message.friendListMenuMessage.GetMessage( FriendListMenuMsgNo.FRIEND_LIST_MENU_MSG_LIST_FILTER_FOLLOW ) );
			_popup.AddSortFilter( (int)UICommunityFriendListData.TabType.Follower, _message.friendListMenuMessage.GetMessage( FriendListMenuMsgNo.FRIEND_LIST_MENU_MSG_LIST_FILTER_FOLLOWER ) );
		}
		
		private void CreateSortPopup()
		{
			if( _popup != null )
			{
				_popup.Destroy();
				_popup = null;
			}
			
			// Each rebuild creates a fresh sort-category popup, so a filter selection made earlier
			// does not carry into it.
			_popup = new LegacyUISortFilterPopup( SortFilterTypeCategory.Sort, _uiCanvas, _message, _uiCreator );
			_popup.InitSortFilter( _message.fieldMessage.GetMessage(601) );
			_popup.AddSortFilter( (int)CommunityFirendSortFilterType.LevelDescending, _message.friendListMenuMessage.GetMessage( FriendListMenuMsgNo.FRIEND_LIST_MENU_MSG_LIST_SORT_IN_OUT_DATE_DESC ) );
			_popup.AddSortFilter( (int)CommunityFirendSortFilterType.LevelAscending, _message.friendListMenuMessage.GetMessage( FriendListMenuMsgNo.FRIEND_LIST_MENU_MSG_LIST_SORT_LAST_MSG_DATE_DESC ) );
		}
	}
}
