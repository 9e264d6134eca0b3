/*
 * Loads slot-expansion tool records and finds one by id through MasterHelper.BinarySearch. Each
 * record holds a slot type, a rate, and gold, level and limit-break values. Only version 1 data is
 * parsed; anything else leaves records empty and returns false.
 */
namespace Briletro
{
	public class EquipSlotExpandToolData : IdData
	{
		public ItemSlotType slotType;
		public int rate;
		public int gold;
		public int level;
		public int limitBreak;
	}

	public class MasterEquipSlotExpandToolData
	{
		public EquipSlotExpandToolData[] records;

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
			records = new EquipSlotExpandToolData[0];
		}

		public EquipSlotExpandToolData GetById(int id)
		{
			return MasterHelper.BinarySearch<EquipSlotExpandToolData>(id, records);
		}

		private static void LoadForVersion1(ByteArrayInputStream stream, out EquipSlotExpandToolData[] records)
		{
			int recordCount = stream.ReadInt();
			EquipSlotExpandToolData[] temp = new EquipSlotExpandToolData[recordCount];
			for (int recordIndex = 0; recordIndex < recordCount; recordIndex++)
			{
				EquipSlotExpandToolData record = new EquipSlotExpandToolData();
				record.id = stream.ReadInt();
				// Per record: an int id, then slot type and rate each via ReadByte, then three
				// ints for gold, level and limitBreak. Reading them in any other order would
				// misalign every later record.
				record.slotType = (ItemSlotType)stream.ReadByte();
				record.rate = stream.ReadByte();
				record.gold = stream.ReadInt();
				record.level = stream.ReadInt();
				record.limitBreak = stream.ReadInt();
				temp[recordIndex] = record;
			}
			records = temp;
		}
	}
}
