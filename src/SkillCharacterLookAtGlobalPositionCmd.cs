/*
 * Skill-script command that turns a character toward the script's global position, optionally
 * rotated by an extra angle about the vertical axis. The direction is fixed when the command is
 * built.
 */
using UnityEngine;

namespace Briletro {
public class SkillCharacterLookAtGlobalPositionCmd : SkillScriptBaseData {
	Character target;
	Quaternion lookQuaternion;
	Vector3 lookDir;
	public SkillCharacterLookAtGlobalPositionCmd(SkillScriptPlayer scriptPlayer, float waitTime, int targetIndex, float angle) :base(scriptPlayer) {
		this.waitTime = waitTime;
		this.target = scriptPlayer.IndexToCharacter(targetIndex);
		// Direction from the target to the global position at construction time; zeroing y keeps
		// the turn level.
		this.lookDir = scriptPlayer.GetGlobalPosition() - target.Position;
		lookDir.y = 0;
	
		if (angle != 0) {
			// The angle is in degrees about world up; 90 turns the facing a quarter turn from the
			// global position.
			lookDir = Quaternion.Euler(0, angle, 0) * lookDir;
		}
		
		this.lookQuaternion = Quaternion.LookRotation(lookDir);
	}
	
	public override void Execute(ActionData actionData, float second) {
		target.SetNextRotation(lookQuaternion);
		// The look-at point lies one direction length ahead of where the target stands when this
		// runs.
		target.battleContext.SetLookAtPosition(target.Position + lookDir);
		endFlag = true;
	}
	
	public override void Finalization() {}
}
}
