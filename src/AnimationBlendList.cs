/*
 * Reads a versioned binary table of blend records and returns every record that shares an
 * animation id. Load passes a TextAsset's bytes to LoadBinary. A wrong asset type or an unknown
 * version leaves an empty table. GetListByAnimId builds each id's list on first request and caches
 * it until the next load or Unload.
 */
namespace Briletro
{
	using System;
	using System.Collections.Generic;
	using UnityEngine;

	//
	// アニメーションブレンドリスト
	//

	public class AnimationBlendList
	{
		//
		// 外部データ
		//

		public AnimationBlendData[] records;

		//
		// 内部データ
		//

		private Dictionary<int, List<AnimationBlendData>> recordsDictionary = new Dictionary<int, List<AnimationBlendData>>();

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

			// The first value is read only to move past it; the second value selects the format.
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
			records = new AnimationBlendData[0];
		}

		//
		// IDで取得する
		//

		public List<AnimationBlendData> GetListByAnimId(int animId)
		{
			List<AnimationBlendData> result;
			if (recordsDictionary.TryGetValue(animId, out result)) {
				return result;
			} else {
				// 2分探索で数値で取ってくる

				int beginIndex;
				int endIndex;
				// Records with the same id lie from beginIndex (inclusive) to endIndex
				// (exclusive). On a miss, result stays null, nothing is cached, and null is
				// returned, so the search runs again on the next call.
				if(MasterHelper.BinarySearch(animId, records, out beginIndex, out endIndex))
				{
					result = new List<AnimationBlendData>();
					for(int i = beginIndex; i < endIndex; ++i)
					{
						result.Add(records[i]);
					}
					
					// Callers receive the cached list itself, so changing it changes what later
					// lookups return.
					recordsDictionary.Add(animId, result);
				}
				
				return result;
			}
		}

		//
		// バージョン１を読み込む
		//

		private static void LoadForVersion1(ByteArrayInputStream stream, out AnimationBlendData[] records)
		{
			int recordsSize = stream.ReadInt();
			AnimationBlendData[] results = new AnimationBlendData[recordsSize];
			for (int i = 0; i < recordsSize; ++i) {
				AnimationBlendData data = new AnimationBlendData();
				data.id = stream.ReadInt();
				data.nextAnimGroupId = stream.ReadInt();
				data.blendTime = stream.ReadFloat();
				results[i] = data;
			}

			records = results;
		}
	}
}
