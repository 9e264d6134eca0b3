// Stands in for the missing AnimationGroupData and AnimationGroupList: table of animation groups (clips played in a row, looping or
// chained to the next group by id), loaded from a binary asset laid out like AnimationEventList.
namespace Briletro
{
	using UnityEngine;

	//
	// アニメーショングループデータ
	//

	public class AnimationGroupData : IdData
	{
		public int nextId;			// 終わったら次に再生するグループ (0: なし)
		public bool isLoop;
		public string[] animNames;
		public int[] animNameHashes;

		public int num { get { return animNames.Length; } }

		public string GetName(int index)
		{
			return animNames[index];
		}

		public int GetHash(int index)
		{
			return animNameHashes[index];
		}
	}

	//
	// アニメーショングループリスト
	//

	public class AnimationGroupList
	{
		public AnimationGroupData[] records = new AnimationGroupData[0];

		//
		// 読み込みを行う
		//

		public bool Load(Object res)
		{
			TextAsset asset = res as TextAsset;
			if (asset == null) {
				Unload();
				return false;
			}
			return LoadBinary(asset.bytes);
		}

		public bool LoadBinary(byte[] data)
		{
			ByteArrayInputStream stream = new ByteArrayInputStream(data);

			int _destVersion = stream.ReadInt();
			int version = stream.ReadInt();
			if (version != 1) {
				Unload();
				return false;
			}
			int recordsSize = stream.ReadInt();
			records = new AnimationGroupData[recordsSize];
			for (int i = 0; i < recordsSize; ++i) {
				AnimationGroupData group = new AnimationGroupData();
				group.id = stream.ReadInt();
				group.nextId = stream.ReadInt();
				group.isLoop = stream.ReadBool();
				int namesSize = stream.ReadInt();
				group.animNames = new string[namesSize];
				group.animNameHashes = new int[namesSize];
				for (int j = 0; j < namesSize; ++j) {
					group.animNames[j] = stream.ReadCompressedUTF8();
					group.animNameHashes[j] = Animator.StringToHash(group.animNames[j]);
				}
				records[i] = group;
			}
			return true;
		}

		public void Unload()
		{
			records = new AnimationGroupData[0];
		}

		//
		// IDで取得する
		//

		public AnimationGroupData GetGroup(int id)
		{
			return MasterHelper.BinarySearch(id, records);
		}
	}
}
