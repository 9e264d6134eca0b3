/*
 * Orbits a free focus point for editing, with no collision checks. Callers set or move the focus,
 * which is held to a box set by SetMaxFocusPosition: symmetric in x and z, 0 to the maximum in y.
 * Calculate eases only the look-at and places the camera rigidly at distanceTarget along the orbit
 * angles, so angle and zoom changes apply at once. Init sets pitch 30, yaw 45 and a target of 10.
 */
using UnityEngine;

namespace Briletro
{
	public class CameraHousingEdit : CameraBase {
		private const float initAngleX = 30f;
		private const float initAngleY = 45f;
		private const float lerpRate = 7.5f;
		private const float minDistanceTarget = 2f;
		private const float maxDistanceTarget = 40f;
		private const float rangeDistanceTarget = maxDistanceTarget - minDistanceTarget;
		private const float distanceCorrect = 10f;
		private const float maxAngleX = 85f;

		private Vector3 normalEulerAngle = Vector3.zero;
		private Vector3 distanceVec = new Vector3(0,0,0);
		
		private Vector3 focusPosition;
		private float distance;
		private float distanceTarget;
		
		private bool first;
		
		/// <summary>
		/// カメラ制限用の値
		/// </summary>
		private Vector3 maxFocusPosition;
		
		public CameraHousingEdit()
		{
			distance = 4;
			distanceTarget = distance;
		}
		
		public override void Calculate()
		{
			float deltaTime = Time.deltaTime;
			
			if (first)
			{
				first = false;
			}
			
			// Uses distanceTarget directly; there is no eased distance in this camera.
			distanceVec.z = -distanceTarget;
			
			Posture.LookAt = Vector3.Lerp (Posture.LookAt, focusPosition, deltaTime * lerpRate);
			// Built from the eased LookAt, so the camera glides with it while orbit and zoom
			// changes snap.
			Posture.Position = Posture.LookAt + Quaternion.Euler(normalEulerAngle) * distanceVec;
		}
		
		public override void OnActive(bool isInherit, ref CameraPosture posture)
		{
			if (isInherit)
			{
				Posture.Position = posture.Position;
				Posture.LookAt = posture.LookAt;
				normalEulerAngle = Quaternion.LookRotation (Posture.LookAt - Posture.Position).eulerAngles;
				CameraManager.SetDefaultAttitude();
			}
			else
			{
				first = true;
			}
		}
		
		public override void OnDeactive()
		{
		}
		
		public void SetCameraPosition(Vector3 angle)
		{
				// Bypasses the pitch limit that AddCameraPosition applies.
				normalEulerAngle = angle;
		}
		
		public void AddCameraPosition(Vector3 angle)
		{
			Vector3 temp = normalEulerAngle + angle;
			// DeltaAngle maps the pitch to -180 to 180 so the limit works: 350 becomes -10, and
			// 100 is capped to 85.
			temp.x = Mathf.DeltaAngle(0f, temp.x);
			if (temp.x > maxAngleX)
			{
				temp.x = maxAngleX;
			}
			else if(temp.x < -maxAngleX)
			{
				temp.x = -maxAngleX;
			}
			// Yaw is stored as summed, without wrapping.
			normalEulerAngle = temp;
		}
		
		public void SetCameraFocusPosition(Vector3 pos)
		{
			focusPosition = pos;
			ClampFocusPosition();
		}
		
		public void AddCameraFocusPosition(Vector3 pos)
		{
			focusPosition += pos;
			ClampFocusPosition();
		}
		
		private void ClampFocusPosition()
		{
			focusPosition.x = Mathf.Clamp(focusPosition.x, -maxFocusPosition.x, maxFocusPosition.x);
			// Height may not go below 0, unlike x and z, which are symmetric.
			focusPosition.y = Mathf.Clamp(focusPosition.y, 0f, maxFocusPosition.y);
			focusPosition.z = Mathf.Clamp(focusPosition.z, -maxFocusPosition.z, maxFocusPosition.z);
		}
		
		public Vector3 GetCameraFocusPosition()
		{
			return focusPosition;
		}
		
		public void SetMaxFocusPosition(Vector3 _distance)
		{
			maxFocusPosition = _distance;
			ClampFocusPosition();
		}
		
		
		public void SetDistanceTarget(float dist)
		{
			distanceTarget = Mathf.Clamp( dist, minDistanceTarget, maxDistanceTarget );
		}
		
		public void MoveDistanceTarget(float delta)
		{
			// E.g. target 20 with delta 1 gives 20 - 2 = 18, then clamped to 2 to 40.
			distanceTarget -= delta * (distanceTarget / distanceCorrect);
			SetDistanceTarget(distanceTarget);
		}
		
		public void Init()
		{
			normalEulerAngle = new Vector3(initAngleX, initAngleY, 0);
			// distanceCorrect, 10, also serves as the starting distance target.
			SetDistanceTarget(distanceCorrect);
		}
	}
}
