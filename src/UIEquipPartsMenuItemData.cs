namespace Briletro
{
	// 装備スロットメニューの1枠分: スロット番号と装備中アイテム (空なら null)
	public class UIEquipPartsMenuItemData
	{
		public int equipIndex;
		public UniqueItemData uniqueItemData;
		public ItemData masterItemData;
	}
}
