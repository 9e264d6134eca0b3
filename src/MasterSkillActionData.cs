/*
 * Loads skill action records from a versioned binary asset and picks one at random for a given
 * skill and trigger. GetListBySkillId finds the run of records for a skill id with
 * MasterHelper.BinarySearch and caches the list per id. Lottery then draws uniformly among the
 * entries whose trigger matches. LoadBinary and Unload clear that cache so that lists built from
 * old records are not returned.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Briletro
{
	public class SkillActionData : IdData
	{
		public int subKey;
		public SkillActionTrigger trigger;
		public string talk;
		public string voiceName;
		public string effectName;
	}
	
	public class MasterSkillActionData
	{
		public SkillActionData[] records;
		
		private Dictionary<int, List<SkillActionData>> recordsDictionary = new Dictionary<int, List<SkillActionData>>();
		
		public MasterSkillActionData()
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
			// The cache is cleared before parsing because its lists hold references into the old
			// records array.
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
			records = new SkillActionData[0];
		}
		
		/// <summary>
		/// Returns null when the search finds nothing. A miss is not cached, so the search runs
		/// again on every such call.
		/// </summary>
		public List<SkillActionData> GetListBySkillId(int skillId)
		{
			List<SkillActionData> list;
			
			if (recordsDictionary.TryGetValue (skillId, out list))
			{
				return list;
			}
			
			int index;
			int count;
			if (MasterHelper.BinarySearch(skillId, records, out index, out count))
			{
				list = new List<SkillActionData>();
				for(int i=index; i<count; ++i)
					list.Add(records[i]);

				recordsDictionary.Add(skillId, list);
			}
			return list;
		}
		
		public SkillActionData Lottery(int skillId, SkillActionTrigger trigger)
		{
			List<SkillActionData> list = GetListBySkillId(skillId);
			SkillActionData retval = null;
			
			if (list != null)
			{
				// Every matching record weighs 100, so the draw is uniform. With three matches,
				// rate is 300; r = 150 skips the first match (r becomes 50) and picks the second.
				int rate = 0;
				for(int i=0, count = list.Count;i<count;++i){
					SkillActionData record = list[i];
					if (record.trigger == trigger) {
						rate += 100;
					}
				}
				// No list, or no record with a matching trigger, yields null.
				if (rate > 0) {
					int r = UnityEngine.Random.Range(0, rate);
					for(int i=0, count = list.Count;i<count;++i){
						SkillActionData record = list[i];
						if (record.trigger == trigger) {
							if (r < 100) {
								retval = record;
								break;
							}
							r -= 100;
						}
					}
				}
			}
			
			return retval;
		}
		
		private static void LoadForVersion1(ByteArrayInputStream stream, out SkillActionData[] records)
		{
			var tmpRecords = new SkillActionData[stream.ReadInt()];
			for (int j = 0; j < tmpRecords.Length; j++) {
				var record = new SkillActionData();
				record.id = stream.ReadInt();
				record.subKey = stream.ReadInt();
				record.trigger = (SkillActionTrigger)stream.ReadByte();
				record.talk = stream.ReadCompressedUTF16();
				record.voiceName = stream.ReadCompressedUTF8();
				record.effectName = stream.ReadCompressedUTF8();
				tmpRecords[j] = record;
			}
			records = tmpRecords;
		}
	}
}
