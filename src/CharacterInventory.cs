// A character's own items outside the bag: the dresser items it wears (from its status) and the
// dresser items an equip template lays on for the moment.
using System.Collections.Generic;

namespace Briletro
{
	public class CharacterInventory
	{
		private struct Entry
		{
			public EquipsIndex index;
			public UniqueItemData item;
		}

		private List<Entry> _dresser = new List<Entry>();
		private List<Entry> _temporaryDresser = new List<Entry>();

		/// <summary>
		/// Takes the worn dresser items, each in the avatar slot that holds its unique id.
		/// </summary>
		public void AddTemporaryDresser(UniqueItemData[] items, EquipData avatarData)
		{
			foreach (var item in items) {
				if (item == null) {
					continue;
				}
				for (int i = 0; i < avatarData.itemUniqueIds.Length; i++) {
					if (avatarData.itemUniqueIds[i] == item.uniqueId) {
						_dresser.Add(new Entry { index = (EquipsIndex)i, item = item });
					}
				}
			}
		}

		public void AddTemporaryDresser(EquipsIndex index, UniqueItemData item)
		{
			_temporaryDresser.Add(new Entry { index = index, item = item });
		}

		public void ClearTemporaryDresser()
		{
			_temporaryDresser.Clear();
		}

		public UniqueItemData GetTemporaryDresser(long uniqueId, EquipsIndex index)
		{
			return Find(_temporaryDresser, uniqueId, index);
		}

		public UniqueItemData GetDresserItem(long uniqueId, EquipsIndex index)
		{
			return Find(_dresser, uniqueId, index);
		}

		private static UniqueItemData Find(List<Entry> list, long uniqueId, EquipsIndex index)
		{
			foreach (var entry in list) {
				if (entry.index == index && entry.item.uniqueId == uniqueId) {
					return entry.item;
				}
			}
			return null;
		}
	}
}
