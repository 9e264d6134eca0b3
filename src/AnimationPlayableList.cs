/*
 * Reads a versioned binary table of blend tree entries and returns all entries that share an id.
 * Each entry gives a blend tree type, an animation group and two blend parameters with a 2D
 * position. Load passes a TextAsset's bytes to LoadBinary. A wrong asset type or an unknown
 * version leaves an empty table, and GetListById caches each id's list until the next load or
 * Unload.
 */
namespace Briletro
{
	using System;
	using System.Collections.Generic;
	using UnityEngine;

	//
	// アニメーションプレーヤブルデータ
	//

	public class AnimationPlayableData : IdData
	{
		public AnimationBlendTreeType blendTreeType;
		public int animGroupId;
		public AnimationBlendParameterType blendParamType1;
		public AnimationBlendParameterType blendParamType2;
		public Vector2 position;
		
		/// <summary>
		/// Alias for position.x: writing threshold moves the x coordinate, and writing x changes
		/// threshold.
		/// </summary>
		public float threshold {
			get {
				return position.x;
			}
			set {
				position.x = value;
			}
		}
	}

	//
	// アニメーションプレーヤブルリスト
	//

	public class AnimationPlayableList
	{
		//
		// 外部データ
		//

		public AnimationPlayableData[] records;

		//
		// 内部データ
		//

		private Dictionary<int, List<AnimationPlayableData>> recordsDictionary = new Dictionary<int, List<AnimationPlayableData>>();

		//
		// 読み込みを行う
		//

		public bool Load(UnityEngine.Object res)
		{
			TextAsset asset = res as TextAsset;
			if (asset == null) {
				Unload();
				return false;
			}
			return LoadBinary(asset.bytes);
		}

		//
		// 読み込みを行う
		//

		public bool LoadBinary(byte[] data)
		{
			recordsDictionary.Clear();

			ByteArrayInputStream stream = new ByteArrayInputStream(data);

			// Only moves the stream forward; the second value picks the format.
			int _destVersion = stream.ReadInt();
			int version = stream.ReadInt();
			switch (version) {
			case 1:
				LoadForVersion1(stream, out records);
				break;
			default:
				Unload();
				return false;
			}

			return true;
		}

		//
		// 破棄する
		//

		public void Unload()
		{
			recordsDictionary.Clear();
			records = new AnimationPlayableData[0];
		}

		//
		// IDで取得する
		//

		public List<AnimationPlayableData> GetListById(int id)
		{
			List<AnimationPlayableData> result;
			if (recordsDictionary.TryGetValue(id, out result)) {
				return result;
			} else {
				// 2分探索で数値で取ってくる

				int beginIndex;
				int endIndex;
				// Matching records run from beginIndex to endIndex, exclusive. On a miss, null is
				// returned and nothing is cached, so the search repeats on the next call.
				if(MasterHelper.BinarySearch(id, records, out beginIndex, out endIndex))
				{
					result = new List<AnimationPlayableData>();
					for(int i = beginIndex; i < endIndex; ++i)
					{
						result.Add(records[i]);
					}
					
					recordsDictionary.Add(id, result);
				}

				return result;
			}
		}

		//
		// バージョン１を読み込む
		//

		private static void LoadForVersion1(ByteArrayInputStream stream, out AnimationPlayableData[] records)
		{
			int recordsSize = stream.ReadInt();
			AnimationPlayableData[] results = new AnimationPlayableData[recordsSize];
			for (int i = 0; i < recordsSize; ++i) {
				AnimationPlayableData data = new AnimationPlayableData();
				data.id = stream.ReadInt();
				data.blendTreeType = (AnimationBlendTreeType)stream.ReadByte();
				data.animGroupId = stream.ReadInt();
				// Fields are interleaved, with each parameter type followed by its own coordinate,
				// so the read order must stay param1, x, param2, y.
				data.blendParamType1 = (AnimationBlendParameterType)stream.ReadByte();
				data.position.x = stream.ReadFloat();
				data.blendParamType2 = (AnimationBlendParameterType)stream.ReadByte();
				data.position.y = stream.ReadFloat();
				results[i] = data;
			}

			records = results;
		}
	}
}
