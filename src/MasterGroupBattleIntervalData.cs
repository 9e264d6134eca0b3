/*
 * Decides whether a moment falls inside a weekly group battle window. Each record holds elements
 * that pair a day-of-week bit mask with start and end time-of-day strings. IsInnerInterval tests
 * the target against each element that covers the target's weekday, and each element parses its
 * times lazily and caches them as ticks. Records come from a versioned binary asset and are looked
 * up by id with a binary search.
 */
using UnityEngine;
using System;

namespace Briletro {
	public class GroupBattleIntervalData : IdData
	{
		public GroupBattleIntervalElemData[] elems;

		public bool IsInnerInterval(DateTime targetDateTime)
		{
			var targetDayOfWeek = targetDateTime.DayOfWeek;
			var targetTime = targetDateTime.Ticks;
			// This is midnight of the target's date, the base to which each element's time-of-day
			// offsets are added.
			var targetDayTime = new DateTime(targetDateTime.Year, targetDateTime.Month, targetDateTime.Day).Ticks;
			for(int i = 0, imax = elems.Length; i < imax; ++i) {
				var elem = elems[i];
				if(!elem.HasDayOfWeekFlag(targetDayOfWeek)) {
					continue;
				}
				// Both bounds are inclusive. Example: for a Wednesday 20:30 target and an element
				// with the Wednesday bit, start 20:00 and end 21:00, the check is midnight+20h <=
				// target <= midnight+21h, so the result is true. Windows do not wrap past
				// midnight, so an end earlier than its start never matches.
				var startTime = targetDayTime + elem.GetStartTimeTicks();
				var endTime = targetDayTime + elem.GetEndTimeTicks();
				if((startTime <= targetTime)&&(targetTime <= endTime)) {
					return true;
				}
			}
			return false;
		}
	}

	public class GroupBattleIntervalElemData
	{
		public GroupBattleDayOfWeekFlag dayOfWeekFlags;
		public string startTimeIntervalString;
		public string endTimeIntervalString;
		/// <summary>
		/// Zero means not yet parsed. A start of 00:00 parses to zero ticks, so it is parsed again
		/// on each call, with the same result.
		/// </summary>
		private long startTimeTicks;
		private long endTimeTicks;

		public TimeSpan GetStartTime()
		{
			return TimeSpan.Parse(startTimeIntervalString);
		}
		
		public TimeSpan GetEndTime()
		{
			return TimeSpan.Parse(endTimeIntervalString);
		}
		
		public long GetStartTimeTicks()
		{
			if(startTimeTicks == 0) {
				startTimeTicks = GetStartTime().Ticks;
			}
			return startTimeTicks;
		}
		
		public long GetEndTimeTicks()
		{
			if(endTimeTicks == 0) {
				endTimeTicks = GetEndTime().Ticks;
			}
			return endTimeTicks;
		}
		
		public bool HasDayOfWeekFlag(DayOfWeek dayOfWeek)
		{
			// Bit n stands for DayOfWeek value n, with Sunday as bit 0 and Saturday as bit 6. For
			// example, Wednesday (3) tests mask 8.
			return ((((int)dayOfWeekFlags)&(1<<((int)dayOfWeek)))!=0);
		}
	}

	public class MasterGroupBattleIntervalData {
		public GroupBattleIntervalData[] records;

		public MasterGroupBattleIntervalData() 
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
			records = new GroupBattleIntervalData[0];
		}

		public GroupBattleIntervalData GetById(int id)
		{
			return MasterHelper.BinarySearch<GroupBattleIntervalData>(id, records);
		}

		private static void LoadForVersion1(ByteArrayInputStream stream, out GroupBattleIntervalData[] records) {
			int count = stream.ReadInt();
			var recordList = new GroupBattleIntervalData[count];

			for(int n = 0; n < recordList.Length; ++n) {
				var record = new GroupBattleIntervalData();
				record.id = stream.ReadInt();
				// The element count and each element's day mask are single bytes, and both time
				// strings are compressed UTF-8.
				var elemCount = stream.ReadByte();
				var elemList = new GroupBattleIntervalElemData[elemCount];
				for(int i = 0; i < elemList.Length; ++i) {
					var elem = new GroupBattleIntervalElemData();
					elem.dayOfWeekFlags = (GroupBattleDayOfWeekFlag)stream.ReadByte();
					elem.startTimeIntervalString = stream.ReadCompressedUTF8();
					elem.endTimeIntervalString = stream.ReadCompressedUTF8();
					elemList[i] = elem;
				}
				record.elems = elemList;
				recordList[n] = record;
			}
			
			records = recordList;
		}
	}
}
