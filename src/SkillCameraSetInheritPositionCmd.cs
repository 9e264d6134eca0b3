/*
 * Skill-script command that switches to the script camera and tells it to keep its current
 * position and look-at point. It ends on its first run.
 */
using UnityEngine;

namespace Briletro {
public class SkillCameraSetInheritPositionCmd : SkillScriptBaseData {
	public SkillCameraSetInheritPositionCmd(SkillScriptPlayer scriptPlayer, float delay) : base(scriptPlayer) {
		waitTime = delay;
	}
	
	public override void Execute(ActionData actionData, float second) {
		CameraManager.SetScriptCamera(false);
		CameraManager.CameraScript.SetInheritPosition();
		CameraManager.CameraScript.SetInheritLookAtPosition();
		endFlag = true;
	}
	
	public override void Finalization () {}
}
}
