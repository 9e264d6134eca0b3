/*
 * Fixed tables for character creation: selection tints, camera offset, colour palettes, trial
 * equipment ids, animation names and groups, and sample voice counts. HairSubColors and
 * EyebrowColors are the same array object as HairColors, so writing one element changes all three
 * palettes.
 */
using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// キャラクター作成の定数: 簡易カラーパレット、試着用の上下装備、読み込むモーション、サンプルボイス数
	/// </summary>
	public static class CharacterCreateConstant
	{
		// モデルの選択/非選択の色
		public static readonly Color ModelSelectColor = Color.white;
		/// <summary>
		/// Deselected models are dimmed to 40 % RGB, with alpha kept at 1.
		/// </summary>
		public static readonly Color ModelDeselectColor = new Color(0.4f, 0.4f, 0.4f, 1.0f);
		// 半透明ボタンの色 (オッドアイの左右ボタンは a だけ使う)
		public static readonly Color alphaButtonColor = new Color(1.0f, 1.0f, 1.0f, 0.5f);
		// カメラ位置から注視点へのずれ
		public static readonly Vector3 CharaCameraLookAtOffset = new Vector3(0.0f, -0.1f, -1.7f);

		public static readonly Color[] HairColors = {
			new Color(0.10f, 0.08f, 0.07f), new Color(0.45f, 0.28f, 0.15f), new Color(0.85f, 0.70f, 0.40f), new Color(0.75f, 0.20f, 0.15f),
			new Color(0.90f, 0.90f, 0.92f), new Color(0.25f, 0.35f, 0.70f), new Color(0.90f, 0.55f, 0.70f), new Color(0.30f, 0.55f, 0.35f),
		};
		/// <summary>
		/// A reference to HairColors, not a copy.
		/// </summary>
		public static readonly Color[] HairSubColors = HairColors;
		public static readonly Color[] HairShadeAddColors = {
			new Color(0.0f, 0.0f, 0.0f), new Color(0.2f, 0.1f, 0.05f), new Color(0.1f, 0.1f, 0.25f), new Color(0.25f, 0.05f, 0.1f),
		};
		public static readonly Color[] EyeColors = {
			new Color(0.20f, 0.12f, 0.08f), new Color(0.15f, 0.35f, 0.75f), new Color(0.20f, 0.55f, 0.30f), new Color(0.70f, 0.15f, 0.15f),
			new Color(0.55f, 0.35f, 0.70f), new Color(0.85f, 0.65f, 0.20f), new Color(0.50f, 0.50f, 0.55f), new Color(0.05f, 0.05f, 0.05f),
		};
		public static readonly Color[] EyebrowColors = HairColors;
		public static readonly Color[] SkinColors = {
			new Color(1.00f, 0.87f, 0.78f), new Color(0.96f, 0.80f, 0.69f), new Color(0.87f, 0.68f, 0.55f), new Color(0.72f, 0.52f, 0.40f), new Color(0.50f, 0.35f, 0.26f),
		};

		// 試着用の上下装備 (マスターの id)
		public static readonly int[] MaleTops = { 1 };
		/// <summary>
		/// Every trial list holds one id, so each gender has a single trial top and a single trial
		/// bottom.
		/// </summary>
		public static readonly int[] MaleBottoms = { 1 };
		public static readonly int[] FemaleTops = { 1 };
		public static readonly int[] FemaleBottoms = { 1 };

		/// <summary>
		/// Both genders load the same single animation name.
		/// </summary>
		public static readonly string[] MaleAnimationNames = { "idle1" };
		public static readonly string[] FemaleAnimationNames = { "idle1" };
		// モデルのアニメーショングループ (animations/anim_group の id): 0 番が待機、1 番が感情 (終われば待機へ)
		public static readonly int[] AnimationGroups = { 1, 2 };

		// ボイスの種類ごとのサンプル数 (種類は1から)
		public static readonly int[] SampleVoiceNumMale = { 1, 1, 1 };
		/// <summary>
		/// Element i is for voice type i + 1: three types, each with one sample.
		/// </summary>
		public static readonly int[] SampleVoiceNumFemale = { 1, 1, 1 };
	}
}
