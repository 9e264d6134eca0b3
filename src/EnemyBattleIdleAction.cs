/*
 * Fills the idle queue for enemies. Movement disabled gives a long wait, and drifting 0.5 units
 * from the origin gives a walk home and then a 4-second wait. Otherwise it makes a random choice
 * between standing and a short side step.
 */
using System;
using UnityEngine;

namespace Briletro
{
	public class EnemyBattleIdleAction : CharacterModuleIdleAction
	{
		public EnemyBattleIdleAction(Character _c) : base(_c)
		{
		}

		protected override void addNextCommnads()
		{
			if (!this.c.battleContext.moveEnabled)
			{
				// Keeps the character standing for up to 3600 seconds before the queue is rebuilt.
				this.cmdQueue.Enqueue(new CharacterModuleIdleAction.CmdNode(3600f, new CharacterModuleIdleAction.CmdNode.CmdNodeCallback(this.CMD_Wait)));
				return;
			}
			Vector3 vector = this.OrgPosition - this.c.Position;
			vector.y = 0f;
			if (vector.sqrMagnitude >= 0.25f)
			{
				this.cmdQueue.Enqueue(new CharacterModuleIdleAction.CmdNode(0f, new CharacterModuleIdleAction.CmdNode.CmdNodeCallback(this.CMD_GotoOrgPosition)));
				this.cmdQueue.Enqueue(new CharacterModuleIdleAction.CmdNode(4f, new CharacterModuleIdleAction.CmdNode.CmdNodeCallback(this.CMD_Wait)));
				return;
			}
			// The integer Range excludes 8, so 0–3 (half the time) only waits 2 seconds. 4–5 and
			// 6–7 each step left or right for 0.5 seconds a quarter of the time.
			int num = UnityEngine.Random.Range(0, 8);
			switch (num)
			{
			case 0:
			case 1:
			case 2:
			case 3:
			default:
				break;
			case 4:
			case 5:
				this.cmdQueue.Enqueue(new CharacterModuleIdleAction.CmdNode(0.5f, new CharacterModuleIdleAction.CmdNode.CmdNodeCallback(this.CMD_StepLeft)));
				this.cmdQueue.Enqueue(new CharacterModuleIdleAction.CmdNode(2f, new CharacterModuleIdleAction.CmdNode.CmdNodeCallback(this.CMD_Wait)));
				return;
			case 6:
			case 7:
				this.cmdQueue.Enqueue(new CharacterModuleIdleAction.CmdNode(0.5f, new CharacterModuleIdleAction.CmdNode.CmdNodeCallback(this.CMD_StepRight)));
				this.cmdQueue.Enqueue(new CharacterModuleIdleAction.CmdNode(2f, new CharacterModuleIdleAction.CmdNode.CmdNodeCallback(this.CMD_Wait)));
				return;
			}
			this.cmdQueue.Enqueue(new CharacterModuleIdleAction.CmdNode(2f, new CharacterModuleIdleAction.CmdNode.CmdNodeCallback(this.CMD_Wait)));
		}
	}
}
