/*
 * Makes an idle character wander around its spawn point using a four-mode state machine called
 * once per frame. Thinking rolls a random number and picks one of three modes: a timed wait, a sit
 * driven by the character's motion states, or a walk to a random point within _moveRange. Move,
 * Sit and Wait each end in Wait, and Wait returns to Thinking when its time runs out. Start must
 * be called first, because it stores the character and the spawn point and seeds the generator.
 */
using UnityEngine;
namespace Briletro
{
	public class CharacterBrain2 : ICharacterBrain
	{
		private enum Mode
		{
			Thinking,
			Move,
			Sit,
			Wait
		}
		private Vector3 _spawnPosition;
		private Vector3 _movePosition;
		private CharacterBrain2.Mode _mode;
		private float _moveRange = 5f;
		private float _procTime;
		private Character _character;
		private Xorshift _random = new Xorshift();
		public void Start(Character character)
		{
			this._character = character;
			this._spawnPosition = character.Position;
			this._movePosition = this._spawnPosition;
			// Seeding from the NetworkId makes each character's wander sequence repeat for the
			// same id.
			this._random.SetSeed((uint)character.NetworkId);
		}
		public void Update(float deltaTime)
		{
			switch (this._mode)
			{
			case CharacterBrain2.Mode.Thinking:
				this.ModeThinking(deltaTime);
				return;
			case CharacterBrain2.Mode.Move:
				this.ModeMove(deltaTime);
				return;
			case CharacterBrain2.Mode.Sit:
				this.ModeSit(deltaTime);
				return;
			case CharacterBrain2.Mode.Wait:
				this.ModeWait(deltaTime);
				return;
			default:
				return;
			}
		}
		public void SetMoveRange(float r)
		{
			this._moveRange = r;
		}
		private void ModeThinking(float deltaTime)
		{
			// Rolls under 20 choose a wait, rolls from 20 to 29 choose a sit, and all others
			// choose a move.
			int num = UniformIntDistribution.Next(this._random, 0, 99);
			if (num < 20)
			{
				this._procTime = 3f;
				this._mode = CharacterBrain2.Mode.Wait;
				return;
			}
			if (num < 30)
			{
				this._procTime = 3f;
				this._mode = CharacterBrain2.Mode.Sit;
				this._character.SetNextMotion(CharacterMotionStateType.SitStart);
				return;
			}
			// The target is a random angle and a random fraction of _moveRange measured from the
			// spawn point, not from the current position. For example, angle 0, fraction 0.5 and
			// range 5 give spawn + (2.5, 0, 0).
			float num2 = UniformRealDistribution.Next(this._random, 0f, 6.2831855f);
			float num3 = UniformRealDistribution.Next(this._random, 0f, 1f) * this._moveRange;
			float num4 = Mathf.Cos(num2) * num3;
			float num5 = Mathf.Sin(num2) * num3;
			this._movePosition = this._spawnPosition;
			this._movePosition.x += num4;
			this._movePosition.z += num5;
			this._procTime = 5f;
			this._mode = CharacterBrain2.Mode.Move;
		}
		private void ModeMove(float deltaTime)
		{
			this._procTime -= deltaTime;
			// After 5 seconds without arriving, the target snaps to the current position, so the
			// arrival test passes and the brain moves on.
			if (this._procTime <= 0f)
			{
				this._movePosition = this._character.Position;
			}
			if (this.IsArrivalPosition(this._movePosition))
			{
				this._procTime = 2f;
				this._mode = CharacterBrain2.Mode.Wait;
				this._character.SetNextMotion(CharacterMotionStateType.Idle);
			}
			else
			{
				Vector3 a = this._movePosition - this._character.Position;
				a.y = 0f;
				this._character.SetNextRotation(Quaternion.LookRotation(a));
				this._character.SetNextMotion(CharacterMotionStateType.Walk);
			}
			this._character.SetNextPosition(this._movePosition);
		}
		private void ModeSit(float deltaTime)
		{
			// Sitting follows the motion states: it waits out SitStart, counts _procTime down
			// during SitLoop and then queues SitEnd, and once the character is back in Idle it
			// waits 2 seconds.
			if (this._character.IsMotionState(CharacterMotionStateType.SitStart))
			{
				return;
			}
			if (this._character.IsMotionState(CharacterMotionStateType.SitLoop))
			{
				this._procTime -= deltaTime;
				if (this._procTime <= 0f)
				{
					this._character.SetNextMotion(CharacterMotionStateType.SitEnd);
					return;
				}
			}
			else if (this._character.IsMotionState(CharacterMotionStateType.Idle))
			{
				this._procTime = 2f;
				this._mode = CharacterBrain2.Mode.Wait;
			}
		}
		private void ModeWait(float deltaTime)
		{
			this._procTime -= deltaTime;
			if (this._procTime <= 0f)
			{
				this._mode = CharacterBrain2.Mode.Thinking;
			}
		}
		private bool IsArrivalPosition(Vector3 tgt)
		{
			Vector3 a = tgt - this._character.Position;
			a.y = 0f;
			// The character has arrived when it is within 0.5 units horizontally, since 0.25 is
			// 0.5 squared.
			return a.sqrMagnitude < 0.25f;
		}
	}
}
