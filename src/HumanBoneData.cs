/*
 * Loads per-bone scale ranges for four body parameters from a binary TextAsset and turns a body
 * value into a scale for one bone. Record.GetScale interpolates from Vector3.one toward the min or
 * max scale of one parameter, and HumanCustom multiplies the four results together.
 */
using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// 体型 (年齢・体重・身長・筋肉量) ごとのボーンのスケール表.
	/// バイナリ: 件数、各件のボーン名と、体型ごとに最小側・最大側のスケール (x, y, z).
	/// 値 -100..100 で 1 から最小側 / 最大側のスケールへ補間する.
	/// </summary>
	public class HumanBoneData
	{
		public enum Param
		{
			Age,
			Weight,
			Height,
			MuscleMass,
			Max
		}

		public class Record
		{
			public string boneName;
			public Vector3[] minScales = new Vector3[(int)Param.Max];
			public Vector3[] maxScales = new Vector3[(int)Param.Max];

			public Vector3 GetScale(Param param, int value)
			{
				if (value < 0) {
					// Value -50 gives t 0.5, halfway from one to the min scale; Vector3.Lerp
					// clamps t, so values past -100 or 100 stay at the end scales.
					return Vector3.Lerp(Vector3.one, minScales[(int)param], value / -100.0f);
				}
				return Vector3.Lerp(Vector3.one, maxScales[(int)param], value / 100.0f);
			}
		}

		public Record[] records = new Record[0];

		public bool Load(Object res)
		{
			TextAsset text = res as TextAsset;
			if (text == null) {
				// A non-text asset leaves records empty, so loops over it do nothing rather than
				// reading stale entries.
				records = new Record[0];
				return false;
			}
			ByteArrayInputStream stream = new ByteArrayInputStream(text.bytes);
			records = new Record[stream.ReadInt()];
			for (int i = 0; i < records.Length; ++i) {
				Record record = new Record();
				record.boneName = stream.ReadCompressedUTF8();
				for (int j = 0; j < (int)Param.Max; ++j) {
					record.minScales[j] = new Vector3(stream.ReadFloat(), stream.ReadFloat(), stream.ReadFloat());
					record.maxScales[j] = new Vector3(stream.ReadFloat(), stream.ReadFloat(), stream.ReadFloat());
				}
				records[i] = record;
			}
			return true;
		}
	}
}
