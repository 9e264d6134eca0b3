/*
 * Loads housing NPC menu choice rows from a versioned binary asset and finds them by id with a
 * binary search over records. Each row also records its position in the file as localId.
 */
using UnityEngine;

namespace Briletro {
	public class HousingNpcuiChoiceData : IdData
	{
		public int localId;
		public string itemName;
		public int unlockId;
		public string description;
		
		/// <summary>
		/// Both Grade and BgmId simply return id, so they always agree with each other.
		/// </summary>
		public int Grade {
			get {
				return id;
			}
		}

		public int BgmId {
			get {
				return id;
			}
		}
	}
	
	public class MasterHousingNpcuiChoiceData {
		public HousingNpcuiChoiceData[] records;
		
		public MasterHousingNpcuiChoiceData() 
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
			records = new HousingNpcuiChoiceData[0];
		}

		public HousingNpcuiChoiceData GetById(int id)
		{
			// Returns null when the id is absent. Relies on records being stored in ascending id
			// order.
			return MasterHelper.BinarySearch<HousingNpcuiChoiceData>(id, records);
		}

		private static void LoadForVersion1(ByteArrayInputStream stream, out HousingNpcuiChoiceData[] records) {
			int count = stream.ReadInt();
			HousingNpcuiChoiceData[] recordList = new HousingNpcuiChoiceData[count];
			
			for(int n = 0; n < count; ++n) {
				HousingNpcuiChoiceData record = new HousingNpcuiChoiceData();
				// Holds the zero-based file position, kept separately from id, which comes from
				// the data.
				record.localId = n;
				record.id = stream.ReadInt();
				record.itemName = stream.ReadCompressedUTF16();
				record.unlockId = stream.ReadInt();
				record.description = stream.ReadCompressedUTF16();
				
				recordList[n] = record;
			}
			
			records = recordList;
		}
	}
}
