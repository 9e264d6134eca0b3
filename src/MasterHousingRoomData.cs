// Housing room parts master table (one instance each for walls, floors, ceilings, landscapes).
using UnityEngine;
using System;

namespace Briletro
{
	public class HousingRoomData : IdData
	{
		public string viewName;
	}

	public class MasterHousingRoomData
	{
		public HousingRoomData[] records;

		public bool Load(UnityEngine.Object res)
		{
			// A null resource or one that isn't a TextAsset empties the table and returns false.
			TextAsset text = res as TextAsset;
			if (text == null)
			{
				Unload();
				return false;
			}
			return LoadBinary(text.bytes);
		}

		public bool LoadBinary(byte[] data)
		{
			var stream = new ByteArrayInputStream(data);

			// First int skipped, second is the version; only 1 is accepted.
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

		public void Unload()
		{
			records = new HousingRoomData[0];
		}

		public bool IsReady()
		{
			return records != null;
		}

		public HousingRoomData GetById(int id)
		{
			return MasterHelper.BinarySearch(id, records);
		}

		private static void LoadForVersion1(ByteArrayInputStream stream, out HousingRoomData[] records)
		{
			// Rows are an id int followed by a UTF-16 view name.
			var tmprecords = new HousingRoomData[stream.ReadInt()];
			for (int j = 0; j < tmprecords.Length; j++) {
				var record = new HousingRoomData();
				record.id = stream.ReadInt();
				record.viewName = stream.ReadCompressedUTF16();
				tmprecords[j] = record;
			}
			// records changes only after every row has been read.
			records = tmprecords;
		}
	}
}
