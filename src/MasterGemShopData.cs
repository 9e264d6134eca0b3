/*
 * Defines gem shop product rows and loads them from a versioned binary asset. Load takes a
 * TextAsset and forwards its bytes to LoadBinary, which skips a header int, reads the version and
 * dispatches to the matching reader. Any other version, or an asset that is not a TextAsset,
 * empties records and returns false.
 */
using UnityEngine;

namespace Briletro {
	public class GemShopData : IdData
	{
		/// <summary>
		/// Read as a compressed UTF-8 string, while name is read as compressed UTF-16.
		/// </summary>
		public string productId;
		public int num;
		public int price;
		public string name;
		public int iconId;
        public int bannerId;
        public int informationId;
        public int saleIconId;
	}

	public class MasterGemShopData {
		public GemShopData[] records;
		
		public MasterGemShopData() 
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
            // The first int is skipped. The second int chooses between the two row layouts.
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

		/// <summary>
		/// Assigns an empty array instead of null, so loops over records see zero rows rather than
		/// a null reference.
		/// </summary>
		public void Unload() {
            records = new GemShopData[0];
		}

        /// <summary>
        /// Version 1 rows end at the icon id. Banner and information ids are set to 0, and
        /// saleIconId keeps its default of 0.
        /// </summary>
        private static void LoadForVersion1(ByteArrayInputStream stream, out GemShopData[] records) {
            int count = stream.ReadInt();
            GemShopData[] recordList = new GemShopData[count];

            for(int n = 0; n < count; ++n) {
                GemShopData record = new GemShopData();
                record.id = stream.ReadInt();
                record.productId = stream.ReadCompressedUTF8();
                record.num = stream.ReadInt();
                record.price = stream.ReadInt();
                record.name = stream.ReadCompressedUTF16();
                record.iconId = stream.ReadInt();
                record.bannerId = 0;
                record.informationId = 0;
                
                recordList[n] = record;
            }
            
            records = recordList;
        }

        /// <summary>
        /// Version 2 appends the banner, information and sale icon ids as ints after the icon id,
        /// in that order.
        /// </summary>
        private static void LoadForVersion2(ByteArrayInputStream stream, out GemShopData[] records) {
            int count = stream.ReadInt();
            GemShopData[] recordList = new GemShopData[count];

            for(int n = 0; n < count; ++n) {
                GemShopData record = new GemShopData();
                record.id = stream.ReadInt();
                record.productId = stream.ReadCompressedUTF8();
                record.num = stream.ReadInt();
                record.price = stream.ReadInt();
                record.name = stream.ReadCompressedUTF16();
                record.iconId = stream.ReadInt();
                record.bannerId = stream.ReadInt();
                record.informationId = stream.ReadInt();
                record.saleIconId = stream.ReadInt();
                
                recordList[n] = record;
            }
            
            records = recordList;
        }
	}
}
