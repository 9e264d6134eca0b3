// Stands in for the missing SkillEffectPlayForCharaBoneCmd: loads the named effect and, once its time has come and it has loaded, plays it as a child of a fighter's bone (so it follows the bone) at the offset, with the rotation and scale taken when it was queued.
using UnityEngine;

namespace Briletro {
public class SkillEffectPlayForCharaBoneCmd : SkillScriptBaseData {
	IResource resource;
	Character target;
	SkillBoneId boneID;
	Vector3 offset;
	Quaternion rotation;
	Vector3 scale;
	int effectNo;

	public SkillEffectPlayForCharaBoneCmd(SkillScriptPlayer scriptPlayer, float waitTime, string effectName, int targetIndex, SkillBoneId boneID, Vector3 offset, Quaternion rotation, Vector3 scale, int effectNo) :base(scriptPlayer) {
		this.waitTime = waitTime;
		this.resource = scriptPlayer.LoadEffect(effectName);
		this.target = scriptPlayer.IndexToCharacter(targetIndex);
		this.boneID = boneID;
		this.offset = offset;
		this.rotation = rotation;
		this.scale = scale;
		this.effectNo = effectNo;
	}

	public override void Execute(ActionData actionData, float second) {
		// ロード待ち
		if (!resource.IsReady()) {
			return;
		}
		if (!Character.IsNullOrDestroy(target)) {
			IEffect effect = scriptPlayer.CreateEffect(resource, effectNo);
			effect.selfTransform.SetParent(SkillScriptUtil.GetBoneTransform(target, boneID), false);
			effect.selfTransform.localPosition = offset;
			effect.selfTransform.localRotation = rotation;
			effect.SetScale(scale);
			effect.Play();
		}
		endFlag = true;
	}

	public override void Finalization() {
		scriptPlayer.UnloadEffect(resource);
	}
}
}
