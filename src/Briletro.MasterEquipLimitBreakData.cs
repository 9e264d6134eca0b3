/*
 * Loads equipment limit-break records and groups them by growth id on demand. Each record holds a
 * limit-break value, an equip status block and an ability id. LoadBinary accepts two layouts:
 * version 2 appends abilityId after the status, while version 1 never sets it, so it stays 0.
 * Cached groups in recordsDictionary are dropped on every load and unload, so they never point
 * into a replaced records array.
 */
using System.Collections.Generic;

namespace Briletro
{
	public class EquipLimitBreakData : IdData
	{
		public int limitBreak;
		public CharacterStatusEquipParameter status;
		public int abilityId;
	}

	public class MasterEquipLimitBreakData
	{
		public EquipLimitBreakData[] records;
		private Dictionary<int, List<EquipLimitBreakData>> recordsDictionary = new Dictionary<int, List<EquipLimitBreakData>>();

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
			case 2:
				LoadForVersion2(stream, out records);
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
			records = new EquipLimitBreakData[0];
		}

		/// <summary>
		/// Lists built here are shared, so a caller that edits one changes what every later call
		/// for that growth id returns. A growth id with no match returns null and is searched again
		/// on the next call.
		/// </summary>
		public List<EquipLimitBreakData> GetListByGrowthId(int growthId)
		{
			List<EquipLimitBreakData> list;
			if (!recordsDictionary.TryGetValue(growthId, out list))
			{
				int index, count;
				if (MasterHelper.BinarySearch<EquipLimitBreakData>(growthId, records, out index, out count))
				{
					list = new List<EquipLimitBreakData>();
					for (int i = index; i < count; ++i)
					{
						list.Add(records[i]);
					}

					recordsDictionary.Add(growthId, list);
				}
			}
			return list;
		}

		private static void LoadForVersion1(ByteArrayInputStream stream, out EquipLimitBreakData[] records)
		{
			int recordCount = stream.ReadInt();
			EquipLimitBreakData[] temp = new EquipLimitBreakData[recordCount];
			for (int recordIndex = 0; recordIndex < recordCount; recordIndex++)
			{
				EquipLimitBreakData record = new EquipLimitBreakData();
				record.id = stream.ReadInt();
				record.limitBreak = stream.ReadInt();
				// The status block is read in place between limitBreak and the end of the record,
				// so this read order has to match the file layout for every later record to line
				// up.
				CharacterStatusEquipParameter.Read(stream, out record.status);
				temp[recordIndex] = record;
			}
			records = temp;
		}

		private static void LoadForVersion2(ByteArrayInputStream stream, out EquipLimitBreakData[] records)
		{
			int recordCount = stream.ReadInt();
			EquipLimitBreakData[] temp = new EquipLimitBreakData[recordCount];
			for (int recordIndex = 0; recordIndex < recordCount; recordIndex++)
			{
				EquipLimitBreakData record = new EquipLimitBreakData();
				record.id = stream.ReadInt();
				record.limitBreak = stream.ReadInt();
				CharacterStatusEquipParameter.Read(stream, out record.status);
				// Only the version 2 layout carries this int after the status block.
				record.abilityId = stream.ReadInt();
				temp[recordIndex] = record;
			}
			records = temp;
		}
	}
}
