/*
 * Turns each listed bone so that a chosen local up direction, carried into world space by the
 * bone's rotation, points toward a target position, limited by a per-bone maximum angle.
 * SetBoneNum sizes all four per-bone arrays and must precede the other setters; IsReady reports
 * whether it has run.
 */
using UnityEngine;

namespace Briletro
{
	public class SkeletalControllerLookAt : SkeletalController
	{
		private Bone[] _bones;
		private float[] _maxAngles;
		private float[] _deadZoneAngles;
		private Vector3 _targetPosition;
		private Vector3[] _upDirs;

		public SkeletalControllerLookAt()
		{
		}

		public void SetBoneNum(int num)
		{
			_bones = new Bone[num];
			_maxAngles = new float[num];
			_deadZoneAngles = new float[num];
			_upDirs = new Vector3[num];
		}
		
		public void SetBone(int index, Bone bone)
		{
			_bones[index] = bone;
		}

		public void SetMaxAngle(int index, float angle)
		{
			_maxAngles[index] = angle;
		}

		public void SetDeadZoneAngle(int index, float angle)
		{
			_deadZoneAngles[index] = angle;
		}

		/// <summary>
		/// Only the value is stored, so later changes to the caller's variable have no effect.
		/// </summary>
		public void SetTargetPosition(ref Vector3 position)
		{
			_targetPosition = position;
		}

		public void SetUpDir(int index, ref Vector3 up)
		{
			_upDirs[index] = up;
		}

		public Vector3 GetUpDir(int index)
		{
			return _upDirs[index];
		}

		public bool IsReady()
		{
			return (_bones != null);
		}

		public override void SkeletalUpdate()
		{
			for (int i = 0; i < _bones.Length; ++i)
			{
				Bone bone = _bones[i];

				Vector3 bonePosition = skeleton.GetWorldPosition(bone.GetIndex());
				Quaternion boneRotation = skeleton.GetWorldRotation(bone.GetIndex());
				// Bones are processed in list order, and each one sees earlier bones' new
				// rotations through GetWorldRotation, which rebuilds from bone data.
				Vector3 currentDir = boneRotation * _upDirs[i];
				Vector3 targetDir = _targetPosition - bonePosition;

				currentDir.Normalize();
				targetDir.Normalize();

				float dot = Vector3.Dot(currentDir, targetDir);
				float angle = Mathf.Acos(dot);

				if (float.IsNaN(angle))
				{
					continue;
				}

				angle *= Mathf.Rad2Deg;
				// Acos is never negative, so only the upper limit matters: a 50-degree error with
				// a 30-degree limit turns the bone by 30.
				angle = Mathf.Clamp(angle, -_maxAngles[i], _maxAngles[i]);

				if(_deadZoneAngles[i] > 0.0f)
				{
					if(MathHelper.Abs(angle) > (_deadZoneAngles[i] * 0.5f))
					{
						continue;
					}
				}

				Vector3 axis = Vector3.Cross(currentDir, targetDir);

				skeleton.SetWorldRotation(bone.GetIndex(), Quaternion.AngleAxis(angle, axis) * boneRotation);
			}
		}
	}
}
