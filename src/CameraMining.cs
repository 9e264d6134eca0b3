/*
 * Drives a third-person orbit camera around a character. Yaw and pitch live in normalEulerAngle
 * and the zoom goal lives in distanceTarget. Each Calculate call eases the look-at point toward
 * the head and shortens the arm with sphere casts against walls and terrain. It then places the
 * camera either by the normal orbit or by the turn-behind reset. While reset is set, angle input
 * is ignored until calculateReset brings the view within two degrees of the character's facing.
 * The VR branch skips collision and easing and puts the look-at point ahead of the character.
 */
using UnityEngine;
using System;

namespace Briletro
{
	public class CameraMining : CameraBase
	{
		private Character character;

		private const float initAngleX = 10.0f;
		private const float lerpRate = 7.5f;
		private const float resetLerp = 5;
		private const float minDistance = 0.05f;
		private const float maxDistance = 11.7f;
		private const float minDistanceTarget = 0.6f;
		private const float maxDistanceTarget = 11.7f;
		private const float distanceCorrect = 10.0f;
		private const float cameraRiseDownAngle = 20.0f;
		private const float wallOffset = 0.15f;
		private const float groundOffset = 0.15f;
		
		private Vector3 normalEulerAngle;
		private Vector3 focusPosition;

		private Vector3 distanceVec;
		private Vector3 resetForward;

		private float distance;
		private float distanceTarget;
		/// <summary>
		/// When true, the next non-VR Calculate snaps the camera onto its orbit instead of easing
		/// from its old spot; OnActive without inheritance sets it.
		/// </summary>
		private bool first = false;
		/// <summary>
		/// While set, SetCameraPosition, AddCameraPosition and the look up/down calls do nothing
		/// and calculateReset drives the angle.
		/// </summary>
		private bool reset = false;

		public CameraMining()
		{
			
		}

		public void Destroy()
		{
			this.character = null;
		}

		public void SetCharacter( Character _character )
		{
			this.character = _character;
		}

		public void SetCameraPosition(Vector3 angle)
		{
			if (reset)
				return;

			if ( Character.IsNullOrDestroy( this.character) )
				return;

			normalEulerAngle = angle;
		}

		public void AddCameraPosition(Vector3 angle)
		{
			if (reset)
				return;

			if ( Character.IsNullOrDestroy( this.character) )
				return;

			normalEulerAngle += angle;
		}

		public void SetCameraLookDown()
		{
			if( !this.reset )
			{
				this.normalEulerAngle.x = 30.0f;
			}
		}

		public void SetCameraLookUp()
		{
			if( !this.reset )
			{
				this.normalEulerAngle.x = -10;
			}
		}

		/// <summary>
		/// With the flag, only pitch returns to initAngleX. Otherwise a reset starts only when the
		/// current rotation is more than resetLerp * 2 = 10 degrees from facing along the
		/// character's forward at the current pitch, so small offsets cause no swing.
		/// </summary>
		public void ResetCameraAngle(bool cameraXAngleResetFlag)
		{
			if (cameraXAngleResetFlag)
			{
				normalEulerAngle.x = initAngleX;
			}
			else
			{
				if ( Character.IsNullOrDestroy( this.character) )
					return;

				Vector3 forward = character.GetTransformForward();
				// Flattening forward makes the target yaw come from the character alone; pitch
				// still comes from normalEulerAngle.x.
				forward.y = 0;

				Quaternion target = Quaternion.LookRotation(forward) * Quaternion.AngleAxis(normalEulerAngle.x, Vector3.right);
				Quaternion src    = Quaternion.Euler(normalEulerAngle);
				if (Quaternion.Angle(src, target) > resetLerp * 2.0f)
				{
					resetForward = forward;
					reset = true;
				}
			}
		}

		/// <summary>
		/// The step scales with the current goal: at distanceTarget 5 and delta 2 it loses 2 * 5 /
		/// 10 = 1, reaching 4, before clamping to 0.6..11.7.
		/// </summary>
		public void MoveDistanceTarget(float delta)
		{
			distanceTarget -= delta * (distanceTarget / distanceCorrect);
			distanceTarget = Mathf.Clamp(distanceTarget, minDistanceTarget, maxDistanceTarget);
		}

		/// <summary>
		/// Setting both current and goal means no easing follows.
		/// </summary>
		public void SetDistance(float _distance)
		{
			distance = _distance;
			distanceTarget = distance;
		}

		public Vector3 GetNormalEulerAngle ()
		{
			return normalEulerAngle;
		}

		public override CameraType Type { get { return CameraType.Mining; } }
		public override void Calculate()
		{
			if ( Character.IsNullOrDestroy(this.character) )
				return;

			bool vrModeEnabled = CameraManager.VRModeEnabled;

			float deltaTime = Time.deltaTime;

			if (vrModeEnabled)
			{
				// In VR the camera sits on the character and the look-at point is placed distance
				// units ahead, since distanceVec.z is positive here.
				Posture.Position = this.character.Position;

				distanceVec.z = distance;

				Quaternion rotate;
				CameraManager.CalculateVRCamera(Quaternion.AngleAxis(normalEulerAngle.y, Vector3.up), out rotate, out Posture.Roll);

				focusPosition = Posture.Position + (rotate * distanceVec);
				Posture.LookAt = focusPosition;
			}
			else
			{
				focusPosition = this.character.IsModelReady() ? this.character.modelObject.GetHeadPositionFromRoot() : this.character.Position;	// モデルが読み込まれていないフレームが存在するので

				if (first)
				{
					distanceVec.z = -distance;

					Posture.LookAt = focusPosition;
					Posture.Position = focusPosition + (Quaternion.Euler(normalEulerAngle) * distanceVec);

					first = false;
				}

				// LookAt trails the focus by the fraction deltaTime * lerpRate each frame, which
				// is 0.125 at 60 fps.
				Posture.LookAt = Vector3.Lerp(Posture.LookAt, focusPosition, deltaTime * lerpRate);

				// Must run before placement, because calculateCamera and calculateReset read the
				// distance it updates.
				wallHit(deltaTime);

				if (!reset)
				{
					calculateCamera(deltaTime, out Posture.Position, out Posture.Roll);
				}
				else
				{
					calculateReset(deltaTime, out Posture.Position);
				}
			}
			
			// The near plane follows the gap between camera and character body, clamped to
			// 0.01..0.3.
			Posture.NearClipPlane = Mathf.Clamp(distance - character.GetBodySizeAtScale (), 0.01f, 0.3f);
		}

