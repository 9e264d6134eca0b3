/*
 * Loads housing expansion rows of five ints each from a versioned binary asset and looks them up
 * by id with a binary search over records.
 */
using UnityEngine;

namespace Briletro {
	public class HousingNpcuiExpandData : IdData
	{
		public int retainNum;
		public int floorNum;
		public int roomNum;
		public int unlockId;
	}

	public class MasterHousingNpcuiExpandData {
		public HousingNpcuiExpandData[] records;

		public MasterHousingNpcuiExpandData() 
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
			ByteArrayInputStream stream = new ByteArrayInputStream(data);
			stream.ReadInt();
			// Skips one header int, then reads the version. Any version other than 1 empties
			// records and returns false.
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
			// Assigns an empty array rather than null, so GetById still runs after an unsuccessful
			// load and returns null.
			records = new HousingNpcuiExpandData[0];
		}

		public HousingNpcuiExpandData GetById(int id)
		{
			return MasterHelper.BinarySearch<HousingNpcuiExpandData>(id, records);
		}

		/// <summary>
		/// Reads id, retainNum, floorNum, roomNum and unlockId in that order. The order must match
		/// the data exactly.
		/// </summary>
		private static void LoadForVersion1(ByteArrayInputStream stream, out HousingNpcuiExpandData[] records) {
			int count = stream.ReadInt();
			HousingNpcuiExpandData[] recordList = new HousingNpcuiExpandData[count];

			for(int n = 0; n < count; ++n) {
				HousingNpcuiExpandData record = new HousingNpcuiExpandData();
				record.id = stream.ReadInt();
				record.retainNum = stream.ReadInt();
				record.floorNum = stream.ReadInt();
				record.roomNum = stream.ReadInt();
				record.unlockId = stream.ReadInt();
				
				recordList[n] = record;
			}

			records = recordList;
		}
	}
}
