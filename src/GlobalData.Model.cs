/*
 * Loads shared model tables lazily and caches them in static fields. The animation group list is
 * read once, and each gender slot gets its own bone table from a TextAsset on first request.
 */
using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// モデル共通のデータ: アニメーショングループの表と、性別ごとの体型のボーンスケール表 (初めて使うときに読む)
	/// </summary>
	public static partial class GlobalData
	{
		private static AnimationGroupList _animGroupList;
		private static HumanBoneData[] _boneDatas = new HumanBoneData[2];

		public static AnimationGroupList animGroupList
		{
			get {
				if (_animGroupList == null) {
					_animGroupList = new AnimationGroupList();
					_animGroupList.Load(Resources.Load<TextAsset>("animations/anim_group"));
				}
				return _animGroupList;
			}
		}

		public static HumanBoneData GetBoneData(GenderType gender)
		{
			// Every gender other than Female shares slot 0. This matches GetGenderFolder, which
			// sends all non-female genders to the male folder.
			int index = gender == GenderType.Female ? 1 : 0;
			if (_boneDatas[index] == null) {
				_boneDatas[index] = new HumanBoneData();
				_boneDatas[index].Load(Resources.Load<TextAsset>("models/player/" + GetGenderFolder(gender) + "/bone_data"));
			}
			return _boneDatas[index];
		}
	}
}
