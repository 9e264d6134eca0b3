/*
 * Loads placed map gimmicks from a version 1 binary TextAsset and looks them up by id. LoadBinary
 * skips a leading int and accepts only version 1; any other version empties records and returns
 * false.
 */
using System;
using UnityEngine;

namespace Briletro
{
	public class MasterMapGimmickData
	{
		public MapGimmickData[] records;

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
			if (num != 1)
			{
				this.Unload();
				return false;
			}
			MasterMapGimmickData.LoadForVersion1(byteArrayInputStream, out this.records);
			return true;
		}

		public void Unload()
		{
			this.records = new MapGimmickData[0];
		}

		public MapGimmickData GetById(int id)
		{
			return MasterHelper.BinarySearch<MapGimmickData>(id, this.records);
		}

		private static void LoadForVersion1(ByteArrayInputStream stream, out MapGimmickData[] records)
		{
			// An int record count; 0 gives an empty array and a successful load.
			int num = stream.ReadInt();
			MapGimmickData[] array = new MapGimmickData[num];
			for (int i = 0; i < num; i++)
			{
				MapGimmickData mapGimmickData = new MapGimmickData();
				mapGimmickData.id = stream.ReadInt();
				// After the id: a compressed UTF-8 model path, a byte model category, an int name
				// id, a position vector, three rotation shorts, four single-byte enums, a
				// compressed UTF-8 script name and an int script id.
				mapGimmickData.modelPath = stream.ReadCompressedUTF8();
				mapGimmickData.modelCategory = (ModelCategory)stream.ReadByte();
				mapGimmickData.nameId = stream.ReadInt();
				stream.ReadVector3(out mapGimmickData.position);
				// Rotation is stored as three shorts and copied into each component, so every
				// angle is whole; stored 0, 180, 0 gives (0, 180, 0).
				mapGimmickData.rotation.x = stream.ReadShort();
				mapGimmickData.rotation.y = stream.ReadShort();
				mapGimmickData.rotation.z = stream.ReadShort();
				// Flags fit in one byte here, and MapGimmickData.HasFlag tests these bits.
				mapGimmickData.flags = (MapGimmickFlag)stream.ReadByte();
				mapGimmickData.iconType = (MiniMapIconType)stream.ReadByte();
				mapGimmickData.gimmickType = (MapGimmickType)stream.ReadByte();
				mapGimmickData.gimmickTriggerType = (MapGimmickTriggerType)stream.ReadByte();
				mapGimmickData.scriptName = stream.ReadCompressedUTF8();
				mapGimmickData.scriptId = stream.ReadInt();
				array[i] = mapGimmickData;
			}
			records = array;
		}
	}
}
