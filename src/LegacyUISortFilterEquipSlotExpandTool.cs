/*
 * Wraps one LegacyUISortFilterPopup for slot expansion tools that can hold either a sort list or a
 * colour filter list. _sortFilterType records which list is loaded, so each Create method rebuilds
 * only on a switch. Filter entries carry a type and a group. The static IsSkipFilter takes a
 * selection, typically one read through GetFilterData, and decides for each tool whether to hide
 * it, asking IsSkipEquipSlotExpandToolFilter whether the tool's slotType fails a given colour.
 * SetFilterData writes a saved selection back into the popup.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Briletro
{
	public class LegacyUISortFilterEquipSlotExpandTool
	{
		private enum SortFilterType
		{
			None,
			EquipSlotExpandToolSort,
			EquipSlotExpandToolFilter
		}
		
		/// <summary>
		/// These are the groups a filter entry can belong to. Max is the loop bound in
		/// IsSkipFilter, so any new group must be declared before it.
		/// </summary>
		private enum FilterGroup
		{
			SlotType,
			Max
		}
	
		private FieldMessageResource _message;
		
		LegacyUISortFilterPopup _popup;

		/// <summary>
		/// Starts at None, so the first call to either Create method always fills the popup.
		/// </summary>
		SortFilterType _sortFilterType;
		
		public LegacyUISortFilterEquipSlotExpandTool( SortFilterTypeCategory type, UICanvas uiCanvas, FieldMessageResource message, LegacyUICreator uiCreator )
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
			_popup.SetEnabled(b);
		}
		
		public void RestoreSelectedIndex()
		{
			_popup.RestoreSelectedIndex();
		}
		
		public SortFilterTypeData[] GetFilterData()
		{
			return _popup.GetSelectDataArray();
		}
		
		public void SetFilterData( SortFilterTypeData[] list )
		{
			_popup.SetSelectList(list);
		}
		
		public int GetSelectedType()
		{
			return _popup.GetSelectedType();
		}
		
		public void SetSelectedIndexByTag( int tag )
		{
			_popup.SetSelectedIndexByTag( tag );
		}
		
		public void CreateEquipSlotExpandToolFilterText()
		{
			if(_sortFilterType == SortFilterType.EquipSlotExpandToolFilter) return;
			_sortFilterType = SortFilterType.EquipSlotExpandToolFilter;
			_popup.InitSortFilter( _message.fieldMessage.GetMessage(603) );
			_popup.AddAllSelectAndAllDeselect();
			
			Message msg = _message.equipSlotMenuMessage;
			// The four colour entries all use the SlotType group, so a tool matching any one of
			// them passes that group.
			_popup.AddSortFilter( (int)EquipSlotExpandToolFilterType.Red, (int)FilterGroup.SlotType, msg.GetMessage( 4 ), true );
			_popup.AddSortFilter( (int)EquipSlotExpandToolFilterType.Blue, (int)FilterGroup.SlotType, msg.GetMessage( 5 ) );
			_popup.AddSortFilter( (int)EquipSlotExpandToolFilterType.Yellow, (int)FilterGroup.SlotType, msg.GetMessage( 6 ) );
			_popup.AddSortFilter( (int)EquipSlotExpandToolFilterType.Green, (int)FilterGroup.SlotType, msg.GetMessage( 7 ) );
		}
		
		public void CreateEquipSlotExpandToolSortText()
		{
			// The sort list reuses the EquipSlotCoreSortType tags and the same message numbers as
			// the core sort list, so tags read back through GetSelectedType are
			// EquipSlotCoreSortType values.
			if(_sortFilterType == SortFilterType.EquipSlotExpandToolSort) return;
			_sortFilterType = SortFilterType.EquipSlotExpandToolSort;
			_popup.InitSortFilter( _message.fieldMessage.GetMessage(601) );
			Message msg = _message.fieldMessage;
			//コア：新しい順
			_popup.AddSortFilter( (int)EquipSlotCoreSortType.ObatinedDesc, msg.GetMessage(5801) );
			//コア：古い順
			_popup.AddSortFilter( (int)EquipSlotCoreSortType.ObatinedAsc, msg.GetMessage(5802) );
			//レベル高い順
			_popup.AddSortFilter( (int)EquipSlotCoreSortType.LevelDesc, msg.GetMessage(5805) );
			//レベル低い順
			_popup.AddSortFilter( (int)EquipSlotCoreSortType.LevelAsc, msg.GetMessage(5806) );
		}
		
		/// <summary>
		/// Returns true when the tool should be hidden. An empty selection hides nothing. Within a
		/// group that has selected entries, the tool is hidden only if it fails all of them.
		/// Example: with only Yellow selected, a Red tool gives true for that entry, finish stays
		/// true, and the tool is hidden. A Yellow tool gives false and is kept.
		/// </summary>
		public static bool IsSkipFilter( EquipSlotExpandToolData equipSlotExpandToolData, SortFilterTypeData[] filterList )
		{
			if( filterList.Length == 0 )
			{
				return false;
			}
			else
			{
				SortFilterTypeData[] filters = filterList;
				bool isSkip = false;
				int groupCount = (int)FilterGroup.Max; // ここも拡張が必要だったらenumを増やす
				
				for( int i = 0; i < groupCount; ++i )
				{
					bool finish = true;
					bool selected = false;
					
					for( int j = 0; j < filters.Length; ++j )
					{
						SortFilterTypeData filter = filters[j];
						if( filter.group != i ) continue; //グループが違ったら抜ける
						
						selected = true;
						// finish holds the result for the last entry tested. The break on false
						// means true survives only if every entry in the group rejected the tool.
						finish = IsSkipEquipSlotExpandToolFilter( (EquipSlotExpandToolFilterType)filter.type, equipSlotExpandToolData );
						
						if( finish == false ) break;
					}
					
					// A group with nothing selected must not hide anything, so its leftover true
					// is cleared here.
					if( selected == false ) finish = false;
					
					if( finish == true )
					{
						isSkip = true;
						break;
					}
				}
				
				return isSkip;
			}
		}
		
		// 引数のフィルター条件から、このデータが表示できるかどうかの判定
		public static  bool IsSkipEquipSlotExpandToolFilter( EquipSlotExpandToolFilterType filterType, EquipSlotExpandToolData equipSlotExpandToolData )
		{
			// この条件がtrueだったらリストに追加されない
			bool isSkip = false;
			// スロットの種類で判定
			if(filterType == EquipSlotExpandToolFilterType.Red)
			{
				if(equipSlotExpandToolData.slotType != ItemSlotType.Red)
				{
					isSkip = true;
				}
			}
			else if(filterType == EquipSlotExpandToolFilterType.Blue)
			{
				if(equipSlotExpandToolData.slotType != ItemSlotType.Blue)
				{
					isSkip = true;
				}
			}
			else if(filterType == EquipSlotExpandToolFilterType.Yellow)
			{
				if(equipSlotExpandToolData.slotType != ItemSlotType.Yellow)
				{
					isSkip = true;
				}
			}
			else if(filterType == EquipSlotExpandToolFilterType.Green)
			{
				if(equipSlotExpandToolData.slotType != ItemSlotType.Green)
				{
					isSkip = true;
				}
			}
			else if(filterType == EquipSlotExpandToolFilterType.White)
			{
				if(equipSlotExpandToolData.slotType != ItemSlotType.White)
				{
					isSkip = true;
				}
			}
			
			// Filter types that match no branch leave isSkip false, so the tool stays visible.
			return isSkip;
		}
	}
}
