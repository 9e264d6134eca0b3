/*
 * Loads fish records and finds one by id through MasterHelper.BinarySearch. Each record holds name
 * and explanation text, a rarity rank, three sizes, a book number and an avatar id. Only version 1
 * data is accepted; any other version leaves records as an empty array and returns false.
 */
namespace Briletro
{
	public class FishData : IdData
	{
		public string name;
		public string explanation;
		public int rareRank;
		public int baseSize;
		public int minSize;
		public int maxSize;
		public int bookNo;
		public int avatarId;
	}

	public class MasterFishData
	{
		public FishData[] records;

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
			records = new FishData[0];
		}

		public FishData GetById(int id)
		{
			return MasterHelper.BinarySearch<FishData>(id, records);
		}

		private static void LoadForVersion1(ByteArrayInputStream stream, out FishData[] records)
		{
			int recordCount = stream.ReadInt();
			FishData[] temp = new FishData[recordCount];
			for (int recordIndex = 0; recordIndex < recordCount; recordIndex++)
			{
				FishData record = new FishData();
				record.id = stream.ReadInt();
				// Both strings are read with ReadCompressedUTF16 before any numeric field.
				// rareRank comes from ReadByte, while the size, book and avatar values are full
				// ints.
				record.name = stream.ReadCompressedUTF16();
				record.explanation = stream.ReadCompressedUTF16();
				record.rareRank = stream.ReadByte();
				record.baseSize = stream.ReadInt();
				record.minSize = stream.ReadInt();
				record.maxSize = stream.ReadInt();
				record.bookNo = stream.ReadInt();
				record.avatarId = stream.ReadInt();
				temp[recordIndex] = record;
			}
			records = temp;
		}
	}
}
