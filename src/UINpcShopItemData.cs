/*
 * Holds one shop row's display data. It can tell whether the row's exchange is blocked by missing
 * costs, an expired time limit, used-up charges or the casino medal limit, and it picks the item
 * id used for the help page.
 */
using UnityEngine;

namespace Briletro
{
	public class UINpcShopItemData
	{
		/// <summary>
		/// The same limit as in NpcShopMain; owned medals plus the reward must stay within it.
		/// </summary>
		private const int NpcShopCasinoMedalLimit = 5000;

		/// <summary>
		/// Position in the full record list; NpcShopMain uses it to match the selection across
		/// reloads.
		/// </summary>
		public int allIndex;
		public ItemIconType itemIconType;
		public int itemId;
		public NpcShopData npcShopData;
		public int nowCharge;
		public int maxCharge;
		public float limitTime;
		public QuestRewardChargeType chargeType;
		public int rewardGold;
		public int rewardGem;
		public int rewardKariGold;
		public int rewardCasinoMedal;
		public int rewardLike;
		public int rewardExp;
		public int rewardMarketExhibitQuota;
		public int rewardComposeQuota;
		public int rewardBagQuota;
		public int rewardBondQuota;
		public int rewardWarehouseQuota;
		public ItemData[] rewardItemDatas;
		public RecipeData[] rewardRecipeDatas;
		public ItemData[] rewardRecipeFinishedItemDatas;
		public SkillData[] rewardSkillDatas;
		public int costGold;
		public int costExistGold;
		public int costCasinoMedal;
		public int costExistCasinoMedal;
		public ItemData[] costItemDatas;
		public int[] costItemLevels;
		public int[] costItemNums;
		public int[] costExistItemNums;
		public int rareRank;
		public ItemAwakenType awakenType;
		public ItemFamily itemFamily;
		public bool selected;

		public UINpcShopItemData()
		{
			itemIconType = ItemIconType.None;
		}

		/// <summary>
		/// Returns true if any cost is not fully owned, if limitTime truncates to 0, or if a
		/// positive maxCharge has been reached. A negative maxCharge blocks nothing here.
		/// </summary>
		public bool IsLackMaterial()
		{
			for (int i = 0; i < costItemDatas.Length; i++) {
				ItemData item = costItemDatas[i];
				if (item != null) {
					int ownCount = costExistItemNums[i];
					int reqCount = costItemNums[i];
					if (ownCount < reqCount) {
						return true;
					}
				}
			}
			if (costGold > 0) {
				int ownGold = costExistGold;
				int reqGold = costGold;
				if (ownGold < reqGold) {
					return true;
				}
			}
			if (costCasinoMedal > 0) {
				int ownCasinoMedal = costExistCasinoMedal;
				int reqCasinoMedal = costCasinoMedal;
				if (ownCasinoMedal < reqCasinoMedal) {
					return true;
				}
			}
			if ((int)limitTime == 0) {
				return true;
			}
			if ((maxCharge > 0) && (nowCharge >= maxCharge)) {
				return true;
			}
			return false;
		}

		/// <summary>
		/// Also blocked when the reward would go past the medal limit: owning 4500 with a reward of
		/// 1000 leaves 500, which is less than 1000, so it returns true.
		/// </summary>
		public bool IsLackMaterialAndCharge()
		{
			if (IsLackMaterial()) {
				return true;
			}
			if ((rewardCasinoMedal > 0) && (NpcShopCasinoMedalLimit - costExistCasinoMedal < rewardCasinoMedal)) {
				return true;
			}
			return false;
		}

		/// <summary>
		/// Returns the first non-null reward item. Otherwise it returns the first non-null finished
		/// item of a reward recipe, or 0 if there is none. The recipe loop indexes
		/// rewardRecipeFinishedItemDatas with rewardRecipeDatas.Length, so the two arrays must be
		/// the same length.
		/// </summary>
		public int GetHelpItemId()
		{
			for (int i = 0; i < rewardItemDatas.Length; i++) {
				ItemData item = rewardItemDatas[i];
				if (item != null) {
					return item.id;
				}
			}
			for (int i = 0; i < rewardRecipeDatas.Length; i++) {
				ItemData item = rewardRecipeFinishedItemDatas[i];
				if (item != null) {
					return item.id;
				}
			}
			return 0;
		}
	}
}
