// Stands in for the missing SkillEffectPlayForGlobalPositionCmd: loads the named effect, and once its time has come and the effect has loaded, plays it at the skill's global position with the rotation and scale taken when it was queued.
using UnityEngine;

namespace Briletro {
public class SkillEffectPlayForGlobalPositionCmd : SkillScriptBaseData {
	IResource resource;
	Quaternion rotation;
	Vector3 scale;
	int effectNo;

	public SkillEffectPlayForGlobalPositionCmd(SkillScriptPlayer scriptPlayer, float waitTime, string effectName, Quaternion rotation, Vector3 scale, int effectNo) :base(scriptPlayer) {
		this.waitTime = waitTime;
		this.resource = scriptPlayer.LoadEffect(effectName);
		this.rotation = rotation;
		this.scale = scale;
		this.effectNo = effectNo;
	}

	public override void Execute(ActionData actionData, float second) {
		// ロード待ち
		if (!resource.IsReady()) {
			return;
		}
		IEffect effect = scriptPlayer.CreateEffect(resource, effectNo);
		if (effect != null) {
			effect.selfTransform.localPosition = scriptPlayer.GetGlobalPosition();
			effect.selfTransform.localRotation = rotation;
			effect.SetScale(scale);
			effect.SetEnabled(true);
			effect.Play();
		}
		endFlag = true;
	}

	public override void Finalization() {}
}
}
