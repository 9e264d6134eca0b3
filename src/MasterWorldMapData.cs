/*
 * Loads world map nodes from a versioned binary asset in two layouts and finds them by id with
 * MasterHelper.BinarySearch. Each node has a name id, a map coordinate and links to next maps.
 * Version 1 always stores five next-map ids as ints. Version 2 adds a base map id, then a byte
 * count followed by that many byte-sized ids.
 */
using UnityEngine;

namespace Briletro
{
	public class WorldMapData : IdData
	{
		public int nameId;
		public Vector2 uv;
        public int baseMapId;
        public int[] nextMapIds;
	}
	
	public class MasterWorldMapData
	{
		public WorldMapData[] records;
		
		public MasterWorldMapData()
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
			var stream = new ByteArrayInputStream (data);
			
			stream.ReadInt();
			var ver = stream.ReadInt();
			switch(ver) {
            case 1:
                LoadForVersion1(stream, out records);
                break;
			case 2: // Version2
				LoadForVersion2(stream, out records);
				break;
			default:
				Unload();
				return false;
			}
			
			
			return true;
		}
		
		public void Unload ()
		{
			records = new WorldMapData[0];
		}
		
		public WorldMapData GetById(int id)
		{
			return MasterHelper.BinarySearch(id, records);
		}
		
		private static void LoadForVersion1(ByteArrayInputStream stream, out WorldMapData[] records)
		{
			var tmprecords = new WorldMapData[stream.ReadInt()];
			for (int j = 0; j < tmprecords.Length; j++) {
				var record = new WorldMapData();
				record.id = stream.ReadInt();
				record.nameId = stream.ReadInt();
				// Coordinates are stored as shorts and widened to float, so they hold whole
				// numbers only.
				record.uv.x = stream.ReadShort();
				record.uv.y = stream.ReadShort();
                // Version 1 has no base map id, so baseMapId stays 0, and every node gets exactly
                // five links whatever their values.
                record.nextMapIds = new int[5];
                for(int i=0; i<record.nextMapIds.Length; ++i)
                {
                    record.nextMapIds[i] = stream.ReadInt();
                }
				tmprecords[j] = record;
			}
			records = tmprecords;
		}

        private static void LoadForVersion2(ByteArrayInputStream stream, out WorldMapData[] records)
        {
            var tmprecords = new WorldMapData[stream.ReadInt()];
            for (int j=0; j<tmprecords.Length; ++j)
            {
                var record = new WorldMapData();
                record.id = stream.ReadInt();
                record.nameId = stream.ReadInt();
                record.uv.x = stream.ReadShort();
                record.uv.y = stream.ReadShort();
                record.baseMapId = stream.ReadInt();
                // A count byte of 2 followed by bytes 7 and 9 gives nextMapIds {7, 9}, and a count
                // of 0 gives an empty array.
                var nextMapCount = stream.ReadByte();
                record.nextMapIds = new int[nextMapCount];
                for (int i=0; i<record.nextMapIds.Length; ++i)
                {
                    record.nextMapIds[i] = stream.ReadByte();
                }
                tmprecords[j] = record;
            }
            records = tmprecords;
        }
	}
}
