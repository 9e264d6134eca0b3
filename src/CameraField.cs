/*
 * Drives a follow camera that orbits a character, set through the Posture fields each frame by
 * Calculate. In VR mode the eye sits at the character's head height and looks along the VR
 * rotation. Otherwise a focus point is taken from the character's head, root or riding offset,
 * plus any offsets. The look-at eases toward that point, wallHit shortens the distance where
 * sphere casts hit, and then either the orbit lerp or a running reset places the camera.
 * normalEulerAngle, distance, distanceTarget and the reset flag are shared by all steps, and
 * Calculate does nothing until SetCharacter has given it a live character.
 */
using System;
using UnityEngine;

namespace Briletro
{
	public class CameraField : CameraBase
	{
		/// <summary>
		/// Default pitch in degrees, used by Init and ResetCameraAngle; ResetCameraAngle also uses
		/// it as the angle in degrees a yaw reset must exceed before it starts.
		/// </summary>
		public const float initAngleX = 10f;
		private const float lerpRate = 7.5f;
		private const float resetLerp = 5f;
		private const float minDistance = 0.05f;
		private const float maxDistance = 11.7f;
		private const float minDistanceTarget = 0.6f;
		private const float maxDistanceTarget = 11.7f;
		/// <summary>
		/// 11.7 - 0.6 = 11.1, the span mapped onto the 0 to 150 config scale.
		/// </summary>
		private const float rangeDistanceTarget = maxDistanceTarget - minDistanceTarget;
		private const float distanceCorrect = 10f;
		private const float cameraRiseDownAngle = 20f;
		private const float wallOffset = 0.15f;
		private const float groundOffset = 0.15f;

		private Character refC;
		/// <summary>
		/// Orbit angles in degrees, with x as pitch and y as yaw; the setters write them, and
		/// calculateReset rewrites them during a reset.
		/// </summary>
		private Vector3 normalEulerAngle = Vector3.zero;
		/// <summary>
		/// Reused buffer whose z sign is set before each use: negative puts the camera behind the
		/// focus, positive in VR puts the look point in front of the eye.
		/// </summary>
		private Vector3 distanceVec = new Vector3(0,0,0);
		
		/// <summary>
		/// While true, calculateReset replaces calculateCamera and the angle setters are ignored;
		/// calculateReset clears it.
		/// </summary>
		private bool reset;
		private Vector3 resetForward;

		private Vector3 focusPosition;
		private Vector3 focusOffsets;
		public Vector3 deltaFocus = new Vector3(0f,0f,0f);
		/// <summary>
		/// distance is the collision-limited distance actually used; distanceTarget is the wanted
		/// one that wallHit eases back toward.
		/// </summary>
		private float distance;
		private float distanceTarget;
		
		/// <summary>
		/// When set, the next non-VR Calculate snaps LookAt and Position instead of easing from a
		/// stale pose.
		/// </summary>
		private bool first;
		
		public float deltaHeight;
		
		private float headPosition;

		public FieldMain field;
		
		private bool ActionMode;

		public CameraField()
		{
			distance = 4;
			distanceTarget = distance;
		}

		public override CameraType Type
		{
			get{ return CameraType.Field; }
		}

		public Vector3 GetNormalEulerAngle()
		{
			return normalEulerAngle;
		}
		
		public void SetHeadPosition()
		{
			// Without a ready model the offset is 0, so the VR eye sits at the character's root.
			if (refC.IsModelReady())
			{
				headPosition = refC.modelObject.GetHeadPositionFromRoot().y - refC.Position.y;
			}
			else
			{
				headPosition = 0f;
			}
		}
		
		public override void Calculate()
		{
			if (Character.IsNullOrDestroy(refC))
			{
				return;
			}
			
			if (CameraManager.VRModeEnabled)
			{
				Posture.Position = refC.Position;
				Posture.Position.y += headPosition;
				// Positive z places the look point distance metres in front of the eye along the
				// VR rotation.
				distanceVec.z = distance;
				Quaternion dstRot;
				CameraManager.CalculateVRCamera(Quaternion.AngleAxis(normalEulerAngle.y, Vector3.up), out dstRot, out Posture.Roll);
				
				focusPosition = Posture.Position + dstRot * distanceVec;
				Posture.LookAt = focusPosition;
			}
			else
			{
				float deltaTime = Time.deltaTime;
				
				if (!refC.IsModelReady())
				{
					focusPosition = refC.Position;
				}
				else
				{
					if (refC.IsRiding())
					{
						focusPosition = refC.Position;
						focusPosition.y += refC.rideController.GetCameraOffset();
					}
					else
					{
						focusPosition = refC.modelObject.GetHeadPositionFromRoot();
					}
				}			
				
				// Added after the base point is chosen, so it applies in all three cases above.
				focusPosition += focusOffsets;

				if (ActionMode)
				{
					// deltaFocus is rotated by the orbit, so it acts in camera-relative axes.
					focusPosition += Quaternion.Euler(normalEulerAngle) * deltaFocus;
					focusPosition.y += deltaHeight;
				}

				if (first)
				{
					distanceVec.z = -distance;
					Posture.LookAt = focusPosition;
					Posture.Position = focusPosition + Quaternion.Euler(normalEulerAngle) * distanceVec;
					first = false;
				}
				
				// The fraction closed each frame is deltaTime * 7.5, about 0.125 at 60 frames per
				// second.
				Posture.LookAt = Vector3.Lerp (Posture.LookAt, focusPosition, deltaTime * lerpRate);

				// Must run before calculateCamera or calculateReset, which both read the distance
				// it updates.
				wallHit(deltaTime);

				Vector3 pos;

				if (!reset)
				{
					calculateCamera(deltaTime, out pos, out Posture.Roll);
				}
				else
				{
					calculateReset(deltaTime, out pos);
				}
				Posture.Position = pos;
			}
			

			// Applies in VR too; e.g. distance 0.5 minus body size 0.3 gives 0.2, and any result
			// is held to 0.01 to 0.3.
			Posture.NearClipPlane = Mathf.Clamp (distance - refC.GetBodySizeAtScale (),
			                                    0.01f, 0.3f);
		}
		
