/*
 * Parses a versioned binary asset into an array of avatar set records, each a fixed list of part
 * ids. Load takes the bytes of a TextAsset and passes them to LoadBinary. LoadBinary skips a
 * leading int, reads a version and sends version 1 to LoadForVersion1. An unknown version or a
 * non-text asset calls Unload, which leaves an empty array.
 */
using System;
using UnityEngine;

namespace Briletro
{
	public class MasterSetAvatarData
	{
		public SetAvatarData[] records;
		
		public MasterSetAvatarData()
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
			case 1: // Version1
				LoadForVersion1(stream, out records);
				break;
			default:
				Unload();
				return false;
			}
			return true;
		}
		
		public void Unload ()
		{
			records = new SetAvatarData[0];
		}
		
		/// <summary>
		/// Records are built in a local array and assigned to the out field only at the end, so a
		/// read that throws part way leaves the previous records in place.
		/// </summary>
		private static void LoadForVersion1(ByteArrayInputStream stream, out SetAvatarData[] records)
		{
			var tmprecords = new SetAvatarData[stream.ReadInt()];
			for (int j = 0; j < tmprecords.Length; j++) {
				var record = new SetAvatarData();
				record.id = stream.ReadInt();
				record.faceId = stream.ReadInt();
				record.hairId = stream.ReadInt();
                record.topId = stream.ReadInt();
                record.bottomId = stream.ReadInt();
                record.headId = stream.ReadInt();
                record.rightHandId = stream.ReadInt();
                record.leftHandId = stream.ReadInt();
                record.mainWeaponId = stream.ReadInt();
                record.subWeaponId = stream.ReadInt();
                record.headAccessoryId = stream.ReadInt();
                // Reads one int for each slot of the accessoryIds array that the new record
                // already holds, so the length of that array fixes how many ints each record
                // takes.
                for (int i = 0; i < record.accessoryIds.Length; ++i)
                {
                    record.accessoryIds[i] = stream.ReadInt();
                }
				tmprecords[j] = record;
			}
			records = tmprecords;
		}
	}
}
