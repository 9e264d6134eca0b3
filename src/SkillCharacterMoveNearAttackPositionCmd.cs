/*
 * Skill-script command that moves an attacker to a near attack position relative to a target. It
 * repeats each call until the battle context reports arrival.
 */
using UnityEngine;

namespace Briletro {
public class SkillCharacterMoveNearAttackPositionCmd : SkillScriptBaseData {
	Character attacker;
	Character target;

	public SkillCharacterMoveNearAttackPositionCmd(SkillScriptPlayer scriptPlayer, float waitTime, int attackerIndex, int targetIndex) :base(scriptPlayer) {
		this.waitTime = waitTime;
		this.attacker = scriptPlayer.IndexToCharacter(attackerIndex);
		this.target = scriptPlayer.IndexToCharacter(targetIndex);
		
		// With a global position enabled, the attacker's look-at point is set when the command is
		// built, before any movement.
		if (scriptPlayer.IsGlobalPositionEnable()) {
			attacker.battleContext.SetLookAtPosition(scriptPlayer.GetGlobalPosition());
		}	
	}
	
	public override void Execute(ActionData actionData, float second) {
		// The command stays active until this returns true.
		endFlag = attacker.battleContext.SkillMoveNearAttackPosition(target, second);
	}
	
	public override void Finalization() {}
}
}
