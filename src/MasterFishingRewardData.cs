/*
 * Loads fishing reward rows from a versioned binary asset and serves them grouped by id. Load
 * unwraps a TextAsset and passes its bytes to LoadBinary, which reads the rows into records.
 * GetListByFishingRewardId binary-searches records for the run of rows that share an id and caches
 * that list, so records must be sorted by id.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Briletro {
	public class MasterFishingRewardData {
		public FishingRewardData[] records;
		
		/// <summary>
		/// Maps an id to its matching rows. The lists point into the current records array, so the
		/// map is emptied on every load and unload.
		/// </summary>
		Dictionary<int, List<FishingRewardData>> recordsDictionary = new Dictionary<int, List<FishingRewardData>>();
		
		public MasterFishingRewardData() 
		{
		}

		public bool Load(Object res) 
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
			recordsDictionary.Clear();
			
			ByteArrayInputStream stream = new ByteArrayInputStream(data);
			// The first header int is read only to move past it. The second int selects the row
			// layout.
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
			recordsDictionary.Clear();
			records = new FishingRewardData[0];
		}

		public List<FishingRewardData> GetListByFishingRewardId(int fishingRewardId)
		{
			List<FishingRewardData> result;
			
			// A miss is not cached, so an id with no rows is searched again on each call and the
			// method returns null. Example: with ids 3,5,5,5,8 and argument 5, rows 1 to 3 become
			// a three-item list.
			if(!recordsDictionary.TryGetValue(fishingRewardId, out result)) {
				int low, high;
				if(MasterHelper.BinarySearch<FishingRewardData>(fishingRewardId, records, out low, out high)) {
					result = new List<FishingRewardData>();
					for(int i = low; i < high; ++i) {
						result.Add(records[i]);
					}
					recordsDictionary.Add(fishingRewardId, result);
				}
			}
			
			return result;
		}

		private static void LoadForVersion1(ByteArrayInputStream stream, out FishingRewardData[] records) {
			int count = stream.ReadInt();
			FishingRewardData[] recordList = new FishingRewardData[count];

			for(int n = 0; n < count; ++n) {
				FishingRewardData record = new FishingRewardData();
				record.id = stream.ReadInt();
				record.rewardItemId = stream.ReadInt();
				record.rewardItemNum = stream.ReadInt();
				
				recordList[n] = record;
			}

			records = recordList;
		}
	}
}
