// Stands in for the missing SkillEffectPlayForCharaBoneTraceCmd: loads the named effect and, once its time has come and it has loaded, plays it at a fighter's bone; after the animation each frame (late update) it is put back on the bone at the offset, until the skill ends.
using UnityEngine;

namespace Briletro {
public class SkillEffectPlayForCharaBoneTraceCmd : SkillScriptBaseData, IBehaviourLateUpdateable {
	IResource resource;
	protected Character target;
	SkillBoneId boneID;
	Vector3 offset;
	Quaternion rotation;
	Vector3 scale;
	int effectNo;
	IEffect effect;
	Transform bone;
	bool played;

	public SkillEffectPlayForCharaBoneTraceCmd(SkillScriptPlayer scriptPlayer, float waitTime, string effectName, int targetIndex, SkillBoneId boneID, Vector3 offset, Quaternion rotation, Vector3 scale, int effectNo)
		:this(scriptPlayer, waitTime, effectName, targetIndex, offset, rotation, scale, effectNo) {
		this.boneID = boneID;
	}

	protected SkillEffectPlayForCharaBoneTraceCmd(SkillScriptPlayer scriptPlayer, float waitTime, string effectName, int targetIndex, Vector3 offset, Quaternion rotation, Vector3 scale, int effectNo) :base(scriptPlayer) {
		this.waitTime = waitTime;
		this.resource = scriptPlayer.LoadEffect(effectName);
		this.target = scriptPlayer.IndexToCharacter(targetIndex);
		this.offset = offset;
		this.rotation = rotation;
		this.scale = scale;
		this.effectNo = effectNo;
		// 追従はスキル終了まで続けるが、スキルの継続は妨げない
		runBackgroundFlag = true;
	}

	protected virtual Transform GetBone() {
		return SkillScriptUtil.GetBoneTransform(target, boneID);
	}

	public override void Execute(ActionData actionData, float second) {
		// 再生済み (バックグラウンドで残っている間も呼ばれる)
		if (played) {
			return;
		}
		// ロード待ち
		if (!resource.IsReady()) {
			return;
		}
		played = true;
		endFlag = true;
		if (Character.IsNullOrDestroy(target)) {
			return;
		}
		effect = scriptPlayer.CreateEffect(resource, effectNo);
		bone = GetBone();
		SkillScriptUtil.FollowEffect(effect.selfTransform, bone, offset, rotation);
		effect.SetScale(scale);
		effect.Play();
		GameMain.Instance.AddBehaviourLateUpdateable(this);
	}

	public void BehaviourLateUpdate() {
		if (effect == null || bone == null || Character.IsNullOrDestroy(target)) {
			return;
		}
		SkillScriptUtil.FollowEffect(effect.selfTransform, bone, offset, rotation);
	}

	public override void Finalization() {
		if (effect != null) {
			GameMain.Instance.RemoveBehaviourLateUpdateable(this);
		}
		scriptPlayer.UnloadEffect(resource);
	}
}
}
