// Alst card master table: the cards of the card battle.
using UnityEngine;
using System;

namespace Briletro
{
	public class AlstCardData : IdData
	{
		public string name;
		public RareClass rarity;
		public int imageId;
		public AlstCardElementalType elementalType;
		/// <summary>
		/// Each of the four element values is read from a single byte.
		/// </summary>
		public int fire;
		public int water;
		public int earth;
		public int wind;
	}

	public class MasterAlstCardData
	{
		public AlstCardData[] records;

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

			// The first int is skipped and the second is the version; only version 1 fills
			// records.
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
			records = new AlstCardData[0];
		}

		public bool IsReady()
		{
			return records != null;
		}

		public AlstCardData GetById(int id)
		{
			return MasterHelper.BinarySearch(id, records);
		}

		private static void LoadForVersion1(ByteArrayInputStream stream, out AlstCardData[] records)
		{
			// Row order: id, UTF-16 name, rarity byte, image int, element type byte, then fire,
			// water, earth and wind as one byte each.
			var tmprecords = new AlstCardData[stream.ReadInt()];
			for (int j = 0; j < tmprecords.Length; j++) {
				var record = new AlstCardData();
				record.id = stream.ReadInt();
				record.name = stream.ReadCompressedUTF16();
				record.rarity = (RareClass)stream.ReadByte();
				record.imageId = stream.ReadInt();
				record.elementalType = (AlstCardElementalType)stream.ReadByte();
				record.fire = stream.ReadByte();
				record.water = stream.ReadByte();
				record.earth = stream.ReadByte();
				record.wind = stream.ReadByte();
				tmprecords[j] = record;
			}
			// Assigned only after the loop, so a read that throws leaves the previous records in
			// place.
			records = tmprecords;
		}
	}
}
