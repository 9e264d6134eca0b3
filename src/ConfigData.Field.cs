/*
 * Pushes settings onto the field camera and the map light. ApplyField is the partial body that
 * ApplyAll runs last, and it skips the camera when none exists. The shadow methods set Unity's
 * global shadow distance, near or far, and then switch the map light on only for Soft shadows.
 */
using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// フィールド (マップの影・カメラ距離) へのコンフィグ反映
	/// </summary>
	public partial class ConfigData
	{
		// 影の距離 (通常とハウジングの遠景用)
		private const float ShadowDistance = 30f;
		private const float ShadowDistanceFar = 80f;

		partial void ApplyField()
		{
			if (CameraManager.CameraField != null) {
				CameraManager.CameraField.SetDistanceTargetByConfig(Get(Item.CameraDistance));
			}
		}

		public void ApplyShadow(MapManager mapManager)
		{
			ApplyShadow(true, mapManager);
		}

		// b が false なら影を切る。true ならコンフィグの影種別に従う (ライトはソフトシャドウの時だけ)
		public void ApplyShadow(bool b, MapManager mapManager)
		{
			QualitySettings.shadowDistance = ShadowDistance;
			mapManager.SetLightEnabled(b && GetShadowType() == ShadowType.Soft);
		}

		public void ApplyShadowFar(MapManager mapManager)
		{
			QualitySettings.shadowDistance = ShadowDistanceFar;
			mapManager.SetLightEnabled(GetShadowType() == ShadowType.Soft);
		}
	}
}
