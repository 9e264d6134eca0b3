/*
 * Mirrors bone rotations relative to their pose rotations, entry by entry. An entry with a flip
 * axis swaps mirrored rotations with its pair entry, and an entry with a mirror axis mirrors its
 * own rotation. SetBoneNum creates the entries and must run before the setters; pair indices refer
 * to entries in this controller, not to skeleton bones.
 */
using UnityEngine;

namespace Briletro
{
	public class SkeletalControllerMirror : SkeletalController
	{
		private class Info
		{
			public Bone bone;
			/// <summary>
			/// Index into _infos; the default -1 must be replaced whenever a flip axis is set,
			/// because SkeletalUpdate reads that entry.
			/// </summary>
			public int pairBoneIndex;
			public SkeletalControllerAxis mirrorAxis;
			public SkeletalControllerAxis flipAxis;

			public Info()
			{
				bone = null;
				pairBoneIndex = -1;
				mirrorAxis = SkeletalControllerAxis.None;
				flipAxis = SkeletalControllerAxis.None;
			}
		}

		private Info[] _infos;

		public SkeletalControllerMirror()
		{
			_infos = null;
		}

		public override void SkeletalUpdate()
		{
			for (int i = 0; i < _infos.Length; ++i)
			{
				Info info = _infos[i];

				if (info.flipAxis != SkeletalControllerAxis.None)
				{
					Info pairInfo = _infos[info.pairBoneIndex];

					// Both mirrored values are computed before either bone is written, so the swap
					// uses the rotations from before this step.
					Quaternion currRotD = ComputeMirror(info.bone.GetPoseRotation(), skeleton.GetWorldRotation(info.bone.GetIndex()), info.flipAxis);
					Quaternion currRotP = ComputeMirror(pairInfo.bone.GetPoseRotation(), skeleton.GetWorldRotation(pairInfo.bone.GetIndex()), info.flipAxis);

					skeleton.SetWorldRotation(info.bone.GetIndex(), info.bone.GetPoseRotation() * currRotP);
					skeleton.SetWorldRotation(pairInfo.bone.GetIndex(), pairInfo.bone.GetPoseRotation() * currRotD);
				}

				if (info.mirrorAxis != SkeletalControllerAxis.None)
				{
					Quaternion currRot = ComputeMirror(info.bone.GetPoseRotation(), skeleton.GetWorldRotation(info.bone.GetIndex()), info.mirrorAxis);

					skeleton.SetWorldRotation(info.bone.GetIndex(), info.bone.GetPoseRotation() * currRot);
				}
			}
		}

		public void SetBoneNum(int num)
		{
			_infos = new SkeletalControllerMirror.Info[num];

			for (int i = 0; i < _infos.Length; ++i)
			{
				Info info = new Info();

				_infos[i] = info;
			}
		}

		public void SetBone(int index, Bone bone)
		{
			_infos[index].bone = bone;
		}

		public void SetBonePair(int index, int pairBoneIndex)
		{
			_infos[index].pairBoneIndex = pairBoneIndex;
		}

		public void SetMirrorAxis(int index, SkeletalControllerAxis axis)
		{
			_infos[index].mirrorAxis = axis;
		}

		public void SetBoneFlipAxis(int index, SkeletalControllerAxis axis)
		{
			_infos[index].flipAxis = axis;
		}

		private Quaternion ComputeMirror(Quaternion original, Quaternion current, SkeletalControllerAxis axis)
		{
			Quaternion axisMask;

			if (axis == SkeletalControllerAxis.X)
			{
				axisMask = new Quaternion(1.0f, 0.0f, 0.0f, 0.0f);
			}
			else if (axis == SkeletalControllerAxis.Y)
			{
				axisMask = new Quaternion(0.0f, 1.0f, 0.0f, 0.0f);
			}
			else if (axis == SkeletalControllerAxis.Z)
			{
				axisMask = new Quaternion(0.0f, 0.0f, 1.0f, 0.0f);
			}
			else
			{
				return current;
			}

			// The offset is the current rotation relative to the pose. Multiplying it on both
			// sides by the 180-degree axis quaternion reflects it: for X, a 30-degree turn about Y
			// becomes -30 about Y, while turns about X are kept.
			Quaternion offset = Quaternion.Inverse(original) * current;
			Quaternion mirroredOffset = axisMask * offset * axisMask;

			return mirroredOffset;
		}
	}
}
