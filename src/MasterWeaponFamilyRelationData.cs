/*
 * Maps weapon family ids to the item categories they include, loaded from a versioned binary
 * asset. GetListByWeaponFamilyId finds the records that share a family id with
 * MasterHelper.BinarySearch and caches them per id. CheckUsableWeapon scans that list for a
 * category. The cache is cleared on every load and unload so lists never point into a replaced
 * records array.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace Briletro
{
	public class WeaponFamilyRelationData : IdData
	{
		public ItemCategory itemCategory;
	}
	
	public class MasterWeaponFamilyRelationData
	{
		public WeaponFamilyRelationData[] records;
		
        /// <summary>
        /// Keyed by family id and filled lazily by GetListByWeaponFamilyId.
        /// </summary>
        private Dictionary<int, List<WeaponFamilyRelationData>> recordsDictionary = new Dictionary<int, List<WeaponFamilyRelationData>>();

		public MasterWeaponFamilyRelationData()
		{
		}
		
		public bool Load (UnityEngine.Object res)
		{
			TextAsset text = res as TextAsset;
			if (text == null) {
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
			records = new WeaponFamilyRelationData[0];
		}
		
		private static void LoadForVersion1(ByteArrayInputStream stream, out WeaponFamilyRelationData[] records)
		{
			var tmprecords = new WeaponFamilyRelationData[stream.ReadInt()];
			for (int j = 0; j < tmprecords.Length; j++) {
				var record = new WeaponFamilyRelationData();
				record.id = stream.ReadInt();
				// The category is stored as a full int and cast to ItemCategory.
				record.itemCategory = (ItemCategory)stream.ReadInt();
				tmprecords[j] = record;
			}
			records = tmprecords;
		}

        public List<WeaponFamilyRelationData> GetListByWeaponFamilyId(int weaponFamilyId)
        {
            List<WeaponFamilyRelationData> list;
            
            if (recordsDictionary.TryGetValue (weaponFamilyId, out list))
            {
                return list;
            }
            
            int index;
            int count;
            if (MasterHelper.BinarySearch(weaponFamilyId, records, out index, out count))
            {
                list = new List<WeaponFamilyRelationData>();
                for(int i=index; i<count; ++i)
                    list.Add(records[i]);

                // Only hits are cached, so repeated misses search again.
                recordsDictionary.Add(weaponFamilyId, list);
            }
            return list;
        }

        /// <summary>
        /// Family id 0 allows every category. Otherwise the category must appear among the family's
        /// records: a family with rows for two categories accepts those two and rejects any other,
        /// and an unknown family rejects all.
        /// </summary>
        public bool CheckUsableWeapon(int weaponFamilyId, ItemCategory itemCategory)
        {
            if (weaponFamilyId == 0)
            {
                return true;
            }
            List<WeaponFamilyRelationData> list = GetListByWeaponFamilyId(weaponFamilyId);
            if (list != null)
            {
                for (int i=0; i<list.Count; ++i)
                {
                    WeaponFamilyRelationData data = list[i];
                    if (data.itemCategory == itemCategory)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
	}
}
