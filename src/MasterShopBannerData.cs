/*
 * Holds timed shop banners and a loader that fills them from a versioned binary asset. Each
 * ShopBannerData keeps its start and end as strings, parses them with DateTime.Parse on first use
 * and caches the ticks. IsInnerInterval can then compare a tick count against the window without
 * parsing again. MasterShopBannerData reads records in stored order and finds them by id with
 * MasterHelper.BinarySearch.
 */
using System;
using UnityEngine;

namespace Briletro
{
	public class ShopBannerData : IdData
	{
		public ShopBannerCategory bannerCategory;
		public int viewId;
		public int bannerId;
		public string startTimeIntervalString;
		public string endTimeIntervalString;
		
        /// <summary>
        /// Zero means not yet computed, so a date that parses to tick 0 is parsed again on every
        /// call.
        /// </summary>
        private long _startTime = 0L;
        private long _endTime = 0L;
		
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
			if (_startTime == 0L)
				_startTime = GetStartDateTime().Ticks;

			return _startTime;
		}

		public long GetEndTime()
		{
			if (_endTime == 0L)
				_endTime = GetEndDateTime().Ticks;
			
			return _endTime;
		}
		
		/// <summary>
		/// Both ends are inclusive, and targetTime must be in DateTime ticks. A string that cannot
		/// be parsed throws from DateTime.Parse here.
		/// </summary>
		public bool IsInnerInterval(long targetTime)
		{
            long startTime = GetStartTime();
            long endTime = GetEndTime();
            if (startTime <= targetTime && targetTime <= endTime)
            {
                return true;
            }
            return false;
		}
		
	}
	
	public class MasterShopBannerData
	{
		public ShopBannerData[] records;
		
		public MasterShopBannerData()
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
			default:
				Unload();
				return false;
			}
			return true;
		}
		
		public void Unload ()
		{
			records = new ShopBannerData[0];
		}
		
		public ShopBannerData GetById(int id)
		{
			return MasterHelper.BinarySearch(id, records);
		}
		
		private static void LoadForVersion1(ByteArrayInputStream stream, out ShopBannerData[] records)
		{
			var tmprecords = new ShopBannerData[stream.ReadInt()];
			for (int j = 0; j < tmprecords.Length; j++) {
				var record = new ShopBannerData();
				record.id = stream.ReadInt();
				// The category is stored as a single byte and cast to the enum.
				record.bannerCategory = (ShopBannerCategory)stream.ReadByte();
				record.viewId = stream.ReadInt();
				record.bannerId = stream.ReadInt();
				record.startTimeIntervalString = stream.ReadCompressedUTF8();
				record.endTimeIntervalString = stream.ReadCompressedUTF8();
				tmprecords[j] = record;
			}
			records = tmprecords;
		}
	}
}
