/*
 * Holds one item row for a list: the unique and master item data, the rarity, the selection,
 * enable and material flags, the equip state, whether it can be locked, and a sort order.
 */
namespace Briletro {
	public class UIBlackSmithItemData {
		public int				allIndex;		// リスト全体のIndex
		public UniqueItemData	uniqueData;		// ユニークデータ
		public ItemData			masterData;		// マスターデータ
		public RarityBaseData	rarityBaseData;	// レアリティ
		public bool				selected;		// 選択済み
		public int				itemStack;
		public bool				isEnable;
		public bool				isMaterial;		// 素材！

		public bool				selectOnly;		// 選択可能か
		public UIItemListData.EquipType	equipType;	// 装着状態

		public bool canLockItem;	// シールドロックかけられるか

		public int sortOrder;

		public ItemIconType itemIconType = ItemIconType.None;

		public UIBlackSmithItemData(int allIndex, UniqueItemData uniqueItemData, 
				ItemData itemData, RarityBaseData rarityBaseData) {
			this.allIndex = allIndex;
			this.uniqueData = uniqueItemData;
			this.masterData = itemData;
			this.rarityBaseData = rarityBaseData;
			// Reads uniqueItemData.stack right away, so the constructor requires a non-null
			// uniqueItemData. Later changes to that stack are not reflected in itemStack.
			itemStack = uniqueData.stack;
		}
	}
}
