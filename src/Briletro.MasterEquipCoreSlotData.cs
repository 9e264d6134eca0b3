/*
 * Loads a table of core slot records from a binary TextAsset and finds one by id through
 * MasterHelper.BinarySearch. Load unwraps the asset and passes its bytes to LoadBinary. LoadBinary
 * reads a two-int header and lets the version pick the record layout. When the asset is missing or
 * the version is unknown, records is left as an empty array rather than null.
 */
namespace Briletro
{
	public class MasterEquipCoreSlotData
	{
		public EquipCoreSlotData[] records;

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
			records = new EquipCoreSlotData[0];
		}

		public EquipCoreSlotData GetById(int id)
		{
			return MasterHelper.BinarySearch<EquipCoreSlotData>(id, records);
		}

		/// <summary>
		/// Each record is an int id, then a slot count read with ReadByte, then for each slot a
		/// ReadByte slot type and an int rate id. The records field is assigned only after the
		/// whole loop has finished.
		/// </summary>
		private static void LoadForVersion1(ByteArrayInputStream stream, out EquipCoreSlotData[] records)
		{
			int recordCount = stream.ReadInt();
			EquipCoreSlotData[] temp = new EquipCoreSlotData[recordCount];
			for (int recordIndex = 0; recordIndex < recordCount; recordIndex++)
			{
				EquipCoreSlotData record = new EquipCoreSlotData();
				record.id = stream.ReadInt();
				int slotCount = stream.ReadByte();
				record.slots = new EquipCoreSlotInitData[slotCount];
				for (int slotIndex = 0; slotIndex < slotCount; slotIndex++)
				{
					EquipCoreSlotInitData slot = new EquipCoreSlotInitData();
					slot.slotType = (ItemSlotType)stream.ReadByte();
					slot.rateId = stream.ReadInt();
					record.slots[slotIndex] = slot;
				}
				temp[recordIndex] = record;
			}
			records = temp;
		}
	}
}
