/*
 * Defines gacha avatar rows and loads them from a versioned binary asset. Load accepts a TextAsset
 * and passes its bytes to LoadBinary, which skips a header int, reads the version and picks a
 * per-version reader that fills records in file order. An unknown version, or an asset that is not
 * a TextAsset, leaves records empty and returns false.
 */
using UnityEngine;

namespace Briletro {
	public class GachaAvatarData : IdData
	{
		public int gachaId;
		public int viewIndex;
		public string name;
		public string desc;
		public int right;
		public int left;
		public int head;
		public int top;
		public int bottom;
		public int ac1;
		public int ac2;
		/// <summary>
		/// Neither loader sets this field, so it starts false on every loaded row.
		/// </summary>
		public bool selected;
        public int iconId;
	}

	public class MasterGachaAvatarData {
		public GachaAvatarData[] records;

		public MasterGachaAvatarData() 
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
			// This int is read only to advance the stream. The next int is the layout version.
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
		/// Assigns an empty array rather than null, so loops over records after a failed load see
		/// zero rows.
		/// </summary>
		public void Unload() {
			records = new GachaAvatarData[0];
		}

		/// <summary>
		/// Version 1 rows have no icon field, so iconId is fixed at 0. Fields must be read in
		/// exactly this order, or every later row is misaligned.
		/// </summary>
		private static void LoadForVersion1(ByteArrayInputStream stream, out GachaAvatarData[] records) {
			int count = stream.ReadInt();
			GachaAvatarData[] recordList = new GachaAvatarData[count];

			for(int n = 0; n < count; ++n) {
				GachaAvatarData record = new GachaAvatarData();
				record.id = stream.ReadInt();
				record.gachaId = stream.ReadInt();
				record.viewIndex = stream.ReadInt();
				// Name and description use the stream's compressed UTF-16 string form.
				record.name = stream.ReadCompressedUTF16();
				record.desc = stream.ReadCompressedUTF16();
				record.right = stream.ReadInt();
				record.left = stream.ReadInt();
				record.head = stream.ReadInt();
				record.top = stream.ReadInt();
				record.bottom = stream.ReadInt();
				record.ac1 = stream.ReadInt();
				record.ac2 = stream.ReadInt();
                record.iconId = 0;
				
				recordList[n] = record;
			}
			
			records = recordList;
		}
        
		/// <summary>
		/// Same layout as version 1, plus a trailing icon id int on each row.
		/// </summary>
		private static void LoadForVersion2(ByteArrayInputStream stream, out GachaAvatarData[] records) {
			int count = stream.ReadInt();
			GachaAvatarData[] recordList = new GachaAvatarData[count];

			for(int n = 0; n < count; ++n) {
				GachaAvatarData record = new GachaAvatarData();
				record.id = stream.ReadInt();
				record.gachaId = stream.ReadInt();
				record.viewIndex = stream.ReadInt();
				record.name = stream.ReadCompressedUTF16();
                record.desc = stream.ReadCompressedUTF16();
				record.right = stream.ReadInt();
				record.left = stream.ReadInt();
				record.head = stream.ReadInt();
				record.top = stream.ReadInt();
				record.bottom = stream.ReadInt();
				record.ac1 = stream.ReadInt();
				record.ac2 = stream.ReadInt();
				record.iconId = stream.ReadInt();
				
				recordList[n] = record;
			}
			
			records = recordList;
		}
	}
}