		public void SetActionMode(bool hit)
		{
			ActionMode = hit;
		}
		
		private void wallHit(float deltaTime)
		{
			Quaternion dstRot = Quaternion.Euler (normalEulerAngle);
			if (InputManager.GetGyroEnabled())	// ジャイロ有効状態
			{
				float roll;
				CameraManager.CalculateGyroCamera(normalEulerAngle, out dstRot, out roll);
			}
			
			float distanceTemp = distanceTarget;
			bool isHit = false;
			// Wanted camera point, distanceTarget behind the focus along the orbit or gyro
			// rotation.
			Vector3 pos = focusPosition + ( dstRot * new Vector3(0, 0, -distanceTarget) );
			RaycastHit hit;
			// Casts a sphere of radius wallOffset from the focus toward that point with the first
			// layer mask; subtracting 0.01 keeps the camera just short of the hit.
			if( Physics.SphereCast(focusPosition, wallOffset, (pos - focusPosition).normalized, out hit, (pos - focusPosition).magnitude + 0.01f, 256) )
			{
				distanceTemp = hit.distance - 0.01f;
				isHit = true;
			}

			if (!ActionMode)
			{
				// The second mask is cast only outside action mode, and the nearer of the two hits
				// wins.
				if( Physics.SphereCast(focusPosition, wallOffset, (pos - focusPosition).normalized, out hit, (pos - focusPosition).magnitude + 0.01f, 8704) )
				{
					float DistanceTemp = hit.distance - 0.01f;
					if ( distanceTemp > DistanceTemp )
					{
						distanceTemp = DistanceTemp;
					}
					isHit = true;
				}
			}
			
			// Moving in is immediate, moving out is eased: with distance 4 and a hit at 2.01 the
			// distance snaps to 2.0, and once nothing is hit it eases back toward distanceTarget.
			if( !isHit || distanceTemp > distance )
			{
				distance = Mathf.Lerp(distance, distanceTemp, deltaTime*lerpRate);
			}
			else
			{
				distance = distanceTemp;
			}

			// Held to 0.05 to 11.7 even when a hit is closer than that.
			distance = Mathf.Clamp (distance, minDistance, maxDistance);
		}
		
		private void calculateCamera(float deltaTime, out Vector3 dst_pos, out float roll)
		{
			// The offset from the focus is eased rather than the absolute position, so the camera
			// moves with the focus at once and only orbit or distance changes ease in.
			Vector3 prePos = Posture.Position - focusPosition;

			distanceVec.z = -distance;	
			Vector3 dstRot;
			if (InputManager.GetGyroEnabled())	// ジャイロ有効状態
			{
				Quaternion rot_q;
				CameraManager.CalculateGyroCamera( normalEulerAngle, out rot_q, out roll );
				dstRot = rot_q * distanceVec;
			}
			else
			{
				dstRot = Quaternion.Euler(normalEulerAngle) * distanceVec;
				roll = 0f;
			}
			
			dst_pos = focusPosition + Vector3.Lerp (prePos, dstRot, deltaTime * lerpRate);
		}
		
		/// <summary>
		/// カメラ向きのリセットの計算を行います。
		/// </summary>
		/// <param name="deltaTime"> 前回の呼び出しからの経過時間を秒単位で設定します。 </param>
		/// <param name="dst_pos"> リセット先の位置が設定されます </param>
		private void calculateReset(float deltaTime, out Vector3 dst_pos)
		{
			// Keeps the current pitch but takes its yaw from resetForward.
			Quaternion destQ = Quaternion.LookRotation (resetForward) * Quaternion.AngleAxis (normalEulerAngle.x, Vector3.right);
			Quaternion srcQ = Quaternion.Euler (normalEulerAngle);
			Quaternion slerpRot = Quaternion.Slerp (srcQ, destQ, deltaTime * resetLerp);
			// Written back so the orbit continues from the reset angle once the reset ends.
			normalEulerAngle = slerpRot.eulerAngles;

			if (InputManager.GetGyroEnabled())	// ジャイロ有効状態
			{
				float roll;
				// Gyro input changes only the output rotation, not the stored angles.
				CameraManager.CalculateGyroCamera(slerpRot, out slerpRot, out roll);
			}
			dst_pos = focusPosition + slerpRot * new Vector3(0, 0, -distance);
			// Compares the angle from before this frame's step; below 2 degrees the reset ends and
			// calculateCamera's lerp covers the rest.
			if (Quaternion.Angle (srcQ, destQ) < 2f)
			{
				reset = false;
			}
		}
		
