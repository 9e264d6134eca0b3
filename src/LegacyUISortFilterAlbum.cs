/*
 * Wraps one LegacyUISortFilterPopup that offers the album screen's sort choices. The constructor
 * builds the popup and CreateAlbumSortText fills it with a title and two tagged entries. Open
 * refreshes the item list before starting the open animation, and the other methods pass straight
 * through to the popup.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Briletro
{
	public class LegacyUISortFilterAlbum
	{
		private enum SortFilterType
		{
			None,
			AlbumSort,
		}
		
		FieldMessageResource _message;
		
		LegacyUISortFilterPopup _popup;
		
	    /// <summary>
	    /// Records which entry set the popup holds. It starts at None, so the first
	    /// CreateAlbumSortText call always builds the list.
	    /// </summary>
	    SortFilterType _sortFilterType;
		
		public LegacyUISortFilterAlbum( SortFilterTypeCategory type, UICanvas uiCanvas, FieldMessageResource message, LegacyUICreator uiCreator )
		{
			_message = message;
			_popup = new LegacyUISortFilterPopup( type, uiCanvas, message, uiCreator);
		}
		
		public void Destroy()
		{
			if (null != _popup)
			{
				_popup.Destroy();
				_popup = null;
			}
			
			if (null != _message)
			{
				_message = null;
			}
		}
		
		public void Update()
		{
			_popup.Update();
		}

		public LegacyUIPopupWindow.PushedButtonType GetPushedButtonType() { return _popup.GetPushedButtonType(); }
		
		public void Open()
		{
			// The item list is refreshed before the animation starts, so the popup opens showing
			// its current entries.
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
			_popup.SetEnabled( b );
		}
		
		public void RestoreSelectedIndex()
		{
			_popup.RestoreSelectedIndex();
		}
		
		public int GetSelectedType()
		{
			return _popup.GetSelectedType();
		}
		
		public void SetSelectedIndexByTag( int tag )
		{
			_popup.SetSelectedIndexByTag( tag );
		}

		// アルバム：ソート
		public void CreateAlbumSortText()
		{
			// Returns early when the album sort set is already loaded, so repeated calls do no
			// further work.
			if(_sortFilterType == SortFilterType.AlbumSort) return;
			_sortFilterType = SortFilterType.AlbumSort;
			_popup.InitSortFilter( _message.fieldMessage.GetMessage(601) );
			Message msg = _message.albumMenuMessage;
			// Each entry is tagged with its AlbumMapSortFilterType value cast to int, and
			// SetSelectedIndexByTag matches against that tag.
			_popup.AddSortFilter( (int)AlbumMapSortFilterType.GetDate, msg.GetMessage( 2101 ) );
			_popup.AddSortFilter( (int)AlbumMapSortFilterType.IllustId, msg.GetMessage( 2102 ) );
		}
	}
}
