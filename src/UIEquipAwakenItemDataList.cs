/*
 * Builds one UIEquipAwakenItemData for each awakening path of a selected item. Set the filter and
 * the sort type through the setters before calling Load. Load looks up the item's awakening master
 * data and skips paths whose result item the filter rejects. It makes a placeholder UniqueItemData
 * per path, storing the path index in uniqueId so the shared ItemSort can order them, then maps
 * each placeholder back to its path. For each path it fills the gold, the cost items and the owned
 * counts. The counts come from the bag through GetBagExistCount, using a context struct passed by
 * ref.
 */
using System.Collections.Generic;

namespace Briletro {
    public class UIEquipAwakenItemDataList {
		private SortFilterTypeData[]			_filterList = new SortFilterTypeData[0];	// フィルタ
		private ItemSortType _sortType;														// ソートの種類


		//===================================================================================
		// 情報
		//===================================================================================
		public List<UIEquipAwakenItemData> records = new List<UIEquipAwakenItemData>();


		//===================================================================================
		// 初期化
		//===================================================================================
		public UIEquipAwakenItemDataList() {
		}

		public void Load(UniqueItemData selectItem, MasterDatas masterDatas, SaveData saveData, Inventory inventory) {
			// とりあえずレコードを削除しておく
			records.Clear();

			// 指定されたアイテムの強化データをマスターデータから取得する
			EquipAwakenData equipAwakenData = masterDatas.masterEquipAwakenData.GetById(selectItem.itemId);
			// With no awakening data for this item, records stays empty.
			if (equipAwakenData != null) {
				List<UniqueItemData> dummyItems = new List<UniqueItemData>();

				for (int i = 0; i < equipAwakenData.awakeness.Length; i++) {
					EquipAwakenNeedData equipAwakenNeedData = equipAwakenData.awakeness[i];

					ItemData masterItemData = masterDatas.masterItemData.GetById(equipAwakenNeedData.awakenItemMstId);
					if (IsSkipFilter(masterItemData)) {
						continue;
					}

					UniqueItemData dummy = new UniqueItemData();
					// The path index is kept in uniqueId so that, after sorting reorders the
					// array, the matching awakeness entry can be found again.
					dummy.uniqueId = (uint)i;
					dummy.itemId = masterItemData.id;
					dummy.stack = selectItem.stack;
					dummy.overLimit = selectItem.overLimit;
					dummy.buildup = selectItem.buildup;
					// Each placeholder copies the selected item's stack, limit break, buildup and
					// obtained time.
					dummy.obtainedTime = selectItem.obtainedTime;
					dummyItems.Add(dummy);
				}

				// リストに保存されたアイテム群を、現在設定されているソート順で並び変える
				UniqueItemData[] items = dummyItems.ToArray();
				ItemSort itemSort = new ItemSort();
				itemSort.SetItemSortType(GetSortType());
				itemSort.CacheBySortType(GetSortType(), items, items.Length, masterDatas, inventory.bag);
				itemSort.ExecuteItemSort(items, items.Length);

				// 指定された必要アイテムをすべて反映する
				CheckExistCountCallbackArgs checkExistCountCallbackArgs;
				checkExistCountCallbackArgs.masterDatas = masterDatas;
				checkExistCountCallbackArgs.saveData = saveData;
				checkExistCountCallbackArgs.inventory = inventory;
				checkExistCountCallbackArgs.costItemLevel = 0;

				for (int i = 0; i < items.Length; i++) {
					UniqueItemData item = items[i];
					EquipAwakenNeedData equipAwakenNeedData = equipAwakenData.awakeness[(int)item.uniqueId];

					UIEquipAwakenItemData uiData = new UIEquipAwakenItemData();
					uiData.item = selectItem;
					uiData.itemData = item.GetItemData(masterDatas);
					uiData.equipAwakenNeedData = equipAwakenNeedData;
					uiData.costExistGold = inventory.gold.money;

					// The count array is sized from costItemNumbers, but the loop runs over
					// costItemMstIds, so the two arrays, and costItemBuildups, must be at least as
					// long as costItemMstIds.
					uiData.costItemDatas = new ItemData[equipAwakenNeedData.costItemMstIds.Length];
					uiData.costExistItemNums = new int[equipAwakenNeedData.costItemNumbers.Length];

					for (int j = 0; j < uiData.costItemDatas.Length; j++) {
						int costItemMasterId = equipAwakenNeedData.costItemMstIds[j];
						// An id of 0 marks an empty slot. Its item data stays null and its count
						// stays 0; UpdateItemList and IsLackMaterial skip such slots.
						if (costItemMasterId != 0) {
							ItemData costItemData = masterDatas.masterItemData.GetById(costItemMasterId);

							// The struct is reused for every cost item, so the required level is
							// reset before each bag query.
							checkExistCountCallbackArgs.costItemLevel = equipAwakenNeedData.costItemBuildups[j];

							uiData.costItemDatas[j] = costItemData;
							uiData.costExistItemNums[j] = inventory.bag.CheckExistCountByMstId(costItemMasterId, ref checkExistCountCallbackArgs, GetBagExistCount);
						}
					}

					records.Add(uiData);
				}
			}
		}

