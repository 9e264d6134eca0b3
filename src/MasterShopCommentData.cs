/*
 * Holds timed shop comments and a loader that fills them from a versioned binary asset.
 * ShopCommentData parses its start and end strings with DateTime.Parse on first use and caches the
 * ticks for IsInnerInterval. LoadBinary skips a leading int, reads a version and picks a reader.
 * Versions 1 and 2 differ only in the third field of each record.
 */
using System;
using UnityEngine;

namespace Briletro
{
	public class ShopCommentData : IdData
    {
        public int categoryId;
		public string comment;
		public string startTimeIntervalString;
		public string endTimeIntervalString;
		/// <summary>
		/// A zero tick count marks a value not yet parsed, so a bound that parses to tick 0 is
		/// parsed again on each call.
		/// </summary>
		private long startTime = 0;
		private long endTime = 0;
		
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
			if (startTime == 0) {
				startTime = GetStartDateTime().Ticks;
			}
			return startTime;
		}
		
		public long GetEndTime()
		{
			if (endTime == 0) {
				endTime = GetEndDateTime().Ticks;
			}
			return endTime;
		}
		
		public bool IsInnerInterval(long targetTime)
		{
            // These locals shadow the cache fields, and the getters fill the fields. Both bounds
            // are inclusive: start 100 and end 200 accept 100 and 200 but not 201.
            long startTime = GetStartTime();
            long endTime = GetEndTime();
            if (startTime <= targetTime && targetTime <= endTime)
            {
                return true;
            }
            return false;
		}
		
	}
	
	public class MasterShopCommentData
	{
		public ShopCommentData[] records;
		
		public MasterShopCommentData()
		{
		}
		
		public bool Load (UnityEngine.Object res)
		{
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
			
			stream.ReadInt();
			var ver = stream.ReadInt();
			switch(ver) {
			case 1: // Version1
				LoadForVersion1(stream, out records);
				break;
            case 2: // Version2
                LoadForVersion2(stream, out records);
                break;
			default:
				Unload();
				return false;
			}
			return true;
		}
		
		public void Unload ()
		{
			records = new ShopCommentData[0];
		}
		
		private static void LoadForVersion1(ByteArrayInputStream stream, out ShopCommentData[] records)
		{
			var tmprecords = new ShopCommentData[stream.ReadInt()];
			for (int j = 0; j < tmprecords.Length; j++) {
				var record = new ShopCommentData();
				record.id = stream.ReadInt();
				record.categoryId = stream.ReadInt();
				// Version 1 stores an int where version 2 keeps the comment text. The int is read
				// to keep the stream aligned and then dropped, which leaves comment null.
				stream.ReadInt();
				record.startTimeIntervalString = stream.ReadCompressedUTF8();
				record.endTimeIntervalString = stream.ReadCompressedUTF8();
				tmprecords[j] = record;
			}
			records = tmprecords;
		}

        private static void LoadForVersion2(ByteArrayInputStream stream, out ShopCommentData[] records)
		{
			var tmprecords = new ShopCommentData[stream.ReadInt()];
			for (int j = 0; j < tmprecords.Length; j++) {
				var record = new ShopCommentData();
				record.id = stream.ReadInt();
				record.categoryId = stream.ReadInt();
                record.comment = stream.ReadCompressedUTF16();
				record.startTimeIntervalString = stream.ReadCompressedUTF8();
				record.endTimeIntervalString = stream.ReadCompressedUTF8();
				tmprecords[j] = record;
			}
			records = tmprecords;
		}
	}
	

}
