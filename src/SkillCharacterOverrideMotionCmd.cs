/*
 * Skill-script command that overrides a character's motion with a skill motion under a group id,
 * unless the character is dead. It ends on its first run.
 */
using UnityEngine;

namespace Briletro {
public class SkillCharacterOverrideMotionCmd : SkillScriptBaseData {
	Character target;
	SkillMotionState motionID;
	int groupID;
	
	public SkillCharacterOverrideMotionCmd(SkillScriptPlayer scriptPlayer, float waitTime, int targetIndex, SkillMotionState motionID, int groupID) :base(scriptPlayer) {
		this.waitTime = waitTime;
		this.motionID = motionID;
		this.groupID = groupID;
		this.target = scriptPlayer.IndexToCharacter(targetIndex);
	}
	
	public override void Execute(ActionData actionData, float second) {
		// Only the dead flag is checked here, not whether the character is destroyed.
		if (!target.isDead) {
			// The skill motion id is converted to the character's motion state before it is
			// applied.
			target.SetOverrideMotion(SkillScriptUtil.GetMotionState(motionID), groupID);
		}
		endFlag = true;
	}
	
	public override void Finalization() {}
	
	
	
}
}
