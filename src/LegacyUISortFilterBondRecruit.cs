/*
 * Wraps one LegacyUISortFilterPopup that offers a sort order for either the bond recruit list or
 * the bond applicant list. Each Create method reinitialises the popup with the shared title and
 * two entries taken from its own message table. _sortFilterType records which set is loaded, so
 * switching between the two rebuilds the list while repeating the same call is skipped. The other
 * methods forward to the popup, and Open refreshes the item list before the open animation.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Briletro
{
	public class LegacyUISortFilterBondRecruit
	{
		private enum SortFilterType
		{
			None,
			BondRecruit,
			BondApplicant,
		}
		
		FieldMessageResource _message;
		
		LegacyUISortFilterPopup _popup;
		
	    /// <summary>
	    /// Set only by the two Create methods, and None until the first of them runs.
	    /// </summary>
	    SortFilterType _sortFilterType;
		
		public LegacyUISortFilterBondRecruit( SortFilterTypeCategory type, UICanvas uiCanvas, FieldMessageResource message, LegacyUICreator uiCreator )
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
			
			_message = null;
		}
		
		public void Update()
		{
			_popup.Update();
		}
		
		public LegacyUIPopupWindow.PushedButtonType GetPushedButtonType() { return _popup.GetPushedButtonType(); }
		
		public void Open()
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
		
		public void CreateBondRecruitSortText()
		{
			if(_sortFilterType == SortFilterType.BondRecruit) return;
			_sortFilterType = SortFilterType.BondRecruit;
			_popup.InitSortFilter( _message.fieldMessage.GetMessage(601) );
			Message msg = _message.noticeBoardRecruitBondMessage;
			// Both sets tag the first entry 1 and the second 0, so a tag passed to
			// SetSelectedIndexByTag selects the matching position in either list.
			_popup.AddSortFilter( 1, msg.GetMessage( 10 ) ); // 新着順
			_popup.AddSortFilter( 0, msg.GetMessage( 11 ) ); // ランダム
		}
		
		public void CreateBondApplicantSortText()
		{
			if(_sortFilterType == SortFilterType.BondApplicant) return;
			_sortFilterType = SortFilterType.BondApplicant;
			_popup.InitSortFilter( _message.fieldMessage.GetMessage(601) );
			Message msg = _message.bondMenuMessage;
			_popup.AddSortFilter( 1, msg.GetMessage( 3013 ) ); // 新着順
			_popup.AddSortFilter( 0, msg.GetMessage( 3014 ) ); // ランダム
		}
	}
}
