/*
 * Loads hair rows from a versioned binary asset and returns groups of rows that share an id,
 * caching each group. GetListByHairId compares its argument with each row's id field through the
 * range binary search, so records must be sorted by id. The cache holds lists built from the
 * current array and is cleared before each load and on unload.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Briletro {
	public class HairData : IdData
	{
		public GenderType gender;
		public int hairId;
		public int hairIconId;
		public int hairSortId;
		public bool lockFlag;
		public int bitNum;
	}

	public class MasterHairData {
		public HairData[] records;
		
		Dictionary<int, List<HairData>> recordsDictionary = new Dictionary<int, List<HairData>>();
		
		public MasterHairData() 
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
			records = new HairData[0];
		}

		/// <summary>
		/// The argument is matched against each row's id, not the hairId field. Returns null when
		/// nothing matches, and that miss is not cached, so the next call searches again.
		/// </summary>
		public List<HairData> GetListByHairId(int hairId)
		{
			List<HairData> result;
			
			if(!recordsDictionary.TryGetValue(hairId, out result)) {
				int low, high;
				if(MasterHelper.BinarySearch<HairData>(hairId, records, out low, out high)) {
					result = new List<HairData>();
					for(int i = low; i < high; ++i) {
						result.Add(records[i]);
					}
					recordsDictionary.Add(hairId, result);
				}
			}
			
			return result;
		}

		private static void LoadForVersion1(ByteArrayInputStream stream, out HairData[] records) {
			int count = stream.ReadInt();
			HairData[] recordList = new HairData[count];

			for(int n = 0; n < count; ++n) {
				HairData record = new HairData();
				record.id = stream.ReadInt();
				// Gender is a single byte. Icon id, sort id and bitNum are stored as shorts and
				// widened to int, so the field order must match the data exactly.
				record.gender = (GenderType)stream.ReadByte();
				record.hairId = stream.ReadInt();
				record.hairIconId = stream.ReadShort();
				record.hairSortId = stream.ReadShort();
				record.lockFlag = stream.ReadBool();
				record.bitNum = stream.ReadShort();
				
				recordList[n] = record;
			}

			records = recordList;
		}
	}
}
