/*
 * Loads id-to-icon rows from a versioned binary asset and looks them up by id with a binary
 * search. The rows are therefore expected in ascending id order as stored.
 */
using UnityEngine;

namespace Briletro {
	public class GachaRewardIconData : IdData
	{
		public int iconId;
	}

	public class MasterGachaRewardIconData {
		public GachaRewardIconData[] records;

		public MasterGachaRewardIconData() 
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

		/// <summary>
		/// An empty array keeps GetById working after a failed load, and it then returns null.
		/// </summary>
		public void Unload() {
			records = new GachaRewardIconData[0];
		}

		public GachaRewardIconData GetById(int id)
		{
			// Returns null when no row has this id.
			return MasterHelper.BinarySearch<GachaRewardIconData>(id, records);
		}

		/// <summary>
		/// Each row is two ints: the id, then the icon id.
		/// </summary>
		private static void LoadForVersion1(ByteArrayInputStream stream, out GachaRewardIconData[] records) {
			int count = stream.ReadInt();
			GachaRewardIconData[] recordList = new GachaRewardIconData[count];

			for(int n = 0; n < count; ++n) {
				GachaRewardIconData record = new GachaRewardIconData();
				record.id = stream.ReadInt();
				record.iconId = stream.ReadInt();
				
				recordList[n] = record;
			}
			
			records = recordList;
		}
	}
}