		public void SetFilterList(SortFilterTypeData[] filterList) {
			_filterList = filterList;
		}

		public SortFilterTypeData[] GetFilterList() {
			return _filterList;
		}

		public void SetSortType(ItemSortType sortType) {
			_sortType = sortType;
		}

		public ItemSortType GetSortType() {
			return _sortType;
		}


		//========================================================================================
		// フィルタの機能
		//========================================================================================
		private bool IsSkipFilter(ItemData itemData) {
			return LegacyUISortFilterItem.IsSkipFilter(itemData, _filterList);
		}

		/// <summary>
		/// Counts an owned stack toward a cost. The result is 0 for an item equipped to a
		/// character, attached to a slot, or locked. For stackable slot cores, it is the stack
		/// minus the attached count (stack 5, attached 2, gives 3), returned before the buildup
		/// check. An attached non-stackable core gives 0. Anything else gives 0 below
		/// costItemLevel, otherwise its full stack.
		/// </summary>
		private int GetBagExistCount(UniqueItemData item, ref CheckExistCountCallbackArgs args) {
			// 装着したキャラのIDを取得
			int equipCharacterId = args.saveData.GetEquipCharacterId(item.uniqueId);
			if (equipCharacterId != 0) {
				return 0;
			}

			// スロットへの装着状態
			if (item.IsAttachEquipSlot()) {
				return 0;
			}

			// シールドロック
			if (item.locked) {
				return 0;
			}

			// 名工スロット
			ItemData itemData = item.GetItemData(args.masterDatas);
			if (itemData.IsEquipSlotCore()) {
				// スタック可能
				if (itemData.IsStack()) {
					int stackNum = item.stack;
					int attachNum = args.inventory.bag.GetAttachEquipSlotCount(item.uniqueId);
					int restEquipNum = stackNum - attachNum;
					if (restEquipNum < 1) {
						return 0;
					}

					return restEquipNum;
				} else {
					// スタック不可能で使用中
					if (args.inventory.bag.IsAttachEquipSlot(item.uniqueId)) {
						return 0;
					}
				}
			}

			// 必要な強化レベルに満たないものはカウントしない
			if (item.buildup < args.costItemLevel) {
				return 0;
			}

			// 所持数
			return item.stack;
		}

		/// <summary>
		/// Passed by ref to the bag query and the callback, so the context is shared rather than
		/// copied for each call.
		/// </summary>
		private struct CheckExistCountCallbackArgs {
			public MasterDatas masterDatas;
			public SaveData saveData;
			public Inventory inventory;
			public int costItemLevel;
		}
	}
}
