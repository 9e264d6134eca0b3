/*
 * Loads stamp records from a versioned binary asset and finds them by id with
 * MasterHelper.BinarySearch. An unknown version or a non-text asset leaves an empty array.
 */
using UnityEngine;
using System;

namespace Briletro
{
	public class StampData : IdData
	{
		public int category;
		public string fileName;
		public string command;
		public bool lockFlag;
	}
	
	public class MasterStampData
	{
		public StampData[] records;
		
		public MasterStampData()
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
			records = new StampData[0];
		}
		
		public StampData GetById(int id)
		{
			return MasterHelper.BinarySearch(id, records);
		}
		
		/// <summary>
		/// The array is assigned only after every record is read, so a failed read keeps the
		/// earlier records.
		/// </summary>
		private static void LoadForVersion1(ByteArrayInputStream stream, out StampData[] records)
		{
			var tmprecords = new StampData[stream.ReadInt()];
			for (int j = 0; j < tmprecords.Length; j++) {
				var record = new StampData();
				record.id = stream.ReadInt();
				// The category is stored as one byte, the file name as UTF-8, the command as
				// UTF-16 and the lock flag as a bool, in that order.
				record.category = stream.ReadByte();
				record.fileName = stream.ReadCompressedUTF8();
				record.command = stream.ReadCompressedUTF16();
				record.lockFlag = stream.ReadBool();
				tmprecords[j] = record;
			}
			records = tmprecords;
		}
	}
}
