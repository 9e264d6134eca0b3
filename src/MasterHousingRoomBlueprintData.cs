// Housing room blueprint master table: a blueprint has one layout file for each room size it fits.
using UnityEngine;
using System;

namespace Briletro
{
	/// <summary>
	/// One layout file and the room sizes it serves; sizeFlag can carry several size bits at once.
	/// </summary>
	public class HousingRoomBlueprintElem
	{
		public HousingRoomSizeFlag sizeFlag;
		public string filename;
	}

	public class HousingRoomBlueprintData : IdData
	{
		public HousingRoomBlueprintElem[] elems;
	}

	public class MasterHousingRoomBlueprintData
	{
		public HousingRoomBlueprintData[] records;

		public bool Load(UnityEngine.Object res)
		{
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

			stream.ReadInt();
			// The leading int is skipped; only version 1 is read, any other version empties
			// records.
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
			records = new HousingRoomBlueprintData[0];
		}

		public bool IsReady()
		{
			return records != null;
		}

		/// <summary>
		/// The blueprint's layout for a room of the given size, or null when it has none.
		/// </summary>
		public HousingRoomBlueprintElem GetByIdWithSizeFlag(int id, HousingRoomSizeFlag size)
		{
			// Null for an unknown id as well as for a known id with no layout matching the size.
			var record = MasterHelper.BinarySearch(id, records);
			if (record == null) {
				return null;
			}
			foreach (var elem in record.elems) {
				// Takes the first element sharing any bit with size. Example: elements flagged
				// 0b011 and 0b100 with size 0b010 return the first; a size of 0 never matches.
				if ((elem.sizeFlag & size) != 0) {
					return elem;
				}
			}
			return null;
		}

		private static void LoadForVersion1(ByteArrayInputStream stream, out HousingRoomBlueprintData[] records)
		{
			var tmprecords = new HousingRoomBlueprintData[stream.ReadInt()];
			for (int j = 0; j < tmprecords.Length; j++) {
				var record = new HousingRoomBlueprintData();
				record.id = stream.ReadInt();
				// The element count is one byte; each element is a size flag int then a UTF-8 file
				// name.
				record.elems = new HousingRoomBlueprintElem[stream.ReadByte()];
				for (int k = 0; k < record.elems.Length; k++) {
					var elem = new HousingRoomBlueprintElem();
					elem.sizeFlag = (HousingRoomSizeFlag)stream.ReadInt();
					elem.filename = stream.ReadCompressedUTF8();
					record.elems[k] = elem;
				}
				tmprecords[j] = record;
			}
			records = tmprecords;
		}
	}
}
