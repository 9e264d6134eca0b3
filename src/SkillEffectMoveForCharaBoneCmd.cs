// Stands in for the missing SkillEffectMoveForCharaBoneCmd: from its time, moves a numbered effect toward a fighter's bone (plus the offset) at the given speed (units a second); on arrival the script's SkillOnArriveEffect hook runs.
using UnityEngine;

namespace Briletro {
public class SkillEffectMoveForCharaBoneCmd : SkillScriptBaseData {
	int effectNo;
	Character target;
	SkillBoneId boneID;
	Vector3 offset;
	float speed;

	public SkillEffectMoveForCharaBoneCmd(SkillScriptPlayer scriptPlayer, float waitTime, int effectNo, int targetIndex, SkillBoneId boneID, Vector3 offset, float speed) :base(scriptPlayer) {
		this.waitTime = waitTime;
		this.effectNo = effectNo;
		this.target = scriptPlayer.IndexToCharacter(targetIndex);
		this.boneID = boneID;
		this.offset = offset;
		this.speed = speed;
	}

	public override void Execute(ActionData actionData, float second) {
		IEffect effect = scriptPlayer.GetEffect(effectNo);
		if (effect == null || Character.IsNullOrDestroy(target)) {
			endFlag = true;
			return;
		}
		Transform t = effect.selfTransform;
		Vector3 d = SkillScriptUtil.CalcWorldPosition(target, boneID, offset) - t.position;
		float step = speed * Time.deltaTime;
		if (d.magnitude > step) {
			t.position += d.normalized * step;
			return;
		}
		t.position += d;
		endFlag = true;
		scriptPlayer.ArriveEffect(effectNo, second);
	}

	public override void Finalization() {}
}
}
