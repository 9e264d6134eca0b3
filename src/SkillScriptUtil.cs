// Stands in for the missing SkillScriptUtil: helpers of the skill script commands (bone positions, motion ids) and of effects that follow a bone.
using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// Bone lookup, world placement from a bone, motion-state mapping and effect following, all as
	/// static helpers with no state of their own.
	/// </summary>
	public static class SkillScriptUtil
	{
		// キャラクターのボーン (モデルが無ければルート) を取得
		public static Transform GetBoneTransform(Character c, SkillBoneId boneId)
		{
			Transform bone = null;
			// The bone switch runs only when the model is ready, so a character without a model
			// always resolves to its selfTransform.
			if (c.IsModelReady())
			{
				// Bone ids not listed here leave bone null, which also falls back to the root
				// below.
				switch (boneId)
				{
				case SkillBoneId.MainWeapon:
				case SkillBoneId.MainWeaponEffect:
				case SkillBoneId.MainWeaponBowString:	bone = c.modelObject.GetMainWeaponBone(); break;
				case SkillBoneId.SubWeapon:
				case SkillBoneId.SubWeaponEffect:		bone = c.modelObject.GetSubWeaponBone(); break;
				case SkillBoneId.Hips:					bone = c.modelObject.GetHipsBone(); break;
				case SkillBoneId.Glabella:				bone = c.modelObject.GetHeadBone(); break;
				case SkillBoneId.CoordinateHitPos:		bone = c.GetHitBoneTransform(); break;
				}
			}
			// This fallback also covers a ready model that returns null for the asked bone, so
			// callers never get null back.
			return bone != null ? bone : c.selfTransform;
		}

		// ボーンの位置にボーンの向きで回したオフセットを足したワールド座標
		public static Vector3 CalcWorldPosition(Character c, SkillBoneId boneId, Vector3 offset)
		{
			Transform bone = GetBoneTransform(c, boneId);
			// The offset is in bone space, for example offset (0,0,1) on a bone turned 90° about Y
			// lands one unit along world +X from the bone.
			return bone.position + bone.rotation * offset;
		}

		/// <summary>
		/// Magic maps to AriaEnd, not to a magic state, and every value not listed falls to Idle.
		/// </summary>
		public static CharacterMotionStateType GetMotionState(SkillMotionState motion)
		{
			switch (motion)
			{
			case SkillMotionState.Attack:		return CharacterMotionStateType.Attack;
			case SkillMotionState.AriaStart:	return CharacterMotionStateType.AriaStart;
			case SkillMotionState.Magic:		return CharacterMotionStateType.AriaEnd;
			case SkillMotionState.DefenseStart:	return CharacterMotionStateType.DefenseStart;
			case SkillMotionState.Damage:		return CharacterMotionStateType.Damage;
			case SkillMotionState.Dead:			return CharacterMotionStateType.Dead;
			case SkillMotionState.AvoidStart:	return CharacterMotionStateType.AvoidStart;
			default:							return CharacterMotionStateType.Idle;
			}
		}

		// 親 (ワールド) に position/rotation のずれで追従させる
		public static void FollowEffect(Transform transform, Transform parent, Vector3 position, Quaternion rotation)
		{
			// Same math as CalcWorldPosition, and the effect's rotation is stacked after the
			// parent's, so the effect turns with the parent.
			transform.position = parent.position + parent.rotation * position;
			transform.rotation = parent.rotation * rotation;
		}

		// 同じ親を持つ前提で、ローカル座標で追従させる
		public static void LocalFollowEffect(Transform transform, Transform parent, Vector3 offset, Quaternion rotation)
		{
			// Because both use local values, the result is only right when transform and parent
			// share one parent space.
			transform.localPosition = parent.localPosition + parent.localRotation * offset;
			transform.localRotation = parent.localRotation * rotation;
		}
	}
}
