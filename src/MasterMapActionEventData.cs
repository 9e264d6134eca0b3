/*
 * Loads map action events from a binary TextAsset and looks them up by id. LoadBinary skips a
 * leading int, reads the version and calls the version 1 or version 2 reader; other versions empty
 * records and return false. The two row layouts are identical except that version 2 adds a
 * trailing int emotionScriptId. Version 1 sets that field to 0.
 */
using System;
using UnityEngine;

namespace Briletro
{
	public class MasterMapActionEventData
	{
		public MapActionEventData[] records;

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
				MasterMapActionEventData.LoadForVersion1(byteArrayInputStream, out this.records);
				break;
			case 2:
				MasterMapActionEventData.LoadForVersion2(byteArrayInputStream, out this.records);
				break;
			default:
				this.Unload();
				return false;
			}
			return true;
		}

		public void Unload()
		{
			this.records = new MapActionEventData[0];
		}

		public MapActionEventData GetById(int id)
		{
			return MasterHelper.BinarySearch<MapActionEventData>(id, this.records);
		}

		private static void LoadForVersion1(ByteArrayInputStream stream, out MapActionEventData[] records)
		{
			// An int record count; 0 gives an empty array and a successful load.
			int num = stream.ReadInt();
			MapActionEventData[] array = new MapActionEventData[num];
			for (int i = 0; i < num; i++)
			{
				MapActionEventData mapActionEventData = new MapActionEventData();
				mapActionEventData.id = stream.ReadInt();
				stream.ReadVector3(out mapActionEventData.startPosition);
				// Read from a short, so only whole values are stored; a stored 90 becomes 90.0f.
				mapActionEventData.startRotationY = stream.ReadShort();
				mapActionEventData.startMotionId = stream.ReadInt();
				mapActionEventData.loopMotionId = stream.ReadInt();
				mapActionEventData.endMotionId = stream.ReadInt();
				// On disk the order is start position, rotation, three motion ids, then
				// actionPosition and endPosition, which is not the field order in
				// MapActionEventData.
				stream.ReadVector3(out mapActionEventData.actionPosition);
				stream.ReadVector3(out mapActionEventData.endPosition);
				mapActionEventData.controlPoint = (ActionEventControlPoint)stream.ReadByte();
				// Stored as a short and cast straight to ActionEventFlag, so the bool properties
				// of MapActionEventData test these bits unchanged.
				mapActionEventData.flags = (ActionEventFlag)stream.ReadShort();
				// Version 1 rows carry no emotion script id, so 0 is assigned.
				mapActionEventData.emotionScriptId = 0;
				array[i] = mapActionEventData;
			}
			records = array;
		}

		private static void LoadForVersion2(ByteArrayInputStream stream, out MapActionEventData[] records)
		{
			int num = stream.ReadInt();
			MapActionEventData[] array = new MapActionEventData[num];
			for (int i = 0; i < num; i++)
			{
				MapActionEventData mapActionEventData = new MapActionEventData();
				mapActionEventData.id = stream.ReadInt();
				stream.ReadVector3(out mapActionEventData.startPosition);
				mapActionEventData.startRotationY = stream.ReadShort();
				mapActionEventData.startMotionId = stream.ReadInt();
				mapActionEventData.loopMotionId = stream.ReadInt();
				mapActionEventData.endMotionId = stream.ReadInt();
				stream.ReadVector3(out mapActionEventData.actionPosition);
				stream.ReadVector3(out mapActionEventData.endPosition);
				mapActionEventData.controlPoint = (ActionEventControlPoint)stream.ReadByte();
				mapActionEventData.flags = (ActionEventFlag)stream.ReadShort();
				// This trailing int is the only difference from version 1; skipping it would
				// misalign every later row.
				mapActionEventData.emotionScriptId = stream.ReadInt();
				array[i] = mapActionEventData;
			}
			records = array;
		}
	}
}
