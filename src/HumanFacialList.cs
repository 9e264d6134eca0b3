/*
 * Reads the facial morph records from a binary TextAsset into records and finds one by name; until
 * Load succeeds, records is empty and GetByName returns null.
 */
using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// 顔モデルに付く表情モーフの一覧 (バイナリ: 件数、各件の名前・フラグ・調整ビット)
	/// </summary>
	public class HumanFacialList
	{
		public HumanFacialData[] records = new HumanFacialData[0];

		public bool Load(Object res)
		{
			TextAsset text = res as TextAsset;
			// A null or non-TextAsset resource leaves records empty and reports failure.
			if (text == null)
			{
				this.records = new HumanFacialData[0];
				return false;
			}
			ByteArrayInputStream stream = new ByteArrayInputStream(text.bytes);
			int count = stream.ReadInt();
			this.records = new HumanFacialData[count];
			for (int i = 0; i < count; ++i)
			{
				HumanFacialData data = new HumanFacialData();
				data.name = stream.ReadCompressedUTF8();
				data.flags = (LVEFacialFlag)stream.ReadByte();
				data.adjustBits = stream.ReadInt();
				this.records[i] = data;
			}
			return true;
		}

		public HumanFacialData GetByName(string name)
		{
			// A linear search that returns the first match, so with duplicate names the earlier
			// record wins; null means no match.
			for (int i = 0; i < this.records.Length; ++i)
			{
				if (this.records[i].name == name)
				{
					return this.records[i];
				}
			}
			return null;
		}
	}
}
