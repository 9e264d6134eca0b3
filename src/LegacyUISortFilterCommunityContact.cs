/*
 * Builds the community contact list's sort popup on demand. OpenSortMode discards any previous
 * popup, creates a sort-category popup with two entries tagged 0 and 1, selects the entry whose
 * tag equals the given UserContactListSortType, then opens it. The canvas, creator and message
 * resource are kept from the constructor only for that rebuild. _popup is null until OpenSortMode
 * runs, so the forwarding methods need it called first.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Briletro
{
	public class LegacyUISortFilterCommunityContact
	{
		UICanvas _uiCanvas;
		LegacyUICreator _uiCreator;
		FieldMessageResource _message;
		
		LegacyUISortFilterPopup _popup;
		
		public LegacyUISortFilterCommunityContact( UICanvas uiCanvas, LegacyUICreator uiCreator, FieldMessageResource message )
		{
			_uiCanvas = uiCanvas;
			_uiCreator = uiCreator;
			_message = message;
		}
		
		public void Destroy()
		{
			if( _popup != null )
			{
				_popup.Destroy();
				_popup = null;
			}
		}
		
		public void Update()
		{
			_popup.Update();
		}
		
		public bool IsActive()
		{
			return _popup.IsActive();
		}
		
		public LegacyUIPopupWindow.PushedButtonType GetPushedButtonType()
		{
			return _popup.GetPushedButtonType();
		}
		
		public SortFilterTypeData GetSortData()
		{
			return _popup.GetSelectData();
		}
		
		public void SetEnableControl( bool b )
		{
			_popup.SetEnabled(b);
		}
		
		public void RestoreSelectedIndex()
		{
			_popup.RestoreSelectedIndex();
		}
		
		public void OpenSortMode( UserContactListSortType sortType )
		{
			CreateSortPopup();
			// Selection is applied only after CreateSortPopup has added the entries, because the
			// tag is matched against them.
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
		
		private void CreateSortPopup()
		{
			if( _popup != null )
			{
				// Destroying the old popup first leaves at most one popup alive per instance.
				_popup.Destroy();
				_popup = null;
			}
			
			_popup = new LegacyUISortFilterPopup( SortFilterTypeCategory.Sort, _uiCanvas, _message, _uiCreator );
			_popup.InitSortFilter( _message.fieldMessage.GetMessage(601) );
			_popup.AddSortFilter( 0, _message.friendListMenuMessage.GetMessage( FriendListMenuMsgNo.COMMUNITY_CONTACT_SORT_LAST_PLAY_TIME_DESC ) );
			_popup.AddSortFilter( 1, _message.friendListMenuMessage.GetMessage( FriendListMenuMsgNo.COMMUNITY_CONTACT_SORT_LAST_PLAY_TIME_ASC ) );
		}
	}
}
