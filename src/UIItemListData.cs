/*
 * Holds one entry of an item list. An entry is either an item, which ties a unique instance to its
 * master data, or a bare entry of another data type such as money. Each entry also carries flags
 * for selection, equip state, locking and use.
 */
namespace Briletro
{
	public class UIItemListData
	{
		public enum DataType
		{
			Item,
			Money,
		}

		public enum EquipType
		{
			None,
			My,
			Other,
		}
		public enum EquipPlayerType
		{
			None,
			PlayerMain,
			PlayerSub,
			PlayerAva,
			YomeMain,
			YomeSub,
			YomeAva,
		}

		public int allIndex;
		public UIItemListData.DataType dataType;
		public UniqueItemData uniqueData;
		public ItemData masterData;
		public bool selected;
		public int selectedStack;
		public int itemStack;
		public UIItemListData.EquipType equipType;
		public UIItemListData.EquipPlayerType equipPlayer;
		public bool disable;
		public bool canLockItem;
		public bool usable;
		public ItemIconType itemIconType = ItemIconType.None;

		public UIItemListData(int allIndex, UniqueItemData uniqueItemData, ItemData itemData)
		{
			this.dataType = UIItemListData.DataType.Item;
			this.allIndex = allIndex;
			this.uniqueData = uniqueItemData;
			this.masterData = itemData;
			this.disable = false;
			// Reads the stack count from uniqueItemData, so this constructor needs a non-null
			// instance.
			this.itemStack = this.uniqueData.stack;
		}

		/// <summary>
		/// Used for entries that are not items. References stay null, counters stay zero and flags
		/// stay false.
		/// </summary>
		public UIItemListData(UIItemListData.DataType dataType)
		{
			this.dataType = dataType;
		}
	}
}
