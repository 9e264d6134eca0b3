// Stands in for the missing SkillCharacterConstraintsUpdater: keeps a weapon bone on a character bone after the animation each frame (registered for late update).
using UnityEngine;

namespace Briletro
{
	public class SkillCharacterConstraintsUpdater : IBehaviourLateUpdateable
	{
		public int characterIndex;
		public SkillBoneId weaponBoneId;
		private Character _character;
		private Transform _target;		// 追従させるボーン
		private Transform _parent;		// 追従先のボーン

		public SkillCharacterConstraintsUpdater(int characterIndex, SkillBoneId weaponBoneId, Character character, Transform target, Transform parent)
		{
			this.characterIndex = characterIndex;
			this.weaponBoneId = weaponBoneId;
			_character = character;
			_target = target;
			_parent = parent;
		}

		public void BehaviourLateUpdate()
		{
			if (Character.IsNullOrDestroy(_character) || _target == null || _parent == null)
			{
				return;
			}
			_target.position = _parent.position;
			_target.rotation = _parent.rotation;
		}
	}
}
