/*
 * Turns a bone chain pass by pass so that its last bone, the effector, approaches a target.
 * SetBoneNum must run before SetBone and SetMaxAngle, and SetSkeleton must run before
 * SkeletalUpdate.
 */
using UnityEngine;

namespace Briletro
{
	public class SkeletalControllerCCDIK : SkeletalController
	{
		private Bone[] _bones;
		private float[] _maxAngles;
		private Vector3 _targetPosition;
		private int _maxIteration = 1;

		public SkeletalControllerCCDIK()
		{
		}

		public void SetBoneNum(int num)
		{
			_bones = new Bone[num];
			_maxAngles = new float[num];
		}

		public void SetBone(int index, Bone bone)
		{
			_bones[index] = bone;
		}

		public void SetMaxAngle(int index, float angle)
		{
			_maxAngles[index] = angle;
		}

		public void SetTargetPosition(Vector3 position)
		{
			_targetPosition = position;
		}

		public void SetMaxIteration(int iteration)
		{
			_maxIteration = iteration;
		}

		public override void SkeletalUpdate()
		{
			if(_bones.Length < 1)
			{
				return;
			}

			Bone effectorBone = _bones[_bones.Length - 1];

			// Each rotation is written before the next bone is measured, and GetWorldPosition
			// rebuilds from bone data, so later bones see the effector already moved.
			for(int i = 0; i < _maxIteration; ++i)
			{
				for(int j = 0; j < _bones.Length; ++j)
				{
					Bone bone = _bones[j];
					
					Vector3 bonePosition = skeleton.GetWorldPosition(bone.GetIndex());
					Vector3 effectorPosition = skeleton.GetWorldPosition(effectorBone.GetIndex());
					Vector3 currentDir = effectorPosition - bonePosition;
					Vector3 targetDir = _targetPosition - bonePosition;
					
					currentDir.Normalize();
					targetDir.Normalize();
					
					float dot = Vector3.Dot(currentDir, targetDir);
					float angle = Mathf.Acos(dot);
					
					// Acos yields NaN when rounding pushes the dot product past ±1; such a bone is
					// left unchanged.
					if(float.IsNaN(angle))
					{
						continue;
					}
					
					angle *= Mathf.Rad2Deg;
					// Acos gives 0 to 180 degrees, so only the upper bound acts; for example, a
					// 40-degree error with a 15-degree limit turns the bone by 15.
					angle = Mathf.Clamp(angle, -_maxAngles[j], _maxAngles[j]);
					
					Vector3 axis = Vector3.Cross(currentDir, targetDir);
					Quaternion boneRotation = skeleton.GetWorldRotation(bone.GetIndex());

					skeleton.SetWorldRotation(bone.GetIndex(), Quaternion.AngleAxis(angle, axis) * boneRotation);
				}
			}
		}
	}
}
