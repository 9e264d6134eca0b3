// Partner answer master table: the text of an answer a partner question offers.
using UnityEngine;
using System;

namespace Briletro
{
	public class AnswerData : IdData
	{
		public string message;
	}

	public class MasterAnswerData
	{
		public AnswerData[] records;

		public bool Load(UnityEngine.Object res)
		{
			// A null or non-TextAsset resource empties the table and reports failure without
			// reading anything.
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

			// Header: one skipped int, then the version; anything but 1 empties the table.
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
			records = new AnswerData[0];
		}

		public bool IsReady()
		{
			return records != null;
		}

		public AnswerData GetById(int id)
		{
			return MasterHelper.BinarySearch(id, records);
		}

		private static void LoadForVersion1(ByteArrayInputStream stream, out AnswerData[] records)
		{
			// Each row is an id int followed by its UTF-16 message.
			var tmprecords = new AnswerData[stream.ReadInt()];
			for (int j = 0; j < tmprecords.Length; j++) {
				var record = new AnswerData();
				record.id = stream.ReadInt();
				record.message = stream.ReadCompressedUTF16();
				tmprecords[j] = record;
			}
			records = tmprecords;
		}
	}
}
