/*
 * Loads warp records from a versioned binary asset and groups them by id; each record gives a map
 * position id and a fare. GetListByWarpId finds the run of records for an id with
 * MasterHelper.BinarySearch and caches the list. LoadBinary and Unload clear that cache so it
 * never outlives the records it was built from.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Briletro
{
	public class WarpData : IdData
	{
		public int warpMapPosId;
		public int fare;
	}
	
	public class MasterWarpData
	{
		public WarpData[] records;
		
		private Dictionary<int, List<WarpData>> recordsDictionary = new Dictionary<int, List<WarpData>>();
		
		public MasterWarpData()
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
			recordsDictionary.Clear();

			var stream = new ByteArrayInputStream (data);
			
			stream.ReadInt();
			var ver = stream.ReadInt();
			switch(ver) {
			case 1:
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
			recordsDictionary.Clear();

			records = new WarpData[0];
		}
		
		/// <summary>
		/// Several records may share one warp id, and the list holds all of them in stored order.
		/// An id that is not found gives null and is not cached.
		/// </summary>
		public List<WarpData> GetListByWarpId(int warpId)
		{
			List<WarpData> list;
			
			if (recordsDictionary.TryGetValue (warpId, out list))
			{
				return list;
			}
			
			int index;
			int count;
			if (MasterHelper.BinarySearch(warpId, records, out index, out count))
			{
				list = new List<WarpData>();
				for(int i=index; i<count; ++i)
					list.Add(records[i]);

				recordsDictionary.Add(warpId, list);
			}
			return list;
		}

		
		private static void LoadForVersion1(ByteArrayInputStream stream, out WarpData[] records)
		{
			var tmpRecords = new WarpData[stream.ReadInt()];
			for (int j = 0; j < tmpRecords.Length; j++) {
				var record = new WarpData();
				record.id = stream.ReadInt();
				record.warpMapPosId = stream.ReadInt();
				record.fare = stream.ReadInt();
				tmpRecords[j] = record;
			}
			records = tmpRecords;
		}
	}
}
