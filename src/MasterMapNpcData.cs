/*
 * Loads placed NPCs from a binary TextAsset in version 1 or version 2 format and looks them up by
 * id. LoadBinary skips a leading int and picks a reader by version; other versions empty records
 * and return false. Version 2 inserts one byte for npcPcIndex after the icon type, and version 1
 * rows leave npcPcIndex at 0.
 */
using System;
using UnityEngine;

namespace Briletro
{
	public class MasterMapNpcData
	{
		public MapNpcData[] records;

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
			switch (num)
			{
			case 1:
				MasterMapNpcData.LoadForVersion1(byteArrayInputStream, out this.records);
				break;
			case 2:
				MasterMapNpcData.LoadForVersion2(byteArrayInputStream, out this.records);
				break;
			default:
				this.Unload();
				return false;
			}
			return true;
		}

		public void Unload()
		{
			// An empty array rather than null, so lookups after a failed load run over zero
			// records.
			this.records = new MapNpcData[0];
		}

		public MapNpcData GetById(int id)
		{
			return MasterHelper.BinarySearch<MapNpcData>(id, this.records);
		}

		private static void LoadForVersion1(ByteArrayInputStream stream, out MapNpcData[] records)
		{
			// Per row: int id, int name id, int avatar id, a position vector, a short Y rotation,
			// a byte of flags, a byte icon, an int AI id, a compressed UTF-8 script name and an
			// int script id.
			int num = stream.ReadInt();
			MapNpcData[] array = new MapNpcData[num];
			for (int i = 0; i < num; i++)
			{
				MapNpcData mapNpcData = new MapNpcData();
				mapNpcData.id = stream.ReadInt();
				mapNpcData.nameId = stream.ReadInt();
				mapNpcData.avatarId = stream.ReadInt();
				stream.ReadVector3(out mapNpcData.position);
				// Y rotation is read from a short, so only whole values are stored.
				mapNpcData.rotationY = stream.ReadShort();
				mapNpcData.flags = (MapNpcFlag)stream.ReadByte();
				mapNpcData.iconType = (MiniMapIconType)stream.ReadByte();
				mapNpcData.fieldAIId = stream.ReadInt();
				mapNpcData.scriptName = stream.ReadCompressedUTF8();
				mapNpcData.scriptId = stream.ReadInt();
				array[i] = mapNpcData;
			}
			records = array;
		}

		private static void LoadForVersion2(ByteArrayInputStream stream, out MapNpcData[] records)
		{
			// An int record count; 0 gives an empty array and a successful load.
			int num = stream.ReadInt();
			MapNpcData[] array = new MapNpcData[num];
			for (int i = 0; i < num; i++)
			{
				MapNpcData mapNpcData = new MapNpcData();
				mapNpcData.id = stream.ReadInt();
				mapNpcData.nameId = stream.ReadInt();
				mapNpcData.avatarId = stream.ReadInt();
				stream.ReadVector3(out mapNpcData.position);
				mapNpcData.rotationY = stream.ReadShort();
				mapNpcData.flags = (MapNpcFlag)stream.ReadByte();
				mapNpcData.iconType = (MiniMapIconType)stream.ReadByte();
				// The one extra field in version 2; reading it anywhere else would shift fieldAIId
				// and every later value.
				mapNpcData.npcPcIndex = stream.ReadByte();
				mapNpcData.fieldAIId = stream.ReadInt();
				mapNpcData.scriptName = stream.ReadCompressedUTF8();
				mapNpcData.scriptId = stream.ReadInt();
				array[i] = mapNpcData;
			}
			records = array;
		}
	}
}
