/*
 * Partner follow logic, run once per frame. It compares the squared horizontal distance to the
 * leader with thresholds. Idle until the leader is 2.5 units away; then it steps 1.5 units toward
 * the leader, walking, or running from 3.5. It stops within 1.5, and if 100 or more away it warps
 * onto the leader. The gap between starting at 2.5 and stopping at 1.5 keeps it from toggling at a
 * single distance.
 */
using UnityEngine;

namespace Briletro
{
	// パートナーの思考: 根の行動はリーダーについて歩くこと
	public class CharacterBrain
	{
		private const float StartMoveLength = 6.25f;	// 2.5 の 2 乗
		private const float StartRunLength = 12.25f;	// 3.5 の 2 乗
		private const float ArrivalLength = 2.25f;		// 1.5 の 2 乗
		private const float WarpLength = 10000f;		// 100 の 2 乗
		private const float StepLength = 1.5f;

		public bool enabled = true;

		private Object _resource;
		private Character _character;
		private FieldMain _field;
		private bool _moving;

		public void Create(Object res, Character character, FieldMain field)
		{
			_resource = res;
			_character = character;
			_field = field;
			SetRootNode();
		}

		// 根の行動 (リーダーを待つ) へ戻す
		public void SetRootNode()
		{
			_moving = false;
		}

		public void Update(float deltaTime)
		{
			Character leader = _field.GetLeaderCharacter();
			// Does nothing without a live leader, or when this character is the leader.
			if (Character.IsNullOrDestroy(leader) || leader == _character)
			{
				return;
			}
			Vector3 dir = leader.Position - _character.Position;
			// Height is ignored, so the leader standing on a slope or a step does not change the
			// distance.
			dir.y = 0.0f;
			float length = dir.sqrMagnitude;
			if (!_moving)
			{
				// Starting only sets the flag, and the move begins on the next update. A distance
				// of 2 (squared 4) stays idle; 3 (squared 9) starts.
				_moving = length >= StartMoveLength;
				return;
			}
			// Checked only while moving, so a distant leader first sets _moving and is warped to
			// on the following update.
			if (length >= WarpLength)
			{
				_character.Position = leader.Position;
				_character.SetNextMotion(CharacterMotionStateType.Idle);
				_moving = false;
			}
			else if (length < ArrivalLength)
			{
				_character.SetNextPosition(_character.Position);
				_character.SetNextMotion(CharacterMotionStateType.Idle);
				_moving = false;
			}
			else
			{
				_character.SetNextRotation(Quaternion.LookRotation(dir));
				// Scales dir to StepLength. With the leader 4 units ahead (squared 16, at least
				// 12.25), the target is 1.5 units ahead and the motion is Run.
				_character.SetNextPosition(_character.Position + dir * (StepLength / Mathf.Sqrt(length)));
				_character.SetNextMotion(length >= StartRunLength ? CharacterMotionStateType.Run : CharacterMotionStateType.Walk);
			}
		}
	}
}
