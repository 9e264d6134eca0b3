/*
 * Holds one cost row: either currency (isZell set, itemData null) or an item, with its required
 * enhancement level and its needed and owned amounts.
 */
namespace Briletro {
	public class UIBlackSmithMaterialItemData {
		public bool isZell;					// ゼニーだった場合
		public ItemData itemData;			// アイテム情報
		public int needLevel;				// 必要な強化レベル
		public int needNum;					// 必要個数
		public int haveNum;					// 持っている個数
		public ItemIconType itemIconType = ItemIconType.None;
	}
}
