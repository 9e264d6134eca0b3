// Stands in for the missing SkillEffectMoveForPresetPositionCmd: from its time, moves a numbered effect toward a preset position of the battle (SkillScriptPlayer.GetEffectArea) at the given speed (units a second); on arrival the script's SkillOnArriveEffect hook runs.
using UnityEngine;

namespace Briletro {
public class SkillEffectMoveForPresetPositionCmd : SkillScriptBaseData {
	int effectNo;
	SkillEffectArea positionID;
	float speed;

	public SkillEffectMoveForPresetPositionCmd(SkillScriptPlayer scriptPlayer, float waitTime, int effectNo, SkillEffectArea positionID, float speed) :base(scriptPlayer) {
		this.waitTime = waitTime;
		this.effectNo = effectNo;
		this.positionID = positionID;
		this.speed = speed;
	}

	public override void Execute(ActionData actionData, float second) {
		IEffect effect = scriptPlayer.GetEffect(effectNo);
		if (effect == null) {
			endFlag = true;
			return;
		}
		Transform t = effect.selfTransform;
		Vector3 d = scriptPlayer.GetEffectArea(positionID) - t.localPosition;
		float step = speed * Time.deltaTime;
		if (d.magnitude > step) {
			t.localPosition += d.normalized * step;
			return;
		}
		t.localPosition += d;
		endFlag = true;
		scriptPlayer.ArriveEffect(effectNo, second);
	}

	public override void Finalization() {}
}
}
