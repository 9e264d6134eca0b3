/*
 * Skill-script command that places the camera and its look-at point at once, with no easing. Each
 * point comes from a character, one of its bones and an offset, resolved when the command is
 * built.
 */
using UnityEngine;

namespace Briletro {
public class SkillCameraSetPositionCmd : SkillScriptBaseData {
	private Character cPos;
	private Character cLook;
	private Vector3 vPos;
	private Vector3 vLook;
	private SkillBoneId bPos;
	private SkillBoneId bLook;
	
	public SkillCameraSetPositionCmd(SkillScriptPlayer scriptPlayer, float delay, int posId, SkillBoneId posBoneId, Vector3 pos, int lookId, SkillBoneId lookBoneId, Vector3 look) : base(scriptPlayer) {
		waitTime = delay;
		cPos = scriptPlayer.IndexToCharacter(posId);
		bPos = posBoneId;
		vPos = pos;
		cLook = scriptPlayer.IndexToCharacter(lookId);
		bLook = lookBoneId;
		vLook = look;
	}
	
	public override void Execute(ActionData actionData, float second) {
		// Both characters must still exist; otherwise the camera stays where it is.
		if (!Character.IsNullOrDestroy(cPos) && !Character.IsNullOrDestroy(cLook)) {
			CameraManager.SetScriptCamera(false);
			// Unlike the move commands, these setters take no duration, so the camera jumps in a
			// single frame.
			CameraManager.CameraScript.SetPosition(SkillScriptUtil.CalcWorldPosition(cPos, bPos, vPos));
			CameraManager.CameraScript.SetLookAtPosition(SkillScriptUtil.CalcWorldPosition(cLook, bLook, vLook));
		}
		endFlag = true;
	}
	
	public override void Finalization () {}
}
}
