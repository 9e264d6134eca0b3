/*
 * Loads per-map settings from a binary TextAsset in one of three formats and looks maps up by id.
 * LoadBinary skips a leading int, reads the version and calls LoadForVersion1, 2 or 3; any other
 * version empties records and returns false. Version 2 adds a short distance after floor. Version
 * 3 also adds a compressed UTF-8 ambientName after dynamicsName. Older formats leave distance at 0
 * and set ambientName to an empty string, and every other field is read in the same order by all
 * three readers.
 */
using System;
using UnityEngine;

namespace Briletro
{
	public class MasterMapData
	{
		public MapData[] records;

		public bool Load(UnityEngine.Object res)
		{
			TextAsset textAsset = res as TextAsset;
			if (textAsset == null)
			{
				this.Unload();
				return false;
			}
			return this.LoadBinary(textAsset.bytes);
		}

		public bool LoadBinary(byte[] data)
		{
			ByteArrayInputStream byteArrayInputStream = new ByteArrayInputStream(data);
			byteArrayInputStream.ReadInt();
			int num = byteArrayInputStream.ReadInt();
			// Example: version 3 data reads ambientName from the file, while version 1 or 2 data
			// gets string.Empty, so callers get an empty string rather than null.
			switch (num)
			{
			case 1:
				MasterMapData.LoadForVersion1(byteArrayInputStream, out this.records);
				break;
			case 2:
				MasterMapData.LoadForVersion2(byteArrayInputStream, out this.records);
				break;
			case 3:
				MasterMapData.LoadForVersion3(byteArrayInputStream, out this.records);
				break;
			default:
				this.Unload();
				return false;
			}
			return true;
		}

		public void Unload()
		{
			// An empty array rather than null, so lookups and enumeration after a failed load see
			// zero maps.
			this.records = new MapData[0];
		}

		/// <summary>
		/// Returns whatever MasterHelper.BinarySearch gives for this id over records in file order.
		/// </summary>
		public MapData GetById(int id)
		{
			return MasterHelper.BinarySearch<MapData>(id, this.records);
		}

		private static void LoadForVersion1(ByteArrayInputStream stream, out MapData[] records)
		{
			// An int record count; 0 gives an empty array and a successful load.
			int num = stream.ReadInt();
			MapData[] array = new MapData[num];
			for (int i = 0; i < num; i++)
			{
				MapData mapData = new MapData();
				mapData.id = stream.ReadInt();
				mapData.placeId = stream.ReadInt();
				mapData.nameId = stream.ReadInt();
				mapData.warpMapPosId = stream.ReadInt();
				// floor is read as a short. Version 1 has no distance field, so distance keeps its
				// default of 0.
				mapData.floor = stream.ReadShort();
				// Next come three compressed UTF-8 names (model file, minimap, waypoint), an int
				// script id, then five names for gimmick, action event, NPC, trigger and dynamics
				// data.
				mapData.filename = stream.ReadCompressedUTF8();
				mapData.minimapName = stream.ReadCompressedUTF8();
				mapData.waypointName = stream.ReadCompressedUTF8();
				mapData.scriptId = stream.ReadInt();
				mapData.gimmickName = stream.ReadCompressedUTF8();
				mapData.actionEventName = stream.ReadCompressedUTF8();
				mapData.npcName = stream.ReadCompressedUTF8();
				mapData.triggerName = stream.ReadCompressedUTF8();
				mapData.dynamicsName = stream.ReadCompressedUTF8();
				// string.Empty instead of null, the same as version 2, so ambientName is non-null
				// on every loaded map.
				mapData.ambientName = string.Empty;
				// Two vectors hold the collision box minimum and maximum, followed by two shorts
				// of minimap padding.
				stream.ReadVector3(out mapData.collisionMin);
				stream.ReadVector3(out mapData.collisionMax);
				mapData.minimapPaddingX = stream.ReadShort();
				mapData.minimapPaddingY = stream.ReadShort();
				// One byte of day/night flags, then the field and battle BGM ids as shorts widened
				// to int.
				mapData.dayNightCycleFlags = (MapDayNightCycleFlag)stream.ReadByte();
				mapData.fieldBGMId = stream.ReadShort();
				mapData.battleBGMId = stream.ReadShort();
				array[i] = mapData;
			}
			records = array;
		}

