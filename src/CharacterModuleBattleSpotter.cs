// Stands in for the missing CharacterModuleBattleSpotter: chooses whom a fighter looks at during battle (CharacterBattleContext.Update
// passes the result to the look-at IK). The fighter's own target comes first; otherwise the nearest living opponent in range.
using UnityEngine;

namespace Briletro
{
	public class CharacterModuleBattleSpotter
	{
		private Character _owner;
		private Character _target;
		private int _waitFrames;

		public CharacterModuleBattleSpotter(Character owner)
		{
			_owner = owner;
		}

		// interval: フレーム数 (この間は選び直さない) / range: 相手の当たり範囲の外側から見える距離
		public Character ChoiceTarget(int interval, float range)
		{
			if (_waitFrames > 0 && !Character.IsNullOrDestroy(_target) && !_target.isDead)
			{
				_waitFrames--;
				return _target;
			}
			_waitFrames = interval;
			CharacterBattleContext context = _owner.battleContext;
			if (context.IsLookAtReady())
			{
				_target = context.GetLookAtTarget();
				return _target;
			}
			_target = null;
			float nearest = float.MaxValue;
			BattleMain battle = context.battle;
			for (int i = 0; i < battle.GetCharacterCount(); i++)
			{
				Character c = battle.GetCharacterByIndex(i);
				if (Character.IsNullOrDestroy(c) || c == _owner || c.isDead || c.IsEnemy == _owner.IsEnemy)
				{
					continue;
				}
				Vector3 d = c.Position - _owner.Position;
				d.y = 0f;
				float distance = d.magnitude - c.battleContext.GetBattleHitAreaAtScale();
				if (distance <= range && distance < nearest)
				{
					nearest = distance;
					_target = c;
				}
			}
			return _target;
		}
	}
}
