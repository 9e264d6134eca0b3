// Alchemy stone shop master table; nothing reads its records beyond the id yet.
using UnityEngine;
using System;

namespace Briletro
{
	public class AlchemyStoneShopData : IdData
	{
		public int sortId;
	}

	public class MasterAlchemyStoneShopData
	{
		public AlchemyStoneShopData[] records;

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

			// Skips the leading header int and reads the version; only 1 is known, anything else
			// empties the table and returns false.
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
			records = new AlchemyStoneShopData[0];
		}

		public bool IsReady()
		{
			// True after any Load or Unload, including a failed one, since both leave a non-null
			// array.
			return records != null;
		}

		public AlchemyStoneShopData GetById(int id)
		{
			return MasterHelper.BinarySearch(id, records);
		}

		private static void LoadForVersion1(ByteArrayInputStream stream, out AlchemyStoneShopData[] records)
		{
			// Version 1 rows hold only the id; the row count comes first in the stream.
			var tmprecords = new AlchemyStoneShopData[stream.ReadInt()];
			for (int j = 0; j < tmprecords.Length; j++) {
				var record = new AlchemyStoneShopData();
				record.id = stream.ReadInt();
				tmprecords[j] = record;
			}
			records = tmprecords;
		}
	}
}