		public override void OnActive(bool isInherit, ref CameraPosture posture)
		{
			if (isInherit)
			{
				Posture.Position = posture.Position;
				Posture.LookAt = posture.LookAt;
				// Derives orbit angles from the previous view direction so the handoff starts
				// without a jump.
				normalEulerAngle = Quaternion.LookRotation(Posture.LookAt - Posture.Position).eulerAngles;
				CameraManager.SetDefaultAttitude();
			}
			else
			{
				first = true;
			}
		}
		public override void OnDeactive() { }

		/// <summary>
		/// Casts a sphere of radius wallOffset from the focus toward the wanted camera spot at
		/// distanceTarget. It casts once against the Attract layer and once against Field and
		/// Model, and keeps the nearer hit less 0.01.
		/// </summary>
		private void wallHit(float deltaTime)
		{
			RaycastHit raycastHit;
			Vector3 rotate = Quaternion.Euler(normalEulerAngle) * new Vector3(0, 0, -distanceTarget);

			if (InputManager.GetGyroEnabled ()) {
				Quaternion gyro;
				float rot;
				CameraManager.CalculateGyroCamera(normalEulerAngle, out gyro, out rot);
				rotate = gyro * new Vector3(0, 0, -distanceTarget);
			}
			Vector3 targetPos = focusPosition + rotate;

			float distanceCorrect = distanceTarget;
			bool wallHit = false;

			int maskWall = 1 << (int)Layer.Attract;
			Vector3 vDiff = targetPos - focusPosition;
			float fDist = vDiff.magnitude;
			Vector3 vUnit = vDiff.normalized;
			if (Physics.SphereCast (
				focusPosition, wallOffset, vUnit, out raycastHit,
				fDist + 0.01f, maskWall)) {
				distanceCorrect = raycastHit.distance - 0.01f;
				wallHit = true;
			}

			// 地形用マスク
			int mask = 1 << (int)Layer.Field | 1 << (int)Layer.Model;
			if (Physics.SphereCast(focusPosition, wallOffset, vUnit, out raycastHit, fDist + 0.01f, mask))
			{
				float groundCorrect = raycastHit.distance - 0.01f;

				// さらに近いほうを採用
				if (distanceCorrect > groundCorrect)
					distanceCorrect = groundCorrect;

				wallHit = true;
			}

			// Moving outward, either with no hit or a limit beyond the current distance, eases.
			// Pulling inward snaps at once, so the camera is not left inside geometry for a frame.
			if (!wallHit || distanceCorrect > distance)
			{
				distance = Mathf.Lerp(distance, distanceCorrect, deltaTime * lerpRate);
			}
			else
			{
				distance = distanceCorrect;
			}

			distance = Mathf.Clamp(distance, minDistance, maxDistanceTarget);
		}

		/// <summary>
		/// Gyro rotation and roll replace the Euler rotation when gyro input is on; otherwise roll
		/// is zero.
		/// </summary>
		private void calculateCamera(float deltaTime, out Vector3 dst_pos, out float roll)
		{
			Vector3 localPos = Posture.Position - focusPosition;

			distanceVec.z = -distance;
			Vector3 worldPos;
			if (InputManager.GetGyroEnabled()) {
				Quaternion gyroRotation;
				CameraManager.CalculateGyroCamera (normalEulerAngle, out gyroRotation, out roll);
				worldPos = gyroRotation * distanceVec;
			} else {
				worldPos = (Quaternion.Euler(normalEulerAngle) * distanceVec);
				roll = 0;
			}

			// Easing the offset rather than the world position keeps the camera moving with the
			// focus; only the change in angle and distance is smoothed.
			dst_pos = focusPosition + Vector3.Lerp(localPos, worldPos, deltaTime * lerpRate);
		}

		/// <summary>
		/// Slerps the orbit toward behind the character by deltaTime * resetLerp per frame. It
		/// writes the result back to normalEulerAngle, so the normal orbit resumes from there.
		/// </summary>
		private void calculateReset(float deltaTime, out Vector3 dst_pos)
		{
			Quaternion target = Quaternion.LookRotation(resetForward) * Quaternion.AngleAxis(normalEulerAngle.x, Vector3.right);
			Quaternion src    = Quaternion.Euler(normalEulerAngle);
			Quaternion result = Quaternion.Slerp(src, target, deltaTime * resetLerp);

			normalEulerAngle = result.eulerAngles;

			if ( InputManager.GetGyroEnabled () )
			{
				float gyroRoll;
				CameraManager.CalculateGyroCamera (result, out result, out gyroRoll);
			}

			dst_pos = focusPosition + result * new Vector3(0, 0, -distance);

			// The angle is measured from src, before this frame's step, and the reset ends once it
			// is under 2 degrees.
			if (Quaternion.Angle(src, target) < 2.0f)
			{
				reset = false;
			}
		}
	}
}