		private static void LoadForVersion2(ByteArrayInputStream stream, out MapData[] records)
		{
			int num = stream.ReadInt();
			MapData[] array = new MapData[num];
			for (int i = 0; i < num; i++)
			{
				MapData mapData = new MapData();
				mapData.id = stream.ReadInt();
				mapData.placeId = stream.ReadInt();
				mapData.nameId = stream.ReadInt();
				mapData.warpMapPosId = stream.ReadInt();
				mapData.floor = stream.ReadShort();
				// The only change from version 1: a short distance right after floor.
				mapData.distance = stream.ReadShort();
				mapData.filename = stream.ReadCompressedUTF8();
				mapData.minimapName = stream.ReadCompressedUTF8();
				mapData.waypointName = stream.ReadCompressedUTF8();
				mapData.scriptId = stream.ReadInt();
				mapData.gimmickName = stream.ReadCompressedUTF8();
				mapData.actionEventName = stream.ReadCompressedUTF8();
				mapData.npcName = stream.ReadCompressedUTF8();
				mapData.triggerName = stream.ReadCompressedUTF8();
				mapData.dynamicsName = stream.ReadCompressedUTF8();
				mapData.ambientName = string.Empty;
				stream.ReadVector3(out mapData.collisionMin);
				stream.ReadVector3(out mapData.collisionMax);
				mapData.minimapPaddingX = stream.ReadShort();
				mapData.minimapPaddingY = stream.ReadShort();
				mapData.dayNightCycleFlags = (MapDayNightCycleFlag)stream.ReadByte();
				mapData.fieldBGMId = stream.ReadShort();
				mapData.battleBGMId = stream.ReadShort();
				array[i] = mapData;
			}
			records = array;
		}

		private static void LoadForVersion3(ByteArrayInputStream stream, out MapData[] records)
		{
			int num = stream.ReadInt();
			MapData[] array = new MapData[num];
			for (int i = 0; i < num; i++)
			{
				MapData mapData = new MapData();
				mapData.id = stream.ReadInt();
				mapData.placeId = stream.ReadInt();
				mapData.nameId = stream.ReadInt();
				mapData.warpMapPosId = stream.ReadInt();
				mapData.floor = stream.ReadShort();
				mapData.distance = stream.ReadShort();
				mapData.filename = stream.ReadCompressedUTF8();
				mapData.minimapName = stream.ReadCompressedUTF8();
				mapData.waypointName = stream.ReadCompressedUTF8();
				mapData.scriptId = stream.ReadInt();
				mapData.gimmickName = stream.ReadCompressedUTF8();
				mapData.actionEventName = stream.ReadCompressedUTF8();
				mapData.npcName = stream.ReadCompressedUTF8();
				mapData.triggerName = stream.ReadCompressedUTF8();
				mapData.dynamicsName = stream.ReadCompressedUTF8();
				// Read from the stream only in version 3. It sits between dynamicsName and the
				// collision vectors, so a misplaced read would shift the vectors and everything
				// after them.
				mapData.ambientName = stream.ReadCompressedUTF8();
				stream.ReadVector3(out mapData.collisionMin);
				stream.ReadVector3(out mapData.collisionMax);
				mapData.minimapPaddingX = stream.ReadShort();
				mapData.minimapPaddingY = stream.ReadShort();
				mapData.dayNightCycleFlags = (MapDayNightCycleFlag)stream.ReadByte();
				mapData.fieldBGMId = stream.ReadShort();
				mapData.battleBGMId = stream.ReadShort();
				array[i] = mapData;
			}
			records = array;
		}
	}
}
