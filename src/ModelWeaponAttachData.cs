/*
 * Holds a weapon's attach bone and base transform, and writes local position, rotation and scale
 * by combining caller values with that base.
 */
using UnityEngine;

namespace Briletro
{
	public class ModelWeaponAttachData
	{
		public EquipmentBoneType boneType;
		public string boneName;
		
		public Vector3 basePos;
		public Quaternion baseRot;
		public Vector3 baseScale;

		// ポーズ回転の逆回転
		public Quaternion invPoseRot;
		
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 scale = Vector3.one;
		

		public void SetPosition(Transform transform, Vector3 pos)
		{
			// The offset is added to the base position, and the sum is rotated by the inverse pose
			// rotation.
			transform.localPosition = invPoseRot * (basePos + pos);
		}


		public void SetRotation(Transform transform, Quaternion rot)
		{
			transform.localRotation = invPoseRot * (baseRot * rot);
		}
		
		
		public void SetScale(Transform transform, Vector3 scale)
		{
			// Scale is multiplied per axis, so a caller value of (2,1,1) on a base of (0.5,1,1)
			// gives (1,1,1).
			scale.x *= baseScale.x;
			scale.y *= baseScale.y;
			scale.z *= baseScale.z;
			transform.localScale = scale;
		}
	}
}
