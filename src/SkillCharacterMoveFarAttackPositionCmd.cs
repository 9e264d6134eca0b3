/*
 * Skill-script command that moves an attacker toward a far attack position relative to a target.
 * It runs again on every call until the battle context reports that the move is done.
 */
using UnityEngine;

namespace Briletro {
public class SkillCharacterMoveFarAttackPositionCmd : SkillScriptBaseData {
	Character attacker;
	Character target;

	public SkillCharacterMoveFarAttackPositionCmd(SkillScriptPlayer scriptPlayer, float waitTime, int attackerIndex, int targetIndex) :base(scriptPlayer) {
		this.waitTime = waitTime;
		this.attacker = scriptPlayer.IndexToCharacter(attackerIndex);
		this.target = scriptPlayer.IndexToCharacter(targetIndex);
		
		// When the script has a global position, the attacker's look-at point is set here, at
		// build time, and not when the command runs.
		if (scriptPlayer.IsGlobalPositionEnable()) {
			attacker.battleContext.SetLookAtPosition(scriptPlayer.GetGlobalPosition());
		}
		
	}
	
	public override void Execute(ActionData actionData, float second) {
		// The return value ends the command, so this runs each time with the current script time
		// until it returns true.
		endFlag = attacker.battleContext.SkillMoveFarAttackPositionData(target, second);
	}
	
	public override void Finalization() {}
}
}
