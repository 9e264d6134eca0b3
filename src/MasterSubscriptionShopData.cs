/*
 * Loads subscription shop products from a versioned binary asset into an array kept in stored
 * order. Load takes the bytes of a TextAsset, and LoadBinary skips the leading int and reads the
 * version. Only version 1 is understood; any other version, or an asset that is not text, leaves
 * an empty array.
 */
using System;
using UnityEngine;

namespace Briletro
{
	public class SubscriptionShopData : IdData
    {
		public string productId;
		public int price;
		public string name;
		public int iconId;
		public string course_id;
		public int bannerId; 
		public int informationId; 
		public int saleIconId;

	}
	
	public class MasterSubscriptionShopData
	{
		public SubscriptionShopData[] records;
		
		public MasterSubscriptionShopData()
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
		
		/// <summary>
		/// Replaces records with an empty array rather than null, so callers can iterate after a
		/// failed load.
		/// </summary>
		public void Unload ()
		{
			records = new SubscriptionShopData[0];
		}
		
		private static void LoadForVersion1(ByteArrayInputStream stream, out SubscriptionShopData[] records)
		{
			var tmprecords = new SubscriptionShopData[stream.ReadInt()];
			for (int j = 0; j < tmprecords.Length; j++) {
				var record = new SubscriptionShopData();
				record.id = stream.ReadInt();
				// The product id is read as UTF-8, while name and course_id use UTF-16. Swapping
				// any read shifts every later field.
				record.productId = stream.ReadCompressedUTF8();
				record.price = stream.ReadInt();
				record.name = stream.ReadCompressedUTF16();
				record.iconId = stream.ReadInt();
				record.course_id = stream.ReadCompressedUTF16();
				record.bannerId = stream.ReadInt();
				record.informationId = stream.ReadInt();
				record.saleIconId = stream.ReadInt();
				tmprecords[j] = record;
			}
			records = tmprecords;
		}
	}
}
