/*
 * Skill-script command that eases the camera to a point offset from one character's root. It then
 * keeps the camera's look-at point on a second character and keeps its position relative to the
 * first character, both over the same duration.
 */
using UnityEngine;

namespace Briletro {
public class SkillCameraMoveToFollowAndMaintainCmd : SkillScriptBaseData {
	private Character cPos;
	private Character cLook;
	private Vector3 vPos;
	private Vector3 vLook;
	private float duration;
	private EaseType easeType;
	
	public SkillCameraMoveToFollowAndMaintainCmd(SkillScriptPlayer scriptPlayer, float delay, int posId, Vector3 pos, int lookId, Vector3 look, float dur, EaseType type) : base(scriptPlayer) {
		waitTime = delay;
		cPos = scriptPlayer.IndexToCharacter(posId);
		vPos = pos;
		cLook = scriptPlayer.IndexToCharacter(lookId);
		vLook = look;
		duration = dur;
		easeType = type;
	}
	
	public override void Execute(ActionData actionData, float second) {
		if (!Character.IsNullOrDestroy(cPos) && !Character.IsNullOrDestroy(cLook)) {
			CameraManager.SetScriptCamera(false);
			CameraManager.CameraScript.SetEaseType(easeType);
			// The move target is computed once from the root bone, while the follow and maintain
			// calls receive the characters themselves.
			CameraManager.CameraScript.MoveTo(duration, SkillScriptUtil.CalcWorldPosition(cPos, SkillBoneId.Root, vPos));
			
			CameraManager.CameraScript.LookAtFollow(duration, cLook, vLook);
			CameraManager.CameraScript.MoveAtMaintain(duration, cPos, vPos);
		}
		// Ends on the first run whether or not the characters still exist.
		endFlag = true;
	}
	
	public override void Finalization () {}
}
}
