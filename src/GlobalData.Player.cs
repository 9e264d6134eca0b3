/*
 * Builds resource paths from the gender folder and instantiates player prefabs. When a prefab
 * cannot be loaded, it falls back to an empty GameObject.
 */
using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// プレイヤーキャラクターのモデル: 性別ごとのモーションのフォルダ、骨格と影のプレハブ
	/// </summary>
	public static partial class GlobalData
	{
		private static string GetGenderFolder(GenderType gender)
		{
			return gender == GenderType.Female ? "female" : "male";
		}

		// 性別ごとの共通モーションのフォルダ (末尾に /)
		public static string GetPlayerAnimationPath(GenderType gender)
		{
			// For example, Female gives "animations/player/female/"; the trailing slash lets
			// callers append a clip name directly.
			return "animations/player/" + GetGenderFolder(gender) + "/";
		}

		// 騎乗モーションのフォルダ: ライドごとのフォルダの下に性別ごと
		public static string GetPlayerRideAnimationPath(GenderType gender, string rideMotionPath)
		{
			// For example, rideMotionPath "ride/horse" with Male gives
			// "animations/ride/horse/male/".
			return "animations/" + rideMotionPath + "/" + GetGenderFolder(gender) + "/";
		}

		// 性別ごとの骨格を新しく作る
		public static GameObject CreatePlayerSkeleton(GenderType gender)
		{
			return InstantiatePrefab("models/player/" + GetGenderFolder(gender) + "/skeleton");
		}

		// キャラクターの足元の影を新しく作る
		public static GameObject CreateShadow()
		{
			return InstantiatePrefab("Effect/Shadow");
		}

		private static GameObject InstantiatePrefab(string path)
		{
			var prefab = Resources.Load<GameObject>(path);
			// When the prefab is missing, the empty object is named after the last path segment,
			// so "Effect/Shadow" gives "Shadow". Callers always get a non-null object.
			return prefab != null ? Object.Instantiate(prefab) : new GameObject(path.Substring(path.LastIndexOf('/') + 1));
		}
	}
}
