// Achievement interval master table: the date-time window in which an achievement can be claimed.
using UnityEngine;
using System;

namespace Briletro
{
	public class AchievementIntervalData : IdData
	{
		public string startTimeIntervalString;
		public string endTimeIntervalString;
		/// <summary>
		/// Cached tick values where 0 means not yet parsed, so a string that parses to tick 0 is
		/// parsed again on every call.
		/// </summary>
		private long _startTime;
		private long _endTime;

		public long GetStartTime()
		{
			if(_startTime == 0) {
				// DateTime.Parse uses the current culture and throws on a null or unreadable
				// string; the value is cached only when parsing succeeds.
				_startTime = DateTime.Parse(startTimeIntervalString).Ticks;
			}
			return _startTime;
		}

		public long GetEndTime()
		{
			if(_endTime == 0) {
				_endTime = DateTime.Parse(endTimeIntervalString).Ticks;
			}
			return _endTime;
		}

		/// <summary>
		/// Both ends inclusive; targetTime is DateTime ticks.
		/// </summary>
		public bool IsInnerInterval(long targetTime)
		{
			// Example: with start 100 and end 200 ticks, 100 and 200 are inside and 201 is not.
			return GetStartTime() <= targetTime && targetTime <= GetEndTime();
		}
	}

	public class MasterAchievementIntervalData
	{
		public AchievementIntervalData[] records;

		public MasterAchievementIntervalData()
		{
		}

		public bool Load(UnityEngine.Object res)
		{
			TextAsset asset = res as TextAsset;
			if(asset == null) {
				Unload();
				return false;
			}
			return LoadBinary(asset.bytes);
		}

		public bool LoadBinary(byte[] data)
		{
			ByteArrayInputStream stream = new ByteArrayInputStream(data);
			stream.ReadInt();
			int version = stream.ReadInt();
			switch(version) {
			case 1:
				LoadForVersion1(stream, out records);
				break;
			default:
				Unload();
				return false;
			}
			return true;
		}

		public void Unload() {
			records = new AchievementIntervalData[0];
		}

		public bool IsReady()
		{
			return records != null;
		}

		public AchievementIntervalData GetById(int id)
		{
			return MasterHelper.BinarySearch(id, records);
		}

		private static void LoadForVersion1(ByteArrayInputStream stream, out AchievementIntervalData[] records) {
			// Each row is an id followed by two UTF-8 strings, start then end, which stay unparsed
			// until a getter first needs them.
			var recordList = new AchievementIntervalData[stream.ReadInt()];
			for(int n = 0; n < recordList.Length; ++n) {
				var record = new AchievementIntervalData();
				record.id = stream.ReadInt();
				record.startTimeIntervalString = stream.ReadCompressedUTF8();
				record.endTimeIntervalString = stream.ReadCompressedUTF8();
				recordList[n] = record;
			}
			records = recordList;
		}
	}
}
