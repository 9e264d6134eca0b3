/*
 * Defines group finder content rows, loads them from a versioned binary asset and finds them by id
 * with a binary search over records. LoadBinary skips a header int, reads the version and
 * dispatches to one of two readers. Both readers parse variable-length rows whose player-count and
 * item fields depend on earlier values in the same row.
 */
using UnityEngine;

namespace Briletro {
	public class GroupFinderData : IdData
	{
		public GroupFinderContentCategory contentCategory;
		public string contentName;
		/// <summary>
		/// Only version 1 data fills this field. Version 2 supplies bannerId instead, and the field
		/// keeps its default.
		/// </summary>
		public string bannerName;
        public int bannerId;
		public int minPlayerNum;
		public int maxPlayerNum;
		public int needItemId;
		public int needItemCount;
		public int mapId;
	}

	public class MasterGroupFinderData {
		public GroupFinderData[] records;

		public MasterGroupFinderData() 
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
            case 2:
                LoadForVersion2(stream, out records);
                break;
            default:
                Unload();
                return false;
            }
            
            return true;
		}

		public void Unload() {
            records = new GroupFinderData[0];
		}

		/// <summary>
		/// Returns null when the id is absent. Records must be in ascending id order.
		/// </summary>
		public GroupFinderData GetById(int id)
		{
			return MasterHelper.BinarySearch<GroupFinderData>(id, records);
		}

		private static void LoadForVersion1(ByteArrayInputStream stream, out GroupFinderData[] records) {
			int count = stream.ReadInt();
			var recordList = new GroupFinderData[count];
			
			for(int n = 0; n < recordList.Length; ++n) {
				var record = new GroupFinderData();
				record.id = stream.ReadInt();
				record.contentCategory = (GroupFinderContentCategory)stream.ReadByte();
				record.contentName = stream.ReadCompressedUTF16();
				// Version 1 stores the banner as a compressed UTF-8 name string.
				record.bannerName = stream.ReadCompressedUTF8();
				// Group battles store separate min and max bytes. Other categories store one byte
				// used for both, so a byte of 4 gives a min of 4 and a max of 4.
				if(record.contentCategory == GroupFinderContentCategory.GroupBattle) {
					record.minPlayerNum = stream.ReadByte();
					record.maxPlayerNum = stream.ReadByte();
				} else {
					record.minPlayerNum = stream.ReadByte();
					record.maxPlayerNum = record.minPlayerNum;
				}
				record.needItemId = stream.ReadInt();
				// A count int follows only when the item id is nonzero. Otherwise needItemCount
				// stays 0 and the map id comes next.
				if(record.needItemId != 0) {
					record.needItemCount = stream.ReadInt();
				}
				record.mapId = stream.ReadInt();
				recordList[n] = record;
			}
			
			records = recordList;
		}

		/// <summary>
		/// Matches version 1, except that the banner is an int id in place of the name string.
		/// </summary>
		private static void LoadForVersion2(ByteArrayInputStream stream, out GroupFinderData[] records) {
			int count = stream.ReadInt();
			var recordList = new GroupFinderData[count];
			
			for(int n = 0; n < recordList.Length; ++n) {
				var record = new GroupFinderData();
				record.id = stream.ReadInt();
				record.contentCategory = (GroupFinderContentCategory)stream.ReadByte();
				record.contentName = stream.ReadCompressedUTF16();
                record.bannerId = stream.ReadInt();
                if(record.contentCategory == GroupFinderContentCategory.GroupBattle) {
                    record.minPlayerNum = stream.ReadByte();
                    record.maxPlayerNum = stream.ReadByte();
                } else {
                    record.minPlayerNum = stream.ReadByte();
                    record.maxPlayerNum = record.minPlayerNum;
                }
                record.needItemId = stream.ReadInt();
                if(record.needItemId != 0) {
                    record.needItemCount = stream.ReadInt();
                }
                record.mapId = stream.ReadInt();
                recordList[n] = record;
            }
            
            records = recordList;
        }
	}
}
