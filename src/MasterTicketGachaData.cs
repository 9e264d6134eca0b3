/*
 * Loads gacha ticket settings from a versioned binary asset and finds them by id. LoadBinary skips
 * the first int, reads the version and accepts only version 1. The reader fills a local array and
 * assigns records at the end.
 */
using UnityEngine;
using System.IO;

namespace Briletro
{
	/// <summary>
	/// ガチャチケットの設定
	/// </summary>
	public class TicketGachaData : IdData
	{
		public string name;
		public int num;
		public int gacha_icon_id;
		public string url;
	}

	public class MasterTicketGachaData 
	{
		public TicketGachaData[] records;

		/// <summary>
		/// idで取得
		/// </summary>
		/// <returns>取得</returns>
		public TicketGachaData GetById (int id)
		{
			// A binary search needs records ordered by id as loaded, and the loader does not sort
			// them.
			return MasterHelper.BinarySearch (id, records);
		}

		/// <summary>
		/// ロード
		/// </summary>
		/// <param name="res">Res.</param>
		public bool Load (UnityEngine.Object res)
		{
			TextAsset text = res as TextAsset;
			// A null or non-text asset empties records and reports failure.
			if (text == null) 
			{
				Unload ();
				return false;
			}
			return LoadBinary (text.bytes);
		}

		public bool LoadBinary (byte[] data)
		{
			var stream = new ByteArrayInputStream (data);
			stream.ReadInt ();
			var ver = stream.ReadInt ();
			switch (ver)
			{
			case 1:
				LoadForVersion1 (stream, out records);
				break;
			default:
				Unload ();
				return false;
			}
			return true;
		}

		/// <summary>
		/// アンロード
		/// </summary>
		public void Unload ()
		{
			records = new TicketGachaData [0];
		}

		/// <summary>
		/// バージョン1
		/// </summary>
		/// <param name="stream">Stream.</param>
		/// <param name="records">Records.</param>
		private static void LoadForVersion1 (ByteArrayInputStream stream, out TicketGachaData[] records)
		{
			var tmpRecords = new TicketGachaData [stream.ReadInt ()];
			for (int i = 0; i < tmpRecords.Length; ++i)
			{
				var record = new TicketGachaData ();
				record.id = stream.ReadInt ();
				// Name is UTF-16 and url is UTF-8. The order of the reads must match the asset.
				record.name = stream.ReadCompressedUTF16 ();
				record.num = stream.ReadInt ();
				record.gacha_icon_id = stream.ReadInt ();
				record.url = stream.ReadCompressedUTF8 ();
				tmpRecords [i] = record;
			}
			records = tmpRecords;
		}
	}
}
