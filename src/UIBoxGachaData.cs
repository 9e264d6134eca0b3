/*
 * Holds box gacha screen data and turns it into rows for the reward list. UIBoxGachaData keeps the
 * gacha definition, the lineup and the per-reward received counts. Its lookups are linear scans,
 * receipts are merged by id, and remaining counts are computed as each lineup item's maxBuyNum
 * minus its received stack. UIBoxGachaRewardItemDataList.Load converts that state into three
 * section lists with summed limits, which the list view flattens with headers. UIBoxGachaSetData
 * pairs a set id with a count and is found by GetGachaSetData.
 */
using System.Collections;
using System.Collections.Generic;
using Briletro;

namespace Briletro {
	public class UIBoxGachaData {

		public BoxGachaData boxGachaData;
		public bool purchaseAvailable;
		public UIBoxGachaSetData[] boxGachaSets;
		public int boxGachaStep;
		public BoxGachaItemListEvent boxGachaItemList;
		public BoxGachaItemLineupData boxGachaLineup;

		public UIBoxGachaData () {
		}

		/// <summary>
		/// Returns the first set whose setId matches, or null if none does.
		/// </summary>
		public UIBoxGachaSetData GetGachaSetData (int setId) {
			for (int boxGachaSetIndex = 0; boxGachaSetIndex < boxGachaSets.Length; ++boxGachaSetIndex) {
				var boxGachaSet = boxGachaSets [boxGachaSetIndex];
				if (boxGachaSet.setId == setId) {
					return boxGachaSet;
				}
			}
			return null;
		}

		/// <summary>
		/// If an entry with the same id exists, its Stack grows in place by the received amount;
		/// otherwise the passed object is appended to the array.
		/// </summary>
		public void AddReceivedReward (BoxGachaItemMstIdWithStackParameter status) {
			for (var i = 0; i < boxGachaItemList.ItemStateList.Length; ++i) {
				var item = boxGachaItemList.ItemStateList [i];
				if (item.gachaItemMstId == status.gachaItemMstId) {
					item.Stack += status.Stack;
					return;
				}
			}
			ArrayExtension.Add (ref boxGachaItemList.ItemStateList, status);
		}

        public void ResetBoxGacha()
        {
            // Clears every received count, so all lineup items count as fully remaining again, and
            // increments ResetCount.
            boxGachaItemList.ItemStateList = new BoxGachaItemMstIdWithStackParameter[0];
            boxGachaItemList.ResetCount += 1;
        }

		/// <summary>
		/// まだリセットしていない報酬の個数を返す
		/// </summary>
		/// <returns>The total buy limit remain.</returns>
		public int GetTotalBuyLimitRemain () {
			// Example: items with maxBuyNum 3 and 2, with 1 of the first received, give (3 - 1) +
			// 2 = 4. Items with no status count in full.
			var result = 0;
			for (var i = 0; i < boxGachaLineup.items.Length; ++i) {
				var item = boxGachaLineup.items [i];
				var itemStatus = GetRewardStatus (item.uniqueId);
				result += item.maxBuyNum;
				if (itemStatus != null) {
					result -= itemStatus.Stack;
				}
			}
			return result;
		}

