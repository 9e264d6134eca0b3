// A character's equipment (or avatar) slots: the unique id of the item in each EquipsIndex slot (0 = empty).
namespace Briletro
{
	public class EquipData
	{
		public long[] itemUniqueIds;

		public EquipData(int slotNum)
		{
			itemUniqueIds = new long[slotNum];
		}

		public void ChangeEquip(int index, long itemUniqueId)
		{
			itemUniqueIds[index] = itemUniqueId;
		}

		// Whether the item sits in any slot (0 never counts).
		public bool IsEquipped(long itemUniqueId)
		{
			return itemUniqueId != 0 && System.Array.IndexOf(itemUniqueIds, itemUniqueId) >= 0;
		}

		public long GetItemUniqueId(EquipsIndex index)
		{
			return itemUniqueIds[(int)index];
		}

		/// <summary>
		/// The bag's item in the slot, or null when the slot is empty or the bag lacks it.
		/// </summary>
		public UniqueItemData GetItemUniqueData(EquipsIndex index, ItemBag bag)
		{
			long uniqueId = itemUniqueIds[(int)index];
			if (uniqueId == 0) {
				return null;
			}
			return bag.GetItemData(uniqueId);
		}

		/// <summary>
		/// As above, looking in the character's dresser before the bag.
		/// </summary>
		public UniqueItemData GetItemUniqueData(EquipsIndex index, ItemBag bag, CharacterInventory charaInventory)
		{
			long uniqueId = itemUniqueIds[(int)index];
			if (uniqueId == 0) {
				return null;
			}
			return CharacterStatusUtil.GetEquipItem(uniqueId, index, bag, charaInventory);
		}

		public ItemData GetItemData(EquipsIndex index, ItemBag bag, CharacterInventory charaInventory, MasterDatas masterDatas)
		{
			long uniqueId = itemUniqueIds[(int)index];
			if (uniqueId == 0) {
				return null;
			}
			return CharacterStatusUtil.GetEquipItemData(uniqueId, index, bag, charaInventory, masterDatas);
		}
	}
}
