/*
 * Loads fishing point records and hands them out grouped by fishing point id. Each record links to
 * a fishing drop table id and carries a set of day/night cycle flags. LoadBinary clears the group
 * cache and reads version 1. GetListByFishingPointId builds a group on first request through
 * MasterHelper.BinarySearch and keeps it until the next load or unload.
 */
using System.Collections.Generic;

namespace Briletro
{
	public class FishingPointData : IdData
	{
		public int fishingDropId;
		public MapDayNightCycleFlag dayNightCycleFlags;
	}

	public class MasterFishingPointData
	{
		public FishingPointData[] records;
		private Dictionary<int, List<FishingPointData>> recordsDictionary = new Dictionary<int, List<FishingPointData>>();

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
			records = new FishingPointData[0];
		}

		/// <summary>
		/// Unknown ids return null and are searched again on every call. Found groups come back as
		/// the same cached list each time.
		/// </summary>
		public List<FishingPointData> GetListByFishingPointId(int fishingPointId)
		{
			List<FishingPointData> list;
			if (!recordsDictionary.TryGetValue(fishingPointId, out list))
			{
				int index, count;
				if (MasterHelper.BinarySearch<FishingPointData>(fishingPointId, records, out index, out count))
				{
					list = new List<FishingPointData>();
					for (int i = index; i < count; ++i)
					{
						list.Add(records[i]);
					}

					recordsDictionary.Add(fishingPointId, list);
				}
			}
			return list;
		}

		private static void LoadForVersion1(ByteArrayInputStream stream, out FishingPointData[] records)
		{
			int recordCount = stream.ReadInt();
			FishingPointData[] temp = new FishingPointData[recordCount];
			for (int recordIndex = 0; recordIndex < recordCount; recordIndex++)
			{
				FishingPointData record = new FishingPointData();
				record.id = stream.ReadInt();
				record.fishingDropId = stream.ReadInt();
				// The day/night flags come from one ReadByte cast to MapDayNightCycleFlag, so only
				// that byte's bits can be set.
				record.dayNightCycleFlags = (MapDayNightCycleFlag)stream.ReadByte();
				temp[recordIndex] = record;
			}
			records = temp;
		}
	}
}
