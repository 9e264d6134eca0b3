using UnityEngine;

namespace Briletro {
/// <summary>
/// Loads an effect when queued and, once loaded, plays it at a preset position of the battle
/// (SkillScriptPlayer.GetEffectArea) with the script's current rotation and scale.
/// </summary>
public class SkillEffectPlayForPresetPositionCmd : SkillScriptBaseData {
	IResource resource;
	SkillEffectArea positionID;
	Quaternion rotation;
	Vector3 scale;
	int effectNo;
	public SkillEffectPlayForPresetPositionCmd(SkillScriptPlayer scriptPlayer, float waitTime, string effectName, SkillEffectArea positionID, Quaternion rotation, Vector3 scale, int effectNo) :base(scriptPlayer) {
		this.waitTime = waitTime;
		this.resource = scriptPlayer.LoadEffect(effectName);
		this.positionID = positionID;
		this.rotation = rotation;
		this.scale = scale;
		this.effectNo = effectNo;
	}

	public override void Execute(ActionData actionData, float second) {
		if (!resource.IsReady()) {
			return;
		}
		IEffect effect = scriptPlayer.CreateEffect(resource, effectNo);
		effect.selfTransform.localPosition = scriptPlayer.GetEffectArea(positionID);
		effect.selfTransform.localRotation = rotation;
		effect.selfTransform.localScale = scale;
		effect.Play();
		endFlag = true;
	}

	public override void Finalization() {
		scriptPlayer.UnloadEffect(resource);
	}
}
}
