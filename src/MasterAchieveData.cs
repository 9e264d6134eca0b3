// Achievement master table: what an achievement counts, how many it needs, and its rewards.
using UnityEngine;
using System;

namespace Briletro
{
	public class AchieveData : IdData
	{
		public class RewardItemData
		{
			public int Id;
			public int Count;
		}

		public AchievementCategory ReferParam;
		public int iconId;
		public int ConditionCount;
		public int rewardZell;
		public int rewardGem;
		public int rewardKariGold;
		public int rewardTitleID;
		public RewardItemData[] rewardItemDataAry;
		public int sortId;
		public string BeforeTitle;
		public string BeforeDescription;
		public string AfterTitle;
		public string AfterDescription;
	}

	public class MasterAchieveData
	{
		public AchieveData[] records;

		public MasterAchieveData()
		{
		}

		public bool Load (UnityEngine.Object res)
		{
			// as TextAsset yields null for a null resource and for any other asset type, so both
			// cases empty the table and return false.
			TextAsset text = res as TextAsset;
			if (text == null)
			{
				Unload ();
				return false;
			}
			return LoadBinary(text.bytes);
		}

		public bool LoadBinary (byte[] data)
		{
			var stream = new ByteArrayInputStream (data);

			// The leading int is skipped; only version 1 is accepted, and any other value empties
			// records and returns false.
			stream.ReadInt();
			var ver = stream.ReadInt();
			switch(ver) {
			case 1: // Version1
				LoadForVersion1(stream, out records);
				break;
			default:
				Unload();
				return false;
			}
			return true;
		}

		public void Unload ()
		{
			records = new AchieveData[0];
		}

		public bool IsReady ()
		{
			// Null only before the first Load or Unload; a failed load leaves an empty array and
			// still counts as ready.
			return records != null;
		}

		public AchieveData GetById(int id)
		{
			return MasterHelper.BinarySearch(id, records);
		}

		private static void LoadForVersion1(ByteArrayInputStream stream, out AchieveData[] records)
		{
			// Each row: id, category, icon, condition count and four reward ints, then a one-byte
			// reward item count followed by that many id/count int pairs, then sortId and four
			// UTF-16 strings.
			var tmprecords = new AchieveData[stream.ReadInt()];
			for (int j = 0; j < tmprecords.Length; j++) {
				var record = new AchieveData();
				record.id = stream.ReadInt();
				record.ReferParam = (AchievementCategory)stream.ReadInt();
				record.iconId = stream.ReadInt();
				record.ConditionCount = stream.ReadInt();
				record.rewardZell = stream.ReadInt();
				record.rewardGem = stream.ReadInt();
				record.rewardKariGold = stream.ReadInt();
				record.rewardTitleID = stream.ReadInt();
				// A count of zero gives an empty array, never null, so callers can loop over
				// rewardItemDataAry without a null check.
				record.rewardItemDataAry = new AchieveData.RewardItemData[stream.ReadByte()];
				for (int k = 0; k < record.rewardItemDataAry.Length; k++) {
					var item = new AchieveData.RewardItemData();
					item.Id = stream.ReadInt();
					item.Count = stream.ReadInt();
					record.rewardItemDataAry[k] = item;
				}
				record.sortId = stream.ReadInt();
				// The four strings come in fixed order: before title, before description, after
				// title, after description.
				record.BeforeTitle = stream.ReadCompressedUTF16();
				record.BeforeDescription = stream.ReadCompressedUTF16();
				record.AfterTitle = stream.ReadCompressedUTF16();
				record.AfterDescription = stream.ReadCompressedUTF16();
				tmprecords[j] = record;
			}
			// records is replaced only once all rows have been read.
			records = tmprecords;
		}
	}
}