		/// <summary>
		/// リセット報酬を何回までリセットできるかを返す
		/// </summary>
		/// <returns>The reset buy limit remain.</returns>
		public int GetResetBuyLimitRemain () {
			// Same sum as GetTotalBuyLimitRemain, restricted to items where IsResetReward is true.
			var result = 0;
			for (var i = 0; i < boxGachaLineup.items.Length; ++i) {
				var item = boxGachaLineup.items [i];
				if (item.IsResetReward ()) {
					var itemStatus = GetRewardStatus (item.uniqueId);
					result += item.maxBuyNum;
					if (itemStatus != null) {
						result -= itemStatus.Stack;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Matches a lineup uniqueId against gachaItemMstId and returns the first hit, or null if
		/// that reward was never received.
		/// </summary>
		public BoxGachaItemMstIdWithStackParameter GetRewardStatus (int gachaItemId) {
			for (var i = 0; i < boxGachaItemList.ItemStateList.Length; ++i) {
				var item = boxGachaItemList.ItemStateList [i];
				if (item.gachaItemMstId == gachaItemId) {
					return item;
				}
			}
			return null;
		}
	}

	/// <summary>
	/// Data for one list row. Entries with rewardItemType None are the synthetic section headers
	/// made by the list view; currency rows carry their amount in stack and have no itemData.
	/// </summary>
	public class UIBoxGachaRewardItemData {
		public ItemData itemData;
		public int stack;			//まだ受け取っていない報酬の個数X
		public int overLimit;		//まだ受け取っていない報酬で、課金アイテム所持上限を超過した個数Y
		public int buildup;			//装備品レベルプラスの数値Z
		public int buyLimit;		//その最初から報酬を受け取れる回数A
		public int buyLimitRemain;	//あと何回/何回目の報酬か？B
		public ItemIconType itemIconType = ItemIconType.None;
		public RewardItemType rewardItemType;
		public RewardType rewardType;

		public enum RewardItemType
		{
			None,
			Item,
			Gold,
			Gem,
			KariGold,
		}

		public enum RewardType
		{
			Normal,
			Complete,
			Reset,
		}
	}

	/// <summary>
	/// Box gacha reward item data list.
	/// </summary>
	/// <remarks>
	/// 表示するデータのリストをセクションごとに持つ。
	/// 表示順を一本化したくなるので、まとめずに分かれた状態で保持する(キラキラ装備獲得報酬に対応したら、仕様分からなかったので分けている)。
	/// 大元の獲得報酬のテーブルと、表示するデータのリストを見比べたときに違和感を与えないため。
	/// <see cref="LegacyUIBoxGachaRewardItem"/>
	/// </remarks>
	public class UIBoxGachaRewardItemDataList {
		/// <summary>
		/// Each section keeps its rows and the sums of their buyLimit and buyLimitRemain, which the
		/// list view copies into that section's header.
		/// </summary>
		public List<UIBoxGachaRewardItemData> completeRecords = new List<UIBoxGachaRewardItemData> ();
		public int completeBuyLimit;
		public int completeBuyLimitRemain;

		public List<UIBoxGachaRewardItemData> resetRecords = new List<UIBoxGachaRewardItemData> ();
		public int resetBuyLimit;
		public int resetBuyLimitRemain;

		public List<UIBoxGachaRewardItemData> normalRecords = new List<UIBoxGachaRewardItemData> ();
		public int normalBuyLimit;
		public int normalBuyLimitRemain;

		public UIBoxGachaRewardItemDataList () {
		}

		/// <summary>
		/// Clears all lists and totals first, so each call replaces the previous content.
		/// </summary>
		public void Load (UIBoxGachaData boxGachaData, MasterDatas masterDatas) {
			var boxGacha = boxGachaData.boxGachaData;
			var boxGachaLineup = boxGachaData.boxGachaLineup;

			completeRecords.Clear ();
			completeBuyLimit = 0;
			completeBuyLimitRemain = 0;
			{
				// The complete section has a fixed limit of 1, and remaining drops to 0 once the
				// complete reward has been taken. All its rows share these values, so gem plus
				// item not yet taken gives limit 2 and remaining 2.
				var buyLimit = 1;
				var buyLimitRemain = buyLimit;
				if (boxGachaData.boxGachaItemList.IsGetComp)
				{
					buyLimitRemain -= 1;
				}
				if (boxGacha.completeGetGem > 0) {
					var data = CreateGemData (boxGacha.completeGetGem, buyLimit, buyLimitRemain);
					completeRecords.Add (data);
					completeBuyLimit += data.buyLimit;
					completeBuyLimitRemain += data.buyLimitRemain;
				}
				if (boxGacha.completeGetKariGold > 0) {
					var data = CreateKariGoldData (boxGacha.completeGetKariGold, buyLimit, buyLimitRemain);
					completeRecords.Add (data);
					completeBuyLimit += data.buyLimit;
					completeBuyLimitRemain += data.buyLimitRemain;
				}
				if (boxGacha.completeGetZell > 0) {
					var data = CreateGoldData (boxGacha.completeGetZell, buyLimit, buyLimitRemain);
					completeRecords.Add (data);
					completeBuyLimit += data.buyLimit;
					completeBuyLimitRemain += data.buyLimitRemain;
				}
				if (boxGacha.completeGetItemId != 0) {
					var data = CreateItemData (boxGacha.completeGetItemId, boxGacha.completeGetItemNum, 0, boxGacha.completeGetItemLevel, buyLimit, buyLimitRemain, masterDatas);
					completeRecords.Add (data);
					completeBuyLimit += data.buyLimit;
					completeBuyLimitRemain += data.buyLimitRemain;
				}
			}

			resetRecords.Clear ();
			resetBuyLimit = 0;
			resetBuyLimitRemain = 0;
			normalRecords.Clear ();
			normalBuyLimit = 0;
			normalBuyLimitRemain = 0;
			// This loop and the next share one body and split the lineup by IsResetReward, so
			// every lineup item lands in exactly one section.
			for (var i = 0; i < boxGachaLineup.items.Length; ++i) {
				var item = boxGachaLineup.items [i];
				if (!item.IsResetReward()) {
					continue;
				}
				// For example, maxBuyNum 3 with 1 received gives remaining 2. An item with both
				// zell and an item id adds two rows sharing those values, adding 6 to the limit
				// total and 4 to the remaining total.
				var buyLimit = item.maxBuyNum;
				var buyLimitRemain = buyLimit;
				var status = boxGachaData.GetRewardStatus(item.uniqueId);
				if (status != null) {
					buyLimitRemain -= status.Stack;
				}

				if (item.zell > 0) {
					var data = CreateGoldData (item.zell, buyLimit, buyLimitRemain);
					resetRecords.Add (data);
					resetBuyLimit += data.buyLimit;
					resetBuyLimitRemain += data.buyLimitRemain;
				}
				if (item.itemId != 0) {
					var data = CreateItemData (item.itemId, item.itemNum, 0, item.itemLevel, buyLimit, buyLimitRemain, masterDatas);
					resetRecords.Add (data);
					resetBuyLimit += data.buyLimit;
					resetBuyLimitRemain += data.buyLimitRemain;
				}
			}
			for (var i = 0; i < boxGachaLineup.items.Length; ++i) {
				var item = boxGachaLineup.items [i];
				if (item.IsResetReward()) {
					continue;
				}
				var buyLimit = item.maxBuyNum;
				var buyLimitRemain = buyLimit;
				var status = boxGachaData.GetRewardStatus(item.uniqueId);
				if (status != null) {
					buyLimitRemain -= status.Stack;
				}

				if (item.zell > 0) {
					var data = CreateGoldData (item.zell, buyLimit, buyLimitRemain);
					normalRecords.Add (data);
					normalBuyLimit += data.buyLimit;
					normalBuyLimitRemain += data.buyLimitRemain;
				}
				if (item.itemId != 0) {
					var data = CreateItemData (item.itemId, item.itemNum, 0, item.itemLevel, buyLimit, buyLimitRemain, masterDatas);
					normalRecords.Add (data);
					normalBuyLimit += data.buyLimit;
					normalBuyLimitRemain += data.buyLimitRemain;
				}
			}
		}

		/// <summary>
		/// Looks up the master item and derives its icon type, which SetData uses for non-material
		/// items; overLimit is passed through as given.
		/// </summary>
		private UIBoxGachaRewardItemData CreateItemData (int itemId, int itemStack, int itemOverLimit, int itemLevel, int buyLimit, int buyLimitRemain, MasterDatas masterDatas) {
			var data = new UIBoxGachaRewardItemData ();

			var itemData = masterDatas.masterItemData.GetById (itemId);
			data.itemData = itemData;
			data.stack = itemStack;
			data.overLimit = itemOverLimit;
			data.buildup = itemLevel;
			data.buyLimit = buyLimit;
			data.buyLimitRemain = buyLimitRemain;
			data.rewardItemType = UIBoxGachaRewardItemData.RewardItemType.Item;
			data.itemIconType = LegacyUIUtil.GetItemIcon (itemData, masterDatas);

			return data;
		}

		/// <summary>
		/// The amount goes in stack, and SetData chooses the icon and name from rewardItemType.
		/// </summary>
		private UIBoxGachaRewardItemData CreateGoldData (int gold, int buyLimit, int buyLimitRemain) {
			var data = new UIBoxGachaRewardItemData ();

			data.stack = gold;
			data.buyLimit = buyLimit;
			data.buyLimitRemain = buyLimitRemain;
			data.rewardItemType = UIBoxGachaRewardItemData.RewardItemType.Gold;

			return data;
		}

		private UIBoxGachaRewardItemData CreateGemData (int gem, int buyLimit, int buyLimitRemain) {
			var data = new UIBoxGachaRewardItemData ();

			data.stack = gem;
			data.buyLimit = buyLimit;
			data.buyLimitRemain = buyLimitRemain;
			data.rewardItemType = UIBoxGachaRewardItemData.RewardItemType.Gem;

			return data;
		}

		private UIBoxGachaRewardItemData CreateKariGoldData (int kariGold, int buyLimit, int buyLimitRemain) {
			var data = new UIBoxGachaRewardItemData ();

			data.stack = kariGold;
			data.buyLimit = buyLimit;
			data.buyLimitRemain = buyLimitRemain;
			data.rewardItemType = UIBoxGachaRewardItemData.RewardItemType.KariGold;

			return data;
		}
	}

	/// <summary>
	/// Pairs a set id with its count; GetGachaSetData looks these up by setId.
	/// </summary>
	public class UIBoxGachaSetData
	{
		public int setId;
		public int stack;

		public UIBoxGachaSetData(int setId, int stack)
		{
			this.setId = setId;
			this.stack = stack;
		}
	}
}
