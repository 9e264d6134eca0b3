/*
 * Skill-script command that, once its delay has passed, eases the camera's position and its
 * look-at point toward world points over a set duration. Each point comes from a character, one of
 * its bones and an offset, all resolved when the command is built.
 */
using UnityEngine;

namespace Briletro {
public class SkillCameraMoveToCmd : SkillScriptBaseData {
	private Character cPos;
	private Character cLook;
	private Vector3 vPos;
	private Vector3 vLook;
	private SkillBoneId bPos;
	private SkillBoneId bLook;
	private float duration;
	private EaseType easeType;
	
	public SkillCameraMoveToCmd(SkillScriptPlayer scriptPlayer, float delay, int posId, SkillBoneId posBoneId, Vector3 pos, int lookId, SkillBoneId lookBoneId, Vector3 look, float dur, EaseType type) : base(scriptPlayer) {
		waitTime = delay;
		cPos = scriptPlayer.IndexToCharacter(posId);
		bPos = posBoneId;
		vPos = pos;
		cLook = scriptPlayer.IndexToCharacter(lookId);
		bLook = lookBoneId;
		vLook = look;
		duration = dur;
		easeType = type;
	}
	
	public override void Execute(ActionData actionData, float second) {
		// If either character is gone, the camera is left untouched.
		if (!Character.IsNullOrDestroy(cPos) && !Character.IsNullOrDestroy(cLook)) {
			CameraManager.SetScriptCamera(false);
			CameraManager.CameraScript.SetEaseType(easeType);
			CameraManager.CameraScript.MoveTo(duration, SkillScriptUtil.CalcWorldPosition(cPos, bPos, vPos));
			CameraManager.CameraScript.LookAtMoveTo(duration, SkillScriptUtil.CalcWorldPosition(cLook, bLook, vLook));
		}
		// Set in every case, so the command finishes on its first run even when it skips the
		// camera move.
		endFlag = true;
	}
	
	public override void Finalization () {}
}
}
