namespace Briletro
{
	/// <summary>
	/// 作成する部屋の必要素材情報
	/// </summary>
	public class UIRoomBlueprintMaterialData {
		/// <summary> 素材情報 </summary>
		public ItemData itemData;
		/// <summary> 必要個数 </summary>
		public int needNum;
		/// <summary> 所持個数 </summary>
		public int haveNum;
		/// <summary> アイコン画像 </summary>
		public ItemIconType itemIconType = ItemIconType.None;

		/// <summary>
		/// Leaves itemData null; SetRecipeData reads itemData.name, so it must be filled in before
		/// the row is shown.
		/// </summary>
		public UIRoomBlueprintMaterialData() { }

		public UIRoomBlueprintMaterialData(ItemData item_data, int need_num, int have_num) {
			this.itemData = item_data;
			this.needNum = need_num;
			this.haveNum = have_num;
		}
	}
}