		public override void OnActive(bool isInherit, ref CameraPosture posture)
		{
			if (isInherit)
			{
				Posture.Position = posture.Position;
				Posture.LookAt = posture.LookAt;
				// Orbit angles are rebuilt from the inherited pose so the first frame matches it.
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

		public void SetCharacter(Character c)
		{
			refC = c;
			if (!Character.IsNullOrDestroy(refC))
			{
				// Puts the camera behind the character's facing and leaves the pitch unchanged.
				normalEulerAngle.y = Quaternion.LookRotation (refC.GetTransformForward ()).eulerAngles.y;
			}
		}

		public void SetCameraPosition(Vector3 angle)
		{
			if (!reset && !Character.IsNullOrDestroy(refC))
			{
				normalEulerAngle = angle;
			}
		}
		
		public void SetCameraHeadOnPosition()
		{
			if (!reset && !Character.IsNullOrDestroy(refC))
			{
				// Yaw taken from the character's back puts the camera in front of it, facing its
				// front.
				normalEulerAngle.y = Quaternion.LookRotation (refC.GetTransformBack ()).eulerAngles.y;
			}
		}

		public void AddCameraPosition(Vector3 angle)
		{
			if (!reset && !Character.IsNullOrDestroy(refC))
			{
				normalEulerAngle += angle;
			}
		}
		
		public void SetCameraLookDown()
		{
			// Unlike the other angle setters, these two do not need a character.
			if (!reset)
			{
				normalEulerAngle.x = 30f;
			}
		}
		public void SetCameraLookUp()
		{
			if (!reset)
			{
				normalEulerAngle.x = -10f;
			}
		}

		public void ResetCameraAngle (bool cameraXAngleResetFlag)
		{
			// True resets only the pitch, at once; false starts a smooth yaw reset.
			if (cameraXAngleResetFlag)
			{
				normalEulerAngle.x = initAngleX;
			}
			else
			{
				if (!Character.IsNullOrDestroy(refC))
				{
					Vector3 forward = refC.GetTransformForward ();
					// Flattened so the reset yaw ignores any tilt of the character.
					forward.y = 0;

					Quaternion destQ = Quaternion.LookRotation (forward) * Quaternion.AngleAxis (normalEulerAngle.x, Vector3.right);
					Quaternion srcQ = Quaternion.Euler (normalEulerAngle);

					// A reset starts only when the current angles are more than 10 degrees off;
					// smaller gaps are left alone.
					if (Quaternion.Angle (srcQ, destQ) > initAngleX)
					{
						resetForward = forward;
						reset = true;
					}
				}
			}

		}
		
		public void SetDistanceTarget(float dist)
		{
			distanceTarget = Mathf.Clamp( dist, minDistanceTarget, maxDistanceTarget );
		}

		public void SetDistanceTargetByConfig (int value)
		{
			// E.g. 75 gives 0.6 + 11.1 * 75 / 150 = 6.15, and 150 gives 11.7.
			SetDistanceTarget(minDistanceTarget + (rangeDistanceTarget * value / 150f));
		}

		public int GetDistanceTargetByConfig ()
		{
			// The +0.5 rounds to the nearest step: 6.15 gives 75 + 0.5, truncated to 75.
			float temp = (distanceTarget - minDistanceTarget) * 150f / rangeDistanceTarget + 0.5f;
			return (int)temp;
		}

		public void MoveDistanceTarget(float delta)
		{
			// The step scales with the current target: target 4 with delta 1 gives 4 - 0.4 = 3.6,
			// then clamped to 0.6 to 11.7.
			distanceTarget -= delta * (distanceTarget / distanceCorrect);
			SetDistanceTarget(distanceTarget);
		}
		
		public void SetFocusOffset(Vector3 offset)
		{
			focusOffsets = offset;
		}

		public Vector3 GetFocusOffset()
		{
			return focusOffsets;
		}

		public void Init()
		{
			focusOffsets = new Vector3(0f,0f,0f);

			normalEulerAngle = new Vector3(initAngleX, 0, 0);
			
			// Snaps to the current target with no ease-in, so the target should be set before
			// Init.
			distance = distanceTarget;

			first = true;
		}

		public void Destroy()
		{
			// With refC null, Calculate returns early from then on.
			field = null;
			refC = null;
		}

		public float GetDistance()
		{
			return distance;
		}
	}
}
