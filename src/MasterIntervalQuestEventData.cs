// Quest/quest-event interval master table: one id may own several date-time windows.
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Briletro
{
	public class IntervalQuestEventData : IdData
	{
		public string startTimeIntervalString;
		public string endTimeIntervalString;
		private long _startTime;
		private long _endTime;

		public DateTime GetStartDateTime()
		{
			return DateTime.Parse(startTimeIntervalString);
		}

		public DateTime GetEndDateTime()
		{
			return DateTime.Parse(endTimeIntervalString);
		}

		public long GetStartTime()
		{
			if(_startTime == 0) {
				_startTime = GetStartDateTime().Ticks;
			}
			return _startTime;
		}

		public long GetEndTime()
		{
			if(_endTime == 0) {
				_endTime = GetEndDateTime().Ticks;
			}
			return _endTime;
		}

		public bool IsInnerInterval(long targetTime)
		{
			return GetStartTime() <= targetTime && targetTime <= GetEndTime();
		}
	}

	public class MasterIntervalQuestEventData
	{
		public IntervalQuestEventData[] records;

		public MasterIntervalQuestEventData()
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
			records = new IntervalQuestEventData[0];
		}

		public bool IsReady()
		{
			return records != null;
		}

		/// <summary>
		/// All windows of the id in record order, or null when the id has none.
		/// </summary>
		public List<IntervalQuestEventData> GetListById(int id)
		{
			int low, high;
			if(!MasterHelper.BinarySearch(id, records, out low, out high)) {
				return null;
			}
			var list = new List<IntervalQuestEventData>(high - low);
			for(int i = low; i < high; ++i) {
				list.Add(records[i]);
			}
			return list;
		}

		/// <summary>
		/// The window of the id that holds nowTime (ticks), or null.
		/// </summary>
		public IntervalQuestEventData IsInnerInterval(int id, long nowTime)
		{
			int low, high;
			if(MasterHelper.BinarySearch(id, records, out low, out high)) {
				for(int i = low; i < high; ++i) {
					if(records[i].IsInnerInterval(nowTime)) {
						return records[i];
					}
				}
			}
			return null;
		}

		/// <summary>
		/// True when one of the id's windows has already ended at nowTime (ticks).
		/// </summary>
		public bool IsEndIntervalAny(int id, long nowTime)
		{
			int low, high;
			if(MasterHelper.BinarySearch(id, records, out low, out high)) {
				for(int i = low; i < high; ++i) {
					if(records[i].GetEndTime() < nowTime) {
						return true;
					}
				}
			}
			return false;
		}

		public bool IsInnerIntervalForQuestEvent(int id, DateTime now)
		{
			DateTime start, end;
			return IsInnerIntervalForQuestEvent(id, now, out start, out end);
		}

		/// <summary>
		/// Weekday events repeat every day: a window's time of day is laid on the date of now,
		/// and start and end are that day's bounds of the first window holding now.
		/// </summary>
		public bool IsInnerIntervalForQuestEvent(int id, DateTime now, out DateTime start, out DateTime end)
		{
			start = DateTime.MinValue;
			end = DateTime.MinValue;
			int low, high;
			if(MasterHelper.BinarySearch(id, records, out low, out high)) {
				for(int i = low; i < high; ++i) {
					DateTime s = now.Date + records[i].GetStartDateTime().TimeOfDay;
					DateTime e = now.Date + records[i].GetEndDateTime().TimeOfDay;
					if(s <= now && now <= e) {
						start = s;
						end = e;
						return true;
					}
				}
			}
			return false;
		}

		private static void LoadForVersion1(ByteArrayInputStream stream, out IntervalQuestEventData[] records) {
			var recordList = new IntervalQuestEventData[stream.ReadInt()];
			for(int n = 0; n < recordList.Length; ++n) {
				var record = new IntervalQuestEventData();
				record.id = stream.ReadInt();
				record.startTimeIntervalString = stream.ReadCompressedUTF8();
				record.endTimeIntervalString = stream.ReadCompressedUTF8();
				recordList[n] = record;
			}
			records = recordList;
		}
	}
}
