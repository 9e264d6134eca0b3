/*
 * Loads fishing drop entries and draws one at random for a drop table id, a group and a time.
 * GetListByFishingDropId gathers the entries for a table id and caches them. Lottery scans that
 * list from the end for an entry of the requested group whose timeMs is at or below the given
 * time. LotteryByGroupId then makes a weighted draw among the entries that share that group and
 * that exact timeMs. A NextLottery result makes the scan continue instead of returning.
 */
using System.Collections.Generic;

namespace Briletro
{
	public class FishingDropData : IdData
	{
		public int groupId;
		public int timeMs;
		public int weight;
		public FishingDropCategory dropCategory;
		public int rewardId;
	}

	public class MasterFishingDropData
	{
		public FishingDropData[] records;
		private Dictionary<int, List<FishingDropData>> recordsDictionary = new Dictionary<int, List<FishingDropData>>();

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
			records = new FishingDropData[0];
		}

		public List<FishingDropData> GetListByFishingDropId(int fishingDropId)
		{
			List<FishingDropData> list;
			if (!recordsDictionary.TryGetValue(fishingDropId, out list))
			{
				int index, count;
				if (MasterHelper.BinarySearch<FishingDropData>(fishingDropId, records, out index, out count))
				{
					list = new List<FishingDropData>();
					for (int i = index; i < count; ++i)
					{
						list.Add(records[i]);
					}

					recordsDictionary.Add(fishingDropId, list);
				}
			}
			return list;
		}

		/// <summary>
		/// Returns null in four cases: the table id is unknown, no entry qualifies, the draw has
		/// zero total weight, or a NextLottery result stops the scan.
		/// </summary>
		public FishingDropData Lottery(int fishingDropId, int groupId, int timeMs)
		{
			List<FishingDropData> list = GetListByFishingDropId(fishingDropId);
			FishingDropData drop = null;

			if (list != null)
			{
				// Because the walk runs backwards, the first qualifying entry it meets is the last
				// one in list order.
				for (int i = (list.Count - 1); i >= 0; --i)
				{
					FishingDropData item = list[i];
					if ((item.groupId == groupId) && (item.timeMs <= timeMs))
					{
						FishingDropData lotteryDrop = LotteryByGroupId(list, item.groupId, item.timeMs);
						if ((lotteryDrop != null) && (lotteryDrop.dropCategory == FishingDropCategory.NextLottery))
						{
							// On a NextLottery draw, the time limit becomes the drawn entry's
							// timeMs and the scan moves on toward the start of the list. If the
							// drawn rewardId equals the current time, the scan stops instead and
							// drop stays null.
							if (lotteryDrop.rewardId != timeMs)
							{
								timeMs = lotteryDrop.timeMs;
							}
							else
							{
								break;
							}
						}
						else
						{
							drop = lotteryDrop;
							break;
						}
					}
				}
			}
			return drop;
		}

		/// <summary>
		/// Works in two passes. The first sums the weights of entries with this group and exactly
		/// this timeMs. The second walks those entries again, subtracting each weight until the
		/// random value falls inside one. Example: weights 3 and 1 give a total of 4, and
		/// Random.Range(0, 4) returns 0 to 3. Values 0 to 2 pick the first entry, while 3 becomes 0
		/// after subtracting 3 and picks the second.
		/// </summary>
		private FishingDropData LotteryByGroupId(List<FishingDropData> list, int groupId, int timeMs)
		{
			FishingDropData lotteryDrop = null;
			int weight = 0;

			for (int i = 0, count = list.Count; i < count; ++i)
			{
				FishingDropData item = list[i];
				if ((item.groupId == groupId) && (item.timeMs == timeMs))
				{
					weight += item.weight;
				}
			}

			// A total of zero skips the draw and returns null, and Lottery then returns that null
			// as its result.
			if (weight > 0)
			{
				int lottery = UnityEngine.Random.Range(0, weight);
				for (int i = 0, count = list.Count; i < count; ++i)
				{
					FishingDropData item = list[i];
					if ((item.groupId == groupId) && (item.timeMs == timeMs))
					{
						if (lottery < item.weight)
						{
							lotteryDrop = item;
							break;
						}
						lottery -= item.weight;
					}
				}
			}
			return lotteryDrop;
		}

		private static void LoadForVersion1(ByteArrayInputStream stream, out FishingDropData[] records)
		{
			int recordCount = stream.ReadInt();
			FishingDropData[] temp = new FishingDropData[recordCount];
			for (int recordIndex = 0; recordIndex < recordCount; recordIndex++)
			{
				FishingDropData record = new FishingDropData();
				record.id = stream.ReadInt();
				record.groupId = stream.ReadInt();
				record.timeMs = stream.ReadInt();
				record.weight = stream.ReadInt();
				record.dropCategory = (FishingDropCategory)stream.ReadByte();
				record.rewardId = stream.ReadInt();
				temp[recordIndex] = record;
			}
			records = temp;
		}
	}
}
