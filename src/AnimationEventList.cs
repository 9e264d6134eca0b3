/*
 * Reads a versioned binary table of animation event tracks and finds a track by id; each track is
 * an id with an array of timed keys. Load passes a TextAsset's bytes to LoadBinary. A wrong asset
 * type or an unknown version leaves an empty table. Each key stores a time and a type, then a
 * payload whose shape depends on that type.
 */
namespace Briletro
{
	using System;
	using UnityEngine;

	//
	// アニメーションイベントキー
	//

	public class AnimationEventKey
	{
		public float time;
		public AnimationEventType eventType;
		public float loopStartTime;
		public string effectName;
		public Vector3 effectPosition;
		public int seId;
		public int ignoreMoveState;
		public int ignoreLookAtState;
	}

	//
	// アニメーションイベントデータ
	//

	public class AnimationEventData : IdData
	{
		public AnimationEventKey[] keys;
	}

	//
	// アニメーションイベントリスト
	//

	public class AnimationEventList
	{
		//
		// 外部データ
		//

		public AnimationEventData[] records;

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
			ByteArrayInputStream stream = new ByteArrayInputStream(data);

			// Read only to move past it; the second value selects the format.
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
			records = new AnimationEventData[0];
		}

		//
		// IDで取得する
		//

		public AnimationEventData GetById(int id)
		{
			// Nothing is cached; each call searches records directly.
			return MasterHelper.BinarySearch(id, records);
		}

		//
		// バージョン１を読み込む
		//

		private static void LoadForVersion1(ByteArrayInputStream stream, out AnimationEventData[] records)
		{
			int recordsSize = stream.ReadInt();
			AnimationEventData[] results = new AnimationEventData[recordsSize];
			for (int i = 0; i < recordsSize; ++i) {
				AnimationEventData data = new AnimationEventData();
				data.id = stream.ReadInt();
				int keysSize = stream.ReadInt();
				data.keys = new AnimationEventKey[keysSize];
				for (int j = 0; j < keysSize; ++j) {
					AnimationEventKey key = new AnimationEventKey();
					key.time = stream.ReadFloat();
					key.eventType = (AnimationEventType)stream.ReadByte();
					// Each case must read exactly the payload for its type, or every later key and
					// record is misread. FootPrint and any unlisted type carry no payload. Fields
					// that belong to other types keep their defaults: a null effect name and zero
					// ids and states.
					switch (key.eventType) {
					case AnimationEventType.Loop:
						key.loopStartTime = stream.ReadFloat();
						break;
					case AnimationEventType.Effect:
						key.effectName = stream.ReadCompressedUTF8();
						stream.ReadVector3(out key.effectPosition);
						break;
					case AnimationEventType.FootPrint:
						break;
					case AnimationEventType.SE:
						key.seId = stream.ReadInt();
						break;
					case AnimationEventType.IgnoreMove:
						key.ignoreMoveState = stream.ReadByte();
						break;
					case AnimationEventType.IgnoreLookAt:
						key.ignoreLookAtState = stream.ReadByte();
						break;
					}
					data.keys[j] = key;
				}

				results[i] = data;
			}

			records = results;
		}
	}
}
