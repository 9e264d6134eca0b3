/*
 * Fills the idle queue for the player's side: after drifting 0.5 units it walks back to the origin
 * and waits 4 seconds, otherwise it picks a random wait or step. Unlike the enemy version it
 * ignores moveEnabled and can also step back.
 */
using System;
using UnityEngine;

namespace Briletro
{
	public class PlayerBattleIdleAction : CharacterModuleIdleAction
	{
		public PlayerBattleIdleAction(Character _c) : base(_c)
		{
		}

		protected override void addNextCommnads()
		{
			Vector3 vector = this.OrgPosition - this.c.Position;
			vector.y = 0f;
			if (vector.sqrMagnitude >= 0.25f)
			{
				// Time 0 has no effect on CMD_GotoOrgPosition, which ends only on arrival.
				this.cmdQueue.Enqueue(new CharacterModuleIdleAction.CmdNode(0f, new CharacterModuleIdleAction.CmdNode.CmdNodeCallback(this.CMD_GotoOrgPosition)));
				this.cmdQueue.Enqueue(new CharacterModuleIdleAction.CmdNode(4f, new CharacterModuleIdleAction.CmdNode.CmdNodeCallback(this.CMD_Wait)));
				return;
			}
			// Values 0–9: 0–3 (40%) wait 4 seconds. 4–5 and 6–7 (20% each) step left or right for
			// up to 1 second, then wait 2. 8–9 step back for 0.5 seconds, then wait 4.
			int num = UnityEngine.Random.Range(0, 10);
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
				this.cmdQueue.Enqueue(new CharacterModuleIdleAction.CmdNode(1f, new CharacterModuleIdleAction.CmdNode.CmdNodeCallback(this.CMD_StepLeft)));
				this.cmdQueue.Enqueue(new CharacterModuleIdleAction.CmdNode(2f, new CharacterModuleIdleAction.CmdNode.CmdNodeCallback(this.CMD_Wait)));
				return;
			case 6:
			case 7:
				this.cmdQueue.Enqueue(new CharacterModuleIdleAction.CmdNode(1f, new CharacterModuleIdleAction.CmdNode.CmdNodeCallback(this.CMD_StepRight)));
				this.cmdQueue.Enqueue(new CharacterModuleIdleAction.CmdNode(2f, new CharacterModuleIdleAction.CmdNode.CmdNodeCallback(this.CMD_Wait)));
				return;
			case 8:
			case 9:
				this.cmdQueue.Enqueue(new CharacterModuleIdleAction.CmdNode(0.5f, new CharacterModuleIdleAction.CmdNode.CmdNodeCallback(this.CMD_StepBack)));
				this.cmdQueue.Enqueue(new CharacterModuleIdleAction.CmdNode(4f, new CharacterModuleIdleAction.CmdNode.CmdNodeCallback(this.CMD_Wait)));
				return;
			}
			this.cmdQueue.Enqueue(new CharacterModuleIdleAction.CmdNode(4f, new CharacterModuleIdleAction.CmdNode.CmdNodeCallback(this.CMD_Wait)));
		}
	}
}
