/*
 * Builds and refreshes the row data for the ride list from the ride master records, the user's
 * ride list and the bag. InitDataList creates one UIRideListItemData per record that passes the
 * filter. UpdateDataList recomputes the existing rows in place. In both cases the type set with
 * SetListType decides which button each row gets.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Briletro
{
	public class UIRideDataList {
		
		public enum ListType {
			Ride = 0,
			LimitBreak,
			Skin,
		}
		
		/// <summary>
		/// Defaults to Ride until SetListType is called; changing it does not touch existing rows
		/// until the next Init or Update.
		/// </summary>
		private UIRideDataList.ListType listType;

		public List<UIRideListItemData> dataList = new List<UIRideListItemData>();

		/// <summary>
		/// Starts empty; SetFilterList replaces the array and GetFilterList hands back the field
		/// itself.
		/// </summary>
		private SortFilterTypeData[] filterList = new SortFilterTypeData[] {
		};

		public UIRideDataList () {
		}
		
		public void SetListType (UIRideDataList.ListType inListType)
		{
			listType = inListType;
		}
		
		public void InitDataList (MasterDatas masterDatas, SaveData saveData, UserData userData)
		{
			dataList.Clear();
			for (int i = 0; i < masterDatas.masterRideCharacterData.records.Length; i++) {
				RideCharacterData rideCharaData = masterDatas.masterRideCharacterData.records[i];
				
				UIRideListItemData itemData = CreateItemData(rideCharaData, masterDatas, userData);
				
				if (LegacyUISortFilterRide.IsSkipFilter(itemData.rideGrowth, itemData.hasRide, filterList)) {
					continue;
				}
				
				dataList.Add(itemData);
			}
		}
		
		/// <summary>
		/// Neither adds nor removes rows, so a ride whose filter result has changed keeps its
		/// current membership until InitDataList runs again.
		/// </summary>
		public void UpdateDataList (MasterDatas masterDatas, SaveData saveData, UserData userData)
		{
			for (int i = 0, count = dataList.Count; i < count; i++) {
				UIRideListItemData itemData = dataList[i];
				UpdateItemData(itemData, masterDatas, userData);
			}
		}
		
		private UIRideListItemData CreateItemData (RideCharacterData rideCharaData, MasterDatas masterDatas, UserData userData)
		{
			UIRideListItemData itemData = new UIRideListItemData();
			
			// The index is taken before the row is added, so skipped records use no index. If
			// record 0 is filtered out, record 1 also gets dataIndex 0 and is the row marked
			// selected.
			itemData.dataIndex = dataList.Count;
			itemData.rideCharaData = rideCharaData;
			itemData.rideGrowth = new CharacterRideGrowth();
			
			itemData.selected = (itemData.dataIndex == 0);
			
			UpdateItemData(itemData, masterDatas, userData);
			
			return itemData;
		}
		
		private void UpdateItemData (UIRideListItemData data, MasterDatas masterDatas, UserData userData)
		{
			CharacterRideStatus rideStatus;
			bool hasRide = userData.rideList.TryGetRideStatus(data.rideCharaData.id, out rideStatus);
			
			// The growth object made once per row is reused; it is re-based from the owned status
			// or from defaults before CalcGrowth runs on it.
			CharacterRideGrowth rideGrowth = data.rideGrowth;
			AvatarPetData avatarPetData;
			bool equipped;
			
			if (hasRide) {
				rideGrowth.SetBaseStatus(rideStatus);

				// Owned rides show their current look, and their equipped flag comes from the
				// status. Unowned rides fall back to the record's default look id and are never
				// equipped.
				avatarPetData = masterDatas.masterAvatarPetData.GetById(rideStatus.nowAvatarLookId);
				
				equipped = rideStatus.IsRideActive();
			}
			else {
				rideGrowth.SetBaseDefault();
				
				avatarPetData = masterDatas.masterAvatarPetData.GetById(data.rideCharaData.avatarLookId);
				
				equipped = false;
			}
			
			rideGrowth.CalcGrowth(data.rideCharaData.id, masterDatas);
			UIRideListItemData.ButtonType buttonType;
			// In Ride mode, an owned active ride is Now and an owned inactive one is Change. An
			// unowned ride is Open only if the bag holds at least itemCount of its item: needing 3
			// and holding 3 gives Open, while holding 2 gives None. Skin mode gives Select only to
			// owned rides, and LimitBreak or any other type gives None.
			switch (listType) {
			case UIRideDataList.ListType.Ride:
				if (hasRide) {
					if (equipped) {
						buttonType = UIRideListItemData.ButtonType.Now;
					}
					else {
						buttonType = UIRideListItemData.ButtonType.Change;
					}
				}
				else {
					int existCount = userData.inventory.bag.CheckExistCountByMstId(data.rideCharaData.itemId);
					if (existCount >= data.rideCharaData.itemCount) {
						buttonType = UIRideListItemData.ButtonType.Open;
					}
					else {
						buttonType = UIRideListItemData.ButtonType.None;
					}
				}
				break;
			case UIRideDataList.ListType.LimitBreak:
				buttonType = UIRideListItemData.ButtonType.None;
				break;
			case UIRideDataList.ListType.Skin:
				if (hasRide) {
					buttonType = UIRideListItemData.ButtonType.Select;
				}
				else {
					buttonType = UIRideListItemData.ButtonType.None;
				}
				break;
			default:
				buttonType = UIRideListItemData.ButtonType.None;
				break;
			}
			
			data.avatarPetData = avatarPetData;
			data.buttonType = buttonType;
			data.hasRide = hasRide;
			data.equipped = equipped;
		}
		
		public void SetFilterList (SortFilterTypeData[] inFilterList) {
			filterList = inFilterList;
		}
		
		public SortFilterTypeData[] GetFilterList () {
			return filterList;
		}
	}
}
