/*
 * Steers a character's head look-at IK smoothly toward a chosen point each frame. Update picks a
 * target and a turn rate: another character's head, the camera, or a resting point ahead of the
 * head. It then slerps the persisted locator toward that target around the head position and
 * passes the locator to the model. InitLookAtLocator seeds the locator, and SetLookAtCharacter
 * sets whom to watch.
 */
using UnityEngine;

namespace Briletro
{
	public class CharacterModuleLookAtIK
	{
		public CharacterModuleLookAtIK(Character c, bool flag)
		{
			this.refC = c;
			this.Enable = flag;
		}

		public void Update(float deltaTime)
		{
			if (!this.refC.IsModelReady())
			{
				return;
			}
			if (!this.refC.IsLookAtBlend())
			{
				this.refC.modelObject.SetLookAtIKEnabled(false);
				return;
			}
			Vector3 vector;
			float num;
			// Without a usable target, the head rests at the basis point at rate 10, or follows
			// the camera at rate 5 in snap-camera attention mode.
			if (!this.Enable || !this.refC.IsLookAtForMotion() || Character.IsNullOrDestroy(this.lookAt) || !this.lookAt.IsModelReady())
			{
				if (CameraManager.IsSnapCamera() && CameraManager.CameraSnap.IsAttensionMode())
				{
					vector = CameraManager.CameraPos;
					num = 5f;
				}
				else
				{
					vector = this.getBasisPosition();
					num = 10f;
				}
			}
			else
			{
				if (this.lookAt.IsLeader && !this.refC.IsLeader && CameraManager.VRModeEnabled)
				{
					vector = CameraManager.CameraPos;
				}
				else if (CameraManager.IsSnapCamera() && CameraManager.CameraSnap.IsAttensionMode())
				{
					vector = CameraManager.CameraPos;
				}
				else
				{
					vector = this.lookAt.modelObject.GetHeadPosition();
				}
				num = 5f;
			}
			// Rate 10 only comes from the resting branches, so this check applies to active
			// tracking: a horizontal angle over 60 degrees from facing drops back to rest.
			if (num < 10f)
			{
				Vector3 transformForward = this.refC.GetTransformForward();
				Vector3 rhs;
				if (CameraManager.IsSnapCamera() && CameraManager.CameraSnap.IsAttensionMode())
				{
					rhs = vector - this.refC.Position;
				}
				else
				{
					rhs = this.lookAt.Position - this.refC.Position;
				}
				transformForward.y = 0f;
				rhs.y = 0f;
				float num2 = Vector3.Angle(transformForward, rhs);
				if (num2 > 60f)
				{
					vector = this.getBasisPosition();
					num = 10f;
				}
			}
			Vector3 headPosition = this.refC.modelObject.GetHeadPosition();
			Vector3 lhs = this.locator - headPosition;
			Vector3 rhs2 = vector - headPosition;
			// The slerp factor is deltaTime times rate, e.g. 1/60 s at rate 10 moves about 0.17 of
			// the remaining turn per frame.
			this.locator = headPosition + Vector3.Slerp(lhs, rhs2, deltaTime * num);
			this.refC.modelObject.SetLookAtIKPosition(this.locator);
			this.refC.modelObject.SetLookAtIKEnabled(true);
		}

		public void InitLookAtLocator()
		{
			this.locator = this.getBasisPosition();
		}

		public void SetLookAtCharacter(Character c)
		{
			this.lookAt = c;
		}

		/// <summary>
		/// Five units along the head's look-at up direction in its original rotation, or zero if
		/// the model isn't ready.
		/// </summary>
		private Vector3 getBasisPosition()
		{
			Vector3 result;
			if (this.refC.IsModelReady())
			{
				Vector3 vector = this.refC.modelObject.GetHeadPosition();
				vector += this.refC.modelObject.GetHeadOriginalRotation() * (this.refC.modelObject.GetLookAtIKUpDir() * 5f);
				result = vector;
			}
			else
			{
				result = Vector3.zero;
			}
			return result;
		}

		private const float DeadZoneAngle = 60f;

		public bool Enable;

		private readonly Character refC;

		private Character lookAt;

		private Vector3 locator;
	}
}
