/*
 * Holds experience records for equipment levels and serves them in groups keyed by growth id.
 * LoadBinary clears the group cache, then reads version 1 records (id, level, nextExp) into
 * records; Unload empties both. GetListByGrowthId builds a group on first request through
 * MasterHelper.BinarySearch and stores it in recordsDictionary, so later calls for the same id
 * return the same list instance.
 */
using System.Collections.Generic;

namespace Briletro
{
	public class EquipLevelupData : IdData
	{
		public int level;
		public int nextExp;
	}

	public class MasterEquipLevelupData
	{
		public EquipLevelupData[] records;
		/// <summary>
		/// Cache of groups already built by GetListByGrowthId. Its lists are filled from the
		/// current records array, so every load and unload clears it.
		/// </summary>
		private Dictionary<int, List<EquipLevelupData>> recordsDictionary = new Dictionary<int, List<EquipLevelupData>>();

		public bool Load(UnityEngine.Object res)
		{
			UnityEngine.TextAsset ta = res as UnityEngine.TextAsset;
			if (ta == null)
			{
				Unload();
				return false;
			}
			return LoadBinary(ta.bytes);
		}

		public bool LoadBinary(byte[] data)
		{
			// Cleared before parsing so that no cached list outlives the records array it was
			// copied from.
			recordsDictionary.Clear();
			ByteArrayInputStream stream = new ByteArrayInputStream(data);
			int magicCode = stream.ReadInt();
			int version = stream.ReadInt();
			switch (version)
			{
			case 1:
				LoadForVersion1(stream, out records);
				break;
			default:
				Unload();
				return false;
			}
			return true;
		}

		public void Unload()
		{
			recordsDictionary.Clear();
			records = new EquipLevelupData[0];
		}

		/// <summary>
		/// Returns null when the search fails, and that miss is not cached, so a repeated miss
		/// searches again. On success the copy starts at index and continues while i stays below
		/// count.
		/// </summary>
		public List<EquipLevelupData> GetListByGrowthId(int growthId)
		{
			List<EquipLevelupData> list;
			if (!recordsDictionary.TryGetValue(growthId, out list))
			{
				int index, count;
				if (MasterHelper.BinarySearch<EquipLevelupData>(growthId, records, out index, out count))
				{
					list = new List<EquipLevelupData>();
					for (int i = index; i < count; ++i)
					{
						list.Add(records[i]);
					}

					recordsDictionary.Add(growthId, list);
				}
			}
			return list;
		}

		private static void LoadForVersion1(ByteArrayInputStream stream, out EquipLevelupData[] records)
		{
			int recordCount = stream.ReadInt();
			EquipLevelupData[] temp = new EquipLevelupData[recordCount];
			for (int recordIndex = 0; recordIndex < recordCount; recordIndex++)
			{
				EquipLevelupData record = new EquipLevelupData();
				record.id = stream.ReadInt();
				record.level = stream.ReadInt();
				record.nextExp = stream.ReadInt();
				temp[recordIndex] = record;
			}
			records = temp;
		}
	}
}
