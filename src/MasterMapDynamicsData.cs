/*
 * Loads map dynamics entries from a version 1 binary TextAsset into the public records array; this
 * class has no GetById. LoadBinary skips a leading int and accepts only version 1; any other
 * version empties records and returns false.
 */
using System;
using UnityEngine;

namespace Briletro
{
	public class MasterMapDynamicsData
	{
		public MapDynamicsData[] records;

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
			MasterMapDynamicsData.LoadForVersion1(byteArrayInputStream, out this.records);
			return true;
		}

		public void Unload()
		{
			// An empty array rather than null, so enumerating records after a failed load yields
			// nothing.
			this.records = new MapDynamicsData[0];
		}

		private static void LoadForVersion1(ByteArrayInputStream stream, out MapDynamicsData[] records)
		{
			// Per row: int id, a direction vector, two floats for strength and maxDistance, then
			// the position vector last.
			int num = stream.ReadInt();
			MapDynamicsData[] array = new MapDynamicsData[num];
			for (int i = 0; i < num; i++)
			{
				MapDynamicsData mapDynamicsData = new MapDynamicsData();
				mapDynamicsData.id = stream.ReadInt();
				stream.ReadVector3(out mapDynamicsData.direction);
				mapDynamicsData.strength = stream.ReadFloat();
				mapDynamicsData.maxDistance = stream.ReadFloat();
				stream.ReadVector3(out mapDynamicsData.position);
				array[i] = mapDynamicsData;
			}
			records = array;
		}
	}
}
