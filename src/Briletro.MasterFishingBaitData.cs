/*
 * Loads bait records and finds one by id through MasterHelper.BinarySearch. Each record holds a
 * minimum and maximum hit time and a group id. LoadBinary parses version 1 only and empties
 * records otherwise.
 */
namespace Briletro
{
	public class FishingBaitData : IdData
	{
		public int hitTimeMsMin;
		public int hitTimeMsMax;
		public int groupId;
	}

	public class MasterFishingBaitData
	{
		public FishingBaitData[] records;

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
			records = new FishingBaitData[0];
		}

		public FishingBaitData GetById(int id)
		{
			return MasterHelper.BinarySearch<FishingBaitData>(id, records);
		}

		/// <summary>
		/// Records are built into temp and the field is assigned last, so records changes only once
		/// the loop completes. Each record is four ints in this order: id, hitTimeMsMin,
		/// hitTimeMsMax, groupId.
		/// </summary>
		private static void LoadForVersion1(ByteArrayInputStream stream, out FishingBaitData[] records)
		{
			int recordCount = stream.ReadInt();
			FishingBaitData[] temp = new FishingBaitData[recordCount];
			for (int recordIndex = 0; recordIndex < recordCount; recordIndex++)
			{
				FishingBaitData record = new FishingBaitData();
				record.id = stream.ReadInt();
				record.hitTimeMsMin = stream.ReadInt();
				record.hitTimeMsMax = stream.ReadInt();
				record.groupId = stream.ReadInt();
				temp[recordIndex] = record;
			}
			records = temp;
		}
	}
}
