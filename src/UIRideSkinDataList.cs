using System;
using System.Collections.Generic;

namespace Briletro
{
	/// <summary>
	/// Builds the rows of one mount's look list from the look master and the mount's opened looks;
	/// the look in use shows Now, other opened looks Change, and a look whose unlock items are in
	/// the bag Open.
	/// </summary>
	public class UIRideSkinDataList {

		public List<UIRideSkinListItemData> dataList = new List<UIRideSkinListItemData>();

		private int _rideMasterId;
		private MasterDatas _masterDatas;

		public void InitDataList (int rideMasterId, MasterDatas masterDatas, SaveData saveData, UserData userData)
		{
			_rideMasterId = rideMasterId;
			_masterDatas = masterDatas;
			dataList.Clear();
			List<RideOpenLookData> looks = masterDatas.masterRideOpenLookData.GetListById(rideMasterId);
			for (int i = 0; i < looks.Count; i++) {
				UIRideSkinListItemData itemData = new UIRideSkinListItemData();
				itemData.dataIndex = dataList.Count;
				itemData.rideLookData = looks[i];
				itemData.avatarPetData = masterDatas.masterAvatarPetData.GetById(looks[i].id);
				itemData.selected = (itemData.dataIndex == 0);
				UpdateItemData(itemData, userData);
				dataList.Add(itemData);
			}
		}

		// Refreshes the rows already there in place, for the mount given to InitDataList.
		public void UpdateDataList (SaveData saveData, UserData userData)
		{
			for (int i = 0; i < dataList.Count; i++) {
				UpdateItemData(dataList[i], userData);
			}
		}

		private void UpdateItemData (UIRideSkinListItemData data, UserData userData)
		{
			CharacterRideStatus rideStatus;
			bool hasRide = userData.rideList.TryGetRideStatus(_rideMasterId, out rideStatus);
			int lookId = data.rideLookData.id;

			data.equipped = hasRide && rideStatus.nowAvatarLookId == lookId;
			data.hasRideSkin = data.equipped || (hasRide && rideStatus.openLookIds != null && Array.IndexOf(rideStatus.openLookIds, lookId) >= 0);

			if (data.equipped) {
				data.buttonType = UIRideSkinListItemData.ButtonType.Now;
			}
			else if (data.hasRideSkin) {
				data.buttonType = UIRideSkinListItemData.ButtonType.Change;
			}
			else if (hasRide && userData.inventory.bag.CheckExistCountByMstId(data.rideLookData.itemId) >= data.rideLookData.itemCount) {
				data.buttonType = UIRideSkinListItemData.ButtonType.Open;
			}
			else {
				data.buttonType = UIRideSkinListItemData.ButtonType.None;
			}
		}
	}
}
