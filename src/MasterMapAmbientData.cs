/*
 * Loads positioned ambient sound entries from a version 1 binary TextAsset and looks them up by
 * id. LoadBinary skips a leading int and accepts only version 1; any other version empties records
 * and returns false.
 */
using System;
using UnityEngine;

namespace Briletro
{
	public class MasterMapAmbientData
	{
		public MapAmbientData[] records;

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
			MasterMapAmbientData.LoadForVersion1(byteArrayInputStream, out this.records);
			return true;
		}

		public void Unload()
		{
			this.records = new MapAmbientData[0];
		}

		public MapAmbientData GetById(int id)
		{
			return MasterHelper.BinarySearch<MapAmbientData>(id, this.records);
		}

		private static void LoadForVersion1(ByteArrayInputStream stream, out MapAmbientData[] records)
		{
			// Per row: int id, position and direction vectors, int cue id, six floats, then a byte
			// rolloff mode.
			int num = stream.ReadInt();
			MapAmbientData[] array = new MapAmbientData[num];
			for (int i = 0; i < num; i++)
			{
				MapAmbientData mapAmbientData = new MapAmbientData();
				mapAmbientData.id = stream.ReadInt();
				stream.ReadVector3(out mapAmbientData.position);
				stream.ReadVector3(out mapAmbientData.direction);
				mapAmbientData.cueId = stream.ReadInt();
				mapAmbientData.minDistance = stream.ReadFloat();
				mapAmbientData.maxDistance = stream.ReadFloat();
				mapAmbientData.coneInsideAngle = stream.ReadFloat();
				mapAmbientData.coneOutsideAngle = stream.ReadFloat();
				// On disk outsideVolume comes before dopplerFactor, the reverse of their
				// declaration order in MapAmbientData; swapping these two reads would exchange the
				// values.
				mapAmbientData.outsideVolume = stream.ReadFloat();
				mapAmbientData.dopplerFactor = stream.ReadFloat();
				// A plain cast from the byte, so a value with no named member still becomes a
				// Sound3dRolloffMode.
				mapAmbientData.rolloffMode = (Sound3dRolloffMode)stream.ReadByte();
				array[i] = mapAmbientData;
			}
			records = array;
		}
	}
}
