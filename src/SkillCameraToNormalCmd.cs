/*
 * Skill-script command that returns to the battle camera, passing its flag through as the inherit
 * setting, then ends at once.
 */
using UnityEngine;

namespace Briletro {
public class SkillCameraToNormalCmd : SkillScriptBaseData {
	private bool inherit;
	public SkillCameraToNormalCmd(SkillScriptPlayer scriptPlayer, float delay, bool flag) : base(scriptPlayer) {
		waitTime = delay;
		inherit = flag;
	}
	public override void Execute (ActionData actionData, float second) {
		CameraManager.SetBattleCamera(inherit);
		endFlag = true;
	}
	
	public override void Finalization () {}
}
}
