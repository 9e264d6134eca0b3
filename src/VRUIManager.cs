// Stands in for the missing VR UI manager: the field's UI shown in front of the VR camera, turned with the camera's default angles
using UnityEngine;

namespace Briletro
{
	public class VRUIManager : MonoBehaviour
	{
		// VR 表示の正面 (CameraManager.SetDefaultAngles が設定する)
		public Quaternion defaultRotation = Quaternion.identity;

		public void SetActive(bool active)
		{
			gameObject.SetActive(active);
			if (active)
			{
				transform.rotation = defaultRotation;
			}
		}
	}
}
