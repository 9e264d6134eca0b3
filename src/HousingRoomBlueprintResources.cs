// Loads and keeps housing room blueprints (a layout of placed objects for one room size).
// A blueprint file: int count, then per object int objId, byte x, y, z, byte rotY, sbyte adjust x, y, z, bool fall-off.
using System.Collections.Generic;
using UnityEngine;

namespace Briletro
{
	public class HousingRoomBlueprintCacheData
	{
		public HousingEditObjectData[] objectDatas;
	}

	public class HousingRoomBlueprintResources
	{
		private Dictionary<long, HousingRoomBlueprintCacheData> _cache = new Dictionary<long, HousingRoomBlueprintCacheData>();

		private static long Key(int id, HousingRoomSizeFlag size)
		{
			return ((long)id << 32) | (uint)size;
		}

		/// <summary>Reads the blueprint file; a missing file leaves no entry.</summary>
		public void Load(int id, HousingRoomSizeFlag size, string filename)
		{
			TextAsset text = Resources.Load(filename) as TextAsset;
			if (text == null)
			{
				return;
			}
			var stream = new ByteArrayInputStream(text.bytes);
			var data = new HousingRoomBlueprintCacheData();
			data.objectDatas = new HousingEditObjectData[stream.ReadInt()];
			for (int i = 0; i < data.objectDatas.Length; i++)
			{
				var obj = new HousingEditObjectData(stream.ReadInt(), stream.ReadByte(), stream.ReadByte(), stream.ReadByte(), stream.ReadByte());
				obj.SetAdjust(stream.ReadSByte(), stream.ReadSByte(), stream.ReadSByte());
				obj.SetFallOff(stream.ReadBool());
				data.objectDatas[i] = obj;
			}
			_cache[Key(id, size)] = data;
		}

		public bool isLoading()
		{
			return false;
		}

		public HousingRoomBlueprintCacheData GetCacheData(int id, HousingRoomSizeFlag size)
		{
			HousingRoomBlueprintCacheData data;
			_cache.TryGetValue(Key(id, size), out data);
			return data;
		}

		public void Destroy()
		{
			_cache.Clear();
		}
	}
}
