// Housing object master table: blocks, furniture and NPCs a room can hold, with their grid shape.
using UnityEngine;
using System;

namespace Briletro
{
	public class MasterHousingObjectData
	{
		/// <summary>
		/// Rows are HousingObjectData, declared elsewhere; this class only fills and looks them up.
		/// </summary>
		public HousingObjectData[] records;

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

			// Skips the first header int; the second must be 1 or the table is emptied and false
			// returned.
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
			records = new HousingObjectData[0];
		}

		public bool IsReady()
		{
			return records != null;
		}

		public HousingObjectData GetById(int id)
		{
			return MasterHelper.BinarySearch(id, records);
		}

		/// <summary>
		/// The shape is a list of occupied grid cells (x, y, z bytes).
		/// </summary>
		private static void LoadForVersion1(ByteArrayInputStream stream, out HousingObjectData[] records)
		{
			var tmprecords = new HousingObjectData[stream.ReadInt()];
			for (int j = 0; j < tmprecords.Length; j++) {
				var record = new HousingObjectData();
				record.id = stream.ReadInt();
				// Row order: id, item master id, category byte, UTF-8 model name, collider byte,
				// three adjust limit bytes, flags int, then point, gimmick, trigger and ambient
				// ints.
				record.itemMstId = stream.ReadInt();
				record.category = (HousingObjectCategory)stream.ReadByte();
				record.modelName = stream.ReadCompressedUTF8();
				record.colliderType = (HousingBlockCollider)stream.ReadByte();
				record.adjustLimitX = stream.ReadByte();
				record.adjustLimitY = stream.ReadByte();
				record.adjustLimitZ = stream.ReadByte();
				record.flags = (HousingObjectFlag)stream.ReadInt();
				record.point = stream.ReadInt();
				record.gimmickId = stream.ReadInt();
				record.triggerId = stream.ReadInt();
				record.ambientId = stream.ReadInt();
				// The cell count is read as a short, unlike the byte-sized counts the other tables
				// use.
				var grid = new HousingGridPosition[stream.ReadShort()];
				for (int k = 0; k < grid.Length; k++) {
					// C# evaluates arguments left to right, so the three ReadByte calls take x, y
					// and z in stream order.
					grid[k] = new HousingGridPosition(stream.ReadByte(), stream.ReadByte(), stream.ReadByte());
				}
				// The cells are wrapped in HousingObjectShapeData only once the whole list has
				// been read.
				record.shapeData = new HousingObjectShapeData(grid);
				tmprecords[j] = record;
			}
			records = tmprecords;
		}
	}
}
