namespace Briletro
{
	/// <summary>
	/// リストの一項目情報
	/// </summary>
	public class UIRoomBlueprintItemData {
		/// <summary> 部屋情報 </summary>
		public ItemData itemData = null;
		/// <summary> 選択状態 </summary>
		public bool isSelect = false;
		/// <summary> 兄弟ID </summary>
		public int siblingId = -1;

		/// <summary>
		/// The sibling id defaults to -1 when the parameterless path is not taken and no id is
		/// assigned.
		/// </summary>
		public UIRoomBlueprintItemData(int sibling_id, ItemData item_data) {
			this.siblingId = sibling_id;
			this.itemData = item_data;
		}
	}
}
