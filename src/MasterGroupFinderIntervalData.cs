/*
 * Loads absolute start and end date-time strings for each id from a versioned binary asset and
 * tests whether a tick value falls between them. The strings are parsed with DateTime.Parse only
 * on first use, and their ticks are cached on the record. GetById finds records with a binary
 * search over the id-ordered array.
 */
using UnityEngine;
using System;

namespace Briletro {
	public class GroupFinderIntervalData : IdData
	{
		public string startTimeIntervalString;
		public string endTimeIntervalString;
		/// <summary>
		/// Zero marks a value not yet parsed, so each string is parsed at most once per record
		/// unless it yields tick 0.
		/// </summary>
		private long startTimeTicks;
		private long endTimeTicks;

		public DateTime GetStartDateTime()
		{
			// Parses on every call. A string in an unrecognised format throws FormatException.
			return DateTime.Parse(startTimeIntervalString);
		}
		
		public DateTime GetEndDateTime()
		{
			return DateTime.Parse(endTimeIntervalString);
		}
		
		public long GetStartTimeTicks()
		{
			if(startTimeTicks == 0) {
				startTimeTicks = GetStartDateTime().Ticks;
			}
			return startTimeTicks;
		}
		
		public long GetEndTimeTicks()
		{
			if(endTimeTicks == 0) {
				endTimeTicks = GetEndDateTime().Ticks;
			}
			return endTimeTicks;
		}
		
		/// <summary>
		/// Both ends are inclusive, and the comparison uses raw ticks. The caller's targetTime must
		/// therefore use the same time basis as the stored strings.
		/// </summary>
		public bool IsInnerInterval(long targetTime)
		{
			if((GetStartTimeTicks() <= targetTime)&&(targetTime <= GetEndTimeTicks())) {
				return true;
			}
			return false;
		}
	}

	public class MasterGroupFinderIntervalData {
		public GroupFinderIntervalData[] records;

		public MasterGroupFinderIntervalData() 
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
			records = new GroupFinderIntervalData[0];
		}

		/// <summary>
		/// Also true after a failed load, because Unload assigns an empty array rather than null.
		/// </summary>
		public bool IsReady()
		{
			return records != null;
		}

		public GroupFinderIntervalData GetById(int id)
		{
			return MasterHelper.BinarySearch<GroupFinderIntervalData>(id, records);
		}

		private static void LoadForVersion1(ByteArrayInputStream stream, out GroupFinderIntervalData[] records) {
			int count = stream.ReadInt();
			var recordList = new GroupFinderIntervalData[count];

			for(int n = 0; n < recordList.Length; ++n) {
				var record = new GroupFinderIntervalData();
				record.id = stream.ReadInt();
				record.startTimeIntervalString = stream.ReadCompressedUTF8();
				record.endTimeIntervalString = stream.ReadCompressedUTF8();
				recordList[n] = record;
			}
			
			records = recordList;
		}
	}
}
