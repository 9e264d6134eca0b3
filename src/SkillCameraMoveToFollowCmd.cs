/*
 * Skill-script command that eases the camera to a point offset from one character's root. Over the
 * same duration it keeps the look-at point following a second character, with its own offset.
 */
using UnityEngine;

namespace Briletro {
public class SkillCameraMoveToFollowCmd : SkillScriptBaseData {
	private Character cPos;
	private Character cLook;
	private Vector3 vPos;
	private Vector3 vLook;
	private float duration;
	private EaseType easeType;
	
	public SkillCameraMoveToFollowCmd(SkillScriptPlayer scriptPlayer, float delay, int posId, Vector3 pos, int lookId, Vector3 look, float dur, EaseType type) : base(scriptPlayer) {
		waitTime = delay;
		cPos = scriptPlayer.IndexToCharacter(posId);
		vPos = pos;
		cLook = scriptPlayer.IndexToCharacter(lookId);
		vLook = look;
		duration = dur;
		easeType = type;
	}
	
	public override void Execute(ActionData actionData, float second) {
		// Both characters must still exist; otherwise the camera keeps its current motion.
		if (!Character.IsNullOrDestroy(cPos) && !Character.IsNullOrDestroy(cLook)) {
			CameraManager.SetScriptCamera(false);
			CameraManager.CameraScript.SetEaseType(easeType);
			// The camera position is a single target computed now, while the look-at point is
			// handed the character so it can track that character's later movement.
			CameraManager.CameraScript.MoveTo(duration, SkillScriptUtil.CalcWorldPosition(cPos, SkillBoneId.Root, vPos));
			CameraManager.CameraScript.LookAtFollow(duration, cLook, vLook);
		}
		endFlag = true;
	}
	
	public override void Finalization () {}
}
}
