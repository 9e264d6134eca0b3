/*
 * Drives a character's idle behaviour in battle as a queue of timed commands. Update, called each
 * frame, drops the plan while the character is busy. Otherwise it faces the look-at target, counts
 * actionTime down and polls the current command until that command reports done, then dequeues the
 * next, asking subclasses to refill the queue through addNextCommnads. Commands only request a
 * next position and motion. SetOrgPosition supplies the home point that the drift checks and the
 * return command use.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Briletro
{
	public class CharacterModuleIdleAction
	{
		public CharacterModuleIdleAction(Character _c)
		{
			this.cmdQueue = new Queue<CharacterModuleIdleAction.CmdNode>();
			this.c = _c;
		}

		public void SetOrgPosition(Vector3 pos)
		{
			this.OrgPosition = pos;
		}

		public void Update(float deltaTime)
		{
			// Any busy state drops the whole plan, so once the character is free, idling restarts
			// from a fresh addNextCommnads call.
			if (this.c.skillScriptExecute || this.c.battleContext.IsGuard() || this.c.isDead || this.c.IsDamage() || this.c.battleContext.battle.IsAllStop() || this.c.IsMotionState(CharacterMotionStateType.DeadEnd))
			{
				this.actionTime = 0f;
				this.cmdCurrent = null;
				this.cmdQueue.Clear();
			}
			else
			{
				if (this.c.battleContext.IsLookAtReady())
				{
					Vector3 lookDir = this.c.battleContext.GetLookAtTarget().Position - this.c.Position;
					lookDir.y = 0f;
					this.c.SetNextRotation(Quaternion.LookRotation(lookDir));
				}
				this.actionTime -= deltaTime;
				if (this.actionTime < 0f)
				{
					this.actionTime = 0f;
				}
				// A callback returning false keeps the command running next frame; true falls
				// through to pick the next one.
				if (this.cmdCurrent != null && !this.cmdCurrent.CmdFunc())
				{
					return;
				}
				if (this.cmdQueue.Count == 0)
				{
					this.addNextCommnads();
				}
				this.cmdCurrent = this.cmdQueue.Dequeue();
				this.actionTime = this.cmdCurrent.CmdTime;
			}
		}

		protected virtual void addNextCommnads()
		{
		}

		protected bool CMD_Wait()
		{
			this.c.SetNextMotion(CharacterMotionStateType.IdleBattle);
			return this.actionTime <= 0f;
		}

		protected bool CMD_StepLeft()
		{
			// Completion is decided from the timer at entry, so a step cut short below still
			// reports false this frame and finishes on the next.
			bool flag = this.actionTime <= 0f;
			Vector3 aposition;
			if (flag)
			{
				aposition = this.c.Position;
			}
			else
			{
				Vector3 vector = this.c.Position - this.OrgPosition;
				vector.y = 0f;
				// 0.25 is 0.5 squared, which is MoveRange: a flat drift of (0.3, 0, 0.4) from
				// OrgPosition reaches it and ends the step early.
				if (vector.sqrMagnitude >= 0.25f)
				{
					aposition = this.c.Position;
					this.actionTime = 0f;
				}
				else
				{
					aposition = this.c.Position + this.c.Rotation * new Vector3(-0.5f, 0f, 0f);
				}
			}
			this.c.SetNextPosition(aposition);
			this.c.SetNextMotion(CharacterMotionStateType.StepLeft);
			return flag;
		}

		protected bool CMD_StepRight()
		{
			bool flag = this.actionTime <= 0f;
			Vector3 aposition;
			if (flag)
			{
				aposition = this.c.Position;
			}
			else
			{
				Vector3 vector = this.c.Position - this.OrgPosition;
				vector.y = 0f;
				if (vector.sqrMagnitude >= 0.25f)
				{
					aposition = this.c.Position;
					this.actionTime = 0f;
				}
				else
				{
					aposition = this.c.Position + this.c.Rotation * new Vector3(0.5f, 0f, 0f);
				}
			}
			this.c.SetNextPosition(aposition);
			this.c.SetNextMotion(CharacterMotionStateType.StepRight);
			return flag;
		}

		protected bool CMD_StepBack()
		{
			bool flag = this.actionTime <= 0f;
			Vector3 aposition;
			if (flag)
			{
				aposition = this.c.Position;
			}
			else
			{
				Vector3 vector = this.c.Position - this.OrgPosition;
				vector.y = 0f;
				if (vector.sqrMagnitude >= 0.25f)
				{
					aposition = this.c.Position;
					this.actionTime = 0f;
				}
				else
				{
					aposition = this.c.Position + this.c.Rotation * new Vector3(0f, 0f, -0.5f);
				}
			}
			this.c.SetNextPosition(aposition);
			this.c.SetNextMotion(CharacterMotionStateType.StepLeft);
			return flag;
		}

		protected bool CMD_GotoOrgPosition()
		{
			return this.moveCharacter(this.OrgPosition);
		}

		/// <summary>
		/// Returns true only within 0.1 units of wpos horizontally; until then it re-requests
		/// motion and target each frame.
		/// </summary>
		protected bool moveCharacter(Vector3 wpos)
		{
			if (this.c.IsMotionState(CharacterMotionStateType.StepBack))
			{
				return false;
			}
			wpos.y = this.c.Position.y;
			if (Vector3.SqrMagnitude(wpos - this.c.Position) < 0.010000001f)
			{
				this.c.SetNextMotion(CharacterMotionStateType.IdleBattle);
				this.c.SetNextPosition(this.c.Position);
				return true;
			}
			// Rotates the offset into the character's local frame, then picks the motion by the
			// dominant axis: local (0.2, 0, -3) gives StepBack, (0.2, 0, -0.5) gives StepLeft, and
			// (0, 0, 2) gives RunBattle.
			Vector3 vector = this.c.Rotation.Conjugate() * (wpos - this.c.Position);
			CharacterMotionStateType value;
			if (MathHelper.Abs(vector.x) >= MathHelper.Abs(vector.z))
			{
				value = ((vector.x >= 0f) ? CharacterMotionStateType.StepRight : CharacterMotionStateType.StepLeft);
			}
			else if (vector.z >= 0f)
			{
				value = CharacterMotionStateType.RunBattle;
			}
			else
			{
				value = ((vector.z < -1f) ? CharacterMotionStateType.StepBack : CharacterMotionStateType.StepLeft);
			}
			this.c.SetNextMotion(value);
			this.c.SetNextPosition(wpos);
			return false;
		}

		protected const float MoveRange = 0.5f;

		protected Character c;

		protected float actionTime;

		protected CharacterModuleIdleAction.CmdNode cmdCurrent;

		protected Queue<CharacterModuleIdleAction.CmdNode> cmdQueue;

		protected Vector3 OrgPosition;

		/// <summary>
		/// One queued idle step: CmdTime seeds actionTime when the node is dequeued, and CmdFunc is
		/// polled each frame until it returns true.
		/// </summary>
		protected class CmdNode
		{
			public CmdNode(float time, CharacterModuleIdleAction.CmdNode.CmdNodeCallback func)
			{
				this.CmdTime = time;
				this.CmdFunc = func;
			}

			public float CmdTime;

			public CharacterModuleIdleAction.CmdNode.CmdNodeCallback CmdFunc;

			public delegate bool CmdNodeCallback();
		}
	}
}
