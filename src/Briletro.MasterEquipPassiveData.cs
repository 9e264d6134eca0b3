/*
 * Loads passive records, each an id with an array of names, and finds one by id through
 * MasterHelper.BinarySearch. There are two layouts. Version 1 stores all names as one
 * newline-joined string, while version 2 stores a count followed by each name. Either way,
 * record.names ends up as a string array.
 */
namespace Briletro
{
	public class EquipPassiveData : IdData
	{
		public string[] names;
	}

	public class MasterEquipPassiveData
	{
		public EquipPassiveData[] records;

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
			records = new EquipPassiveData[0];
		}

		public EquipPassiveData GetById(int id)
		{
			return MasterHelper.BinarySearch<EquipPassiveData>(id, records);
		}

		private static void LoadForVersion1(ByteArrayInputStream stream, out EquipPassiveData[] records)
		{
			int recordCount = stream.ReadInt();
			EquipPassiveData[] temp = new EquipPassiveData[recordCount];
			for (int recordIndex = 0; recordIndex < recordCount; recordIndex++)
			{
				EquipPassiveData record = new EquipPassiveData();
				record.id = stream.ReadInt();
				// Split on '\n' always returns at least one element. "A\nB" becomes ["A", "B"],
				// and a string with no newline becomes a one-element array.
				string nameString = stream.ReadCompressedUTF16();
				record.names = nameString.Split('\n');
				temp[recordIndex] = record;
			}
			records = temp;
		}

		private static void LoadForVersion2(ByteArrayInputStream stream, out EquipPassiveData[] records)
		{
			int recordCount = stream.ReadInt();
			EquipPassiveData[] temp = new EquipPassiveData[recordCount];
			for (int recordIndex = 0; recordIndex < recordCount; recordIndex++)
			{
				EquipPassiveData record = new EquipPassiveData();
				record.id = stream.ReadInt();
				// In this layout the name count is read with ReadInt. A count of zero gives an
				// empty names array.
				int nameCount = stream.ReadInt();
				record.names = new string[nameCount];
				for (int nameIndex = 0; nameIndex < nameCount; ++nameIndex)
				{
					record.names[nameIndex] = stream.ReadCompressedUTF16();
				}
				temp[recordIndex] = record;
			}
			records = temp;
		}
	}
}
