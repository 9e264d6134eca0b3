/*
 * Loads tips, each a title and a body in UTF-16, from a versioned binary asset and finds them by
 * id with MasterHelper.BinarySearch.
 */
using System;
using UnityEngine;

namespace Briletro
{
	public class TipsData : IdData
	{
		public string title;
		public string tips;
	}
	
	public class MasterTipsData
	{
		public TipsData[] records;
		
		public MasterTipsData()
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
			records = new TipsData[0];
		}
		
		/// <summary>
		/// False only before the first Load or Unload. A failed load still leaves an empty,
		/// non-null array, so this then returns true.
		/// </summary>
		public bool IsReady ()
		{
			return records != null;
		}
		
		public TipsData GetById(int id)
		{
			return MasterHelper.BinarySearch(id, records);
		}
		
		/// <summary>
		/// The record count comes first, then id, title and text for each record. The records
		/// replace the field only after all are read.
		/// </summary>
		private static void LoadForVersion1(ByteArrayInputStream stream, out TipsData[] records)
		{
			var tmprecords = new TipsData[stream.ReadInt()];
			for (int j = 0; j < tmprecords.Length; j++) {
				var record = new TipsData();
				record.id = stream.ReadInt();
				record.title = stream.ReadCompressedUTF16();
				record.tips = stream.ReadCompressedUTF16();
				tmprecords[j] = record;
			}
			records = tmprecords;
		}
	}
}
