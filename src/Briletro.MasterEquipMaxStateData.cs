/*
 * Loads records that pair a maximum level with an equip status block, and hands them out grouped
 * by growth id. LoadBinary clears the group cache first and parses version 1 only; an unknown
 * version leaves records empty. GetListByGrowthId builds each group once through
 * MasterHelper.BinarySearch and returns the cached list on later calls.
 */
using System.Collections.Generic;

namespace Briletro
{
	public class EquipMaxStateData : IdData
	{
		public int maxLevel;
		public CharacterStatusEquipParameter status;
	}

	public class MasterEquipMaxStateData
	{
		public EquipMaxStateData[] records;
		private Dictionary<int, List<EquipMaxStateData>> recordsDictionary = new Dictionary<int, List<EquipMaxStateData>>();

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
			records = new EquipMaxStateData[0];
		}

		/// <summary>
		/// A null result means no group was found. That outcome is not stored, so the search runs
		/// again on the next call for the same id.
		/// </summary>
		public List<EquipMaxStateData> GetListByGrowthId(int growthId)
		{
			List<EquipMaxStateData> list;
			if (!recordsDictionary.TryGetValue(growthId, out list))
			{
				int index, count;
				if (MasterHelper.BinarySearch<EquipMaxStateData>(growthId, records, out index, out count))
				{
					list = new List<EquipMaxStateData>();
					for (int i = index; i < count; ++i)
					{
						list.Add(records[i]);
					}

					recordsDictionary.Add(growthId, list);
				}
			}
			return list;
		}

		private static void LoadForVersion1(ByteArrayInputStream stream, out EquipMaxStateData[] records)
		{
			int recordCount = stream.ReadInt();
			EquipMaxStateData[] temp = new EquipMaxStateData[recordCount];
			for (int recordIndex = 0; recordIndex < recordCount; recordIndex++)
			{
				EquipMaxStateData record = new EquipMaxStateData();
				record.id = stream.ReadInt();
				record.maxLevel = stream.ReadInt();
				// The status fields are read in place, so how many bytes they take decides where
				// the next record begins.
				CharacterStatusEquipParameter.Read(stream, out record.status);
				temp[recordIndex] = record;
			}
			records = temp;
		}
	}
}
