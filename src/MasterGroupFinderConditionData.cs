/*
 * Loads group finder condition records from a versioned binary asset. Each record is a list of
 * elements holding an optional show condition, a quest to clear and a level range. LoadBinary
 * skips a header int, reads the version and parses rows whose length varies with each element's
 * show condition type. GetById binary-searches the id-ordered records.
 */
using UnityEngine;

namespace Briletro {
	public class GroupFinderConditionData : IdData
	{
		public GroupFinderConditionElemData[] elems;
	}

	public class GroupFinderConditionElemData
	{
		public GroupFinderContentShowConditionType showConditionType;
		public int showConditionQuestId;
		public int showConditionQuestSequence;
		public int clearQuestId;
		public int minLevel;
		public int maxLevel;
	}

	public class MasterGroupFinderConditionData {
		public GroupFinderConditionData[] records;

		public MasterGroupFinderConditionData() 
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
			records = new GroupFinderConditionData[0];
		}

		/// <summary>
		/// Also true after Unload or a failed load, since both leave an empty array. It is false
		/// only while records has never been assigned.
		/// </summary>
		public bool IsReady()
		{
			return records != null;
		}

		public GroupFinderConditionData GetById(int id)
		{
			return MasterHelper.BinarySearch<GroupFinderConditionData>(id, records);
		}

		private static void LoadForVersion1(ByteArrayInputStream stream, out GroupFinderConditionData[] records) {
			int count = stream.ReadInt();
			var recordList = new GroupFinderConditionData[count];
			
			for(int n = 0; n < recordList.Length; ++n) {
				var record = new GroupFinderConditionData();
				record.id = stream.ReadInt();
				var elemCount = stream.ReadByte();
				var elemList = new GroupFinderConditionElemData[elemCount];
				for(int i = 0; i < elemList.Length; ++i) {
					var elem = new GroupFinderConditionElemData();
					elem.showConditionType = (GroupFinderContentShowConditionType)stream.ReadByte();
					// Which fields are present depends on the type byte. None has no quest fields,
					// every other type adds a quest id int, and QuestOffer also adds a sequence
					// byte. Skipped fields stay 0, and reading them out of step would shift every
					// later field.
					if(elem.showConditionType != GroupFinderContentShowConditionType.None) {
						elem.showConditionQuestId = stream.ReadInt();
						if(elem.showConditionType == GroupFinderContentShowConditionType.QuestOffer) {
							elem.showConditionQuestSequence = stream.ReadByte();
						}
					}
					// These three ints are present in every element, whatever its type.
					elem.clearQuestId = stream.ReadInt();
					elem.minLevel = stream.ReadInt();
					elem.maxLevel = stream.ReadInt();
					elemList[i] = elem;
				}
				record.elems = elemList;
				recordList[n] = record;
			}
			
			records = recordList;
		}
	}
}
