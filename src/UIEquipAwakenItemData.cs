/*
 * Holds one awakening path for an item: the path's need data, the owned gold, and for each cost
 * slot the item data and owned count. A null slot means no cost item.
 */
namespace Briletro {
    public class UIEquipAwakenItemData {
		public UniqueItemData item;								// 強化するアイテム
		public ItemData itemData;								// 強化するアイテム名
		public EquipAwakenNeedData equipAwakenNeedData;			// 強化素材のデータ

		public int costExistGold;								// 所持ゴールド

		public ItemData[] costItemDatas;						// 素材となるアイテム名
		public int[] costExistItemNums;							// 所持量

		//===================================================================================
		// 初期化
		//===================================================================================
		public UIEquipAwakenItemData() {
		}

		/// <summary>
		/// Returns true at the first non-null cost slot whose owned count is below its need.
		/// Example: need 3, own 2, so it is lacking. Gold is checked only when costZell &gt; 0.
		/// </summary>
		public bool IsLackMaterial() {
			for (int i = 0; i < costItemDatas.Length; i++) {
				ItemData itemData = costItemDatas[i];
				if (itemData == null) {
					continue;
				}
				int exitsNum = costExistItemNums[i];
				int needNum = equipAwakenNeedData.costItemNumbers[i];
				if (exitsNum < needNum) {
					return true;
				}
			}

			if (equipAwakenNeedData.costZell > 0) {
				int existZell = costExistGold;
				int needZell = equipAwakenNeedData.costZell;
				if (existZell < needZell) {
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Beyond the materials, the item's own buildup and limit-break level must reach the path's
		/// needBuildup and needLimitBreak, so item must be set.
		/// </summary>
		public bool IsLackMaterialAndParameter() {
			if (IsLackMaterial()) {
				return true;
			}

			// 覚醒でも必要なので、ここでも
			if (item.buildup < equipAwakenNeedData.needBuildup) {
				return true;
			}

			if (item.overLimit < equipAwakenNeedData.needLimitBreak) {
				return true;
			}

			return false;
		}
	}
}
