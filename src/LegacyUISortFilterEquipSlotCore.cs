/*
 * Wraps one LegacyUISortFilterPopup for equipment slot cores that can hold either a sort list or a
 * colour filter list. _sortFilterType records which list is loaded, so each Create method rebuilds
 * only when switching. Filter entries carry both a type and a group. The static IsSkipFilter takes
 * a selection, such as one read through GetFilterData, and decides for each core whether to hide
 * it, delegating each colour test to IsSkipEquipCoreFilter. SetFilterData pushes a saved selection
 * back into the popup.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Briletro
{
	public class LegacyUISortFilterEquipSlotCore
	{
		private enum SortFilterType
		{
			None,
			EquipSlotCoreSort,
			EquipSlotCoreFilter
		}
	
		/// <summary>
		/// These are the groups a filter entry can belong to. Max is the group count IsSkipFilter
		/// loops over, so any new group must come before Max.
		/// </summary>
		private enum FilterGroup
		{
			SlotType,
			Max
		}
		
		private FieldMessageResource _message;
		
		LegacyUISortFilterPopup _popup;
		
		/// <summary>
		/// None until a Create method runs, so the first call to either method always builds its
		/// list.
		/// </summary>
		SortFilterType _sortFilterType;
		
		public LegacyUISortFilterEquipSlotCore( SortFilterTypeCategory type, UICanvas uiCanvas, FieldMessageResource message, LegacyUICreator uiCreator )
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
		
		public void CreateEquipSlotCoreFilterText()
		{
			if(_sortFilterType == SortFilterType.EquipSlotCoreFilter) return;
			_sortFilterType = SortFilterType.EquipSlotCoreFilter;
			_popup.InitSortFilter( _message.fieldMessage.GetMessage(603) );
			_popup.AddAllSelectAndAllDeselect();
			
			Message msg = _message.equipSlotMenuMessage;
			// All four colour entries share the SlotType group, so IsSkipFilter treats them as
			// alternatives where any one match keeps a core.
			_popup.AddSortFilter( (int)EquipSlotCoreFilterType.Red, (int)FilterGroup.SlotType, msg.GetMessage( 4 ), true );
			_popup.AddSortFilter( (int)EquipSlotCoreFilterType.Blue, (int)FilterGroup.SlotType, msg.GetMessage( 5 ) );
			_popup.AddSortFilter( (int)EquipSlotCoreFilterType.Yellow, (int)FilterGroup.SlotType, msg.GetMessage( 6 ) );
			_popup.AddSortFilter( (int)EquipSlotCoreFilterType.Green, (int)FilterGroup.SlotType, msg.GetMessage( 7 ) );
		}
		
		public void CreateEquipSlotCoreSortText()
		{
			if(_sortFilterType == SortFilterType.EquipSlotCoreSort) return;
			_sortFilterType = SortFilterType.EquipSlotCoreSort;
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
		/// Returns true when the core should be hidden. An empty selection hides nothing. For each
		/// group with at least one selected entry, the core is hidden if it fails every entry in
		/// that group. Example: with Red and Blue selected, a Blue core fails Red, passes Blue, and
		/// is kept, while a Green core fails both and is hidden.
		/// </summary>
		public static bool IsSkipFilter( EquipCoreData equipCoreData, SortFilterTypeData[] filterList )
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
						// Because the inner loop breaks on false, finish stays true only when
						// every selected entry in the group rejected the core.
						finish = IsSkipEquipCoreFilter( (EquipSlotCoreFilterType)filter.type, equipCoreData );
						
						if( finish == false ) break;
					}
					
					// Without this reset, a group with no selected entries would keep finish at
					// true and hide every core.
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
		public static  bool IsSkipEquipCoreFilter( EquipSlotCoreFilterType filterType, EquipCoreData equipCoreData )
		{
			// この条件がtrueだったらリストに追加されない
			bool isSkip = false;
			// スロットの種類で判定
			if(filterType == EquipSlotCoreFilterType.Red)
			{
				if(equipCoreData.slotType != ItemSlotType.Red)
				{
					isSkip = true;
				}
			}
			else if(filterType == EquipSlotCoreFilterType.Blue)
			{
				if(equipCoreData.slotType != ItemSlotType.Blue)
				{
					isSkip = true;
				}
			}
			else if(filterType == EquipSlotCoreFilterType.Yellow)
			{
				if(equipCoreData.slotType != ItemSlotType.Yellow)
				{
					isSkip = true;
				}
			}
			else if(filterType == EquipSlotCoreFilterType.Green)
			{
				if(equipCoreData.slotType != ItemSlotType.Green)
				{
					isSkip = true;
				}
			}
			else if(filterType == EquipSlotCoreFilterType.White)
			{
				if(equipCoreData.slotType != ItemSlotType.White)
				{
					isSkip = true;
				}
			}
			
			// A filter type that matches none of the branches leaves isSkip false, so the core is
			// shown.
			return isSkip;
		}
	}
}
