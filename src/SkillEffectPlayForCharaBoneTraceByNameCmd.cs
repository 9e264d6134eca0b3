// Stands in for the missing SkillEffectPlayForCharaBoneTraceByNameCmd: SkillEffectPlayForCharaBoneTraceCmd with the bone found by name in the fighter's skeleton (the fighter's root if there is none).
using UnityEngine;

namespace Briletro {
public class SkillEffectPlayForCharaBoneTraceByNameCmd : SkillEffectPlayForCharaBoneTraceCmd {
	string boneName;

	public SkillEffectPlayForCharaBoneTraceByNameCmd(SkillScriptPlayer scriptPlayer, float waitTime, string effectName, int targetIndex, string boneName, Vector3 offset, Quaternion rotation, Vector3 scale, int effectNo)
		:base(scriptPlayer, waitTime, effectName, targetIndex, offset, rotation, scale, effectNo) {
		this.boneName = boneName;
	}

	protected override Transform GetBone() {
		Transform bone = target.IsModelReady() ? target.modelObject.GetBone(boneName) : null;
		return bone != null ? bone : target.selfTransform;
	}
}
}
