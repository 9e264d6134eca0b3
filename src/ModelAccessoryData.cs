/*
 * Places an attached model relative to its attach point. Position and rotation add the caller's
 * offset on top of the stored base and are then turned back by the inverse pose rotation; scale is
 * the offset multiplied axis by axis with the base scale.
 */
using UnityEngine;

namespace Briletro
{
	// モデルに付けたアクセサリ: 付け位置の基準と、そこからの補正
	public class ModelAccessoryData
	{
		public ModelObject model;

		public Vector3 basePos;
		public Quaternion baseRot;
		public Vector3 baseScale;

		// ポーズ回転の逆回転
		public Quaternion invPoseRot;

		// model を先に設定しておくこと。補正は基準の上に足してモデルの transform に書く
		public void SetPosition(Vector3 pos)
		{
			model.transform.localPosition = invPoseRot * (basePos + pos);
		}

		public void SetRotation(Quaternion rot)
		{
			model.transform.localRotation = invPoseRot * (baseRot * rot);
		}

		public void SetScale(Vector3 scale)
		{
			scale.x *= baseScale.x;
			scale.y *= baseScale.y;
			scale.z *= baseScale.z;
			model.transform.localScale = scale;
		}
	}
}
