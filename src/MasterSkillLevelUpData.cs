/*
 * Loads skill level-up costs from a versioned binary asset and groups them by id. Each record
 * holds a level, a zell cost and three material id and count pairs. GetById gathers the records
 * that share an id with MasterHelper.BinarySearch and caches that list, which
 * SkillData.GetLevelMax reads to find the top level.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Briletro
{
	public class SkillLevelUpData : IdData
	{
		/// <summary>
		/// Fixes both array sizes and the number of id and count pairs read per record.
		/// </summary>
		public const int MaterialItemMax = 3;
		
		public int level;
		public int zell;
		public int[] materialItemIds = new int[MaterialItemMax];
		public int[] materialItemNums = new int[MaterialItemMax];
	}

    public class MasterSkillLevelUpData
    {
        public SkillLevelUpData[] records;

		private Dictionary<int, List<SkillLevelUpData>> recordsDictionary = new Dictionary<int, List<SkillLevelUpData>>();
		
		public MasterSkillLevelUpData()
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
			recordsDictionary.Clear();
			records = new SkillLevelUpData[0];
		}

		/// <summary>
		/// A found id is cached for later calls. An id that is not found returns null and is
		/// searched again next time.
		/// </summary>
		public List<SkillLevelUpData> GetById(int id)
		{
			List<SkillLevelUpData> list;
			
			if (recordsDictionary.TryGetValue (id, out list))
			{
				return list;
			}
			
			int index;
			int count;
			if (MasterHelper.BinarySearch(id, records, out index, out count))
			{
				list = new List<SkillLevelUpData>();
				for(int i=index; i<count; ++i)
					list.Add(records[i]);

				recordsDictionary.Add(id, list);
			}
			return list;
		}
		
		private static void LoadForVersion1(ByteArrayInputStream stream, out SkillLevelUpData[] records)
		{
			var tmpRecords = new SkillLevelUpData[stream.ReadInt()];
			for (int j = 0; j < tmpRecords.Length; j++) {
				var record = new SkillLevelUpData();
				record.id = stream.ReadInt();
				record.level = stream.ReadInt();
				record.zell = stream.ReadInt();
				// The pairs are interleaved in the stream: id, then count, for each slot.
				for (int i = 0; i < SkillLevelUpData.MaterialItemMax; ++i)
                {
                    record.materialItemIds[i] = stream.ReadInt();
                    record.materialItemNums[i] = stream.ReadInt();
                }
				tmpRecords[j] = record;
			}
			records = tmpRecords;
		}
	}
}
