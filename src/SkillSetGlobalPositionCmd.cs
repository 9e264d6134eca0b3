// Stands in for the missing SkillSetGlobalPositionCmd: sets the skill's global position (where fighters move and global effects play) from the targets' centre, a fighter, or a numbered effect.
using UnityEngine;

namespace Briletro {
public class SkillSetGlobalPositionCmd : SkillScriptBaseData {
	SkillGlobalPosition type;
	int id;

	public SkillSetGlobalPositionCmd(SkillScriptPlayer scriptPlayer, SkillGlobalPosition type, int id) :base(scriptPlayer) {
		this.type = type;
		this.id = id;
		// 後に積まれるコマンドが生成時に参照するので、エフェクト以外はここで決める (エフェクトは再生後にしか無い)
		if (type != SkillGlobalPosition.SetEffect) {
			Apply();
		}
	}

	void Apply() {
		switch (type) {
		case SkillGlobalPosition.SetAreaTargets:
			scriptPlayer.SetGlobalPosition(scriptPlayer.GetEffectArea(SkillEffectArea.Targets));
			break;
		case SkillGlobalPosition.SetCharacter:
			Character character = scriptPlayer.IndexToCharacter(id);
			if (!Character.IsNullOrDestroy(character)) {
				scriptPlayer.SetGlobalPosition(character.Position);
			}
			break;
		case SkillGlobalPosition.SetEffect:
			IEffect effect = scriptPlayer.GetEffect(id);
			if (effect != null) {
				scriptPlayer.SetGlobalPosition(effect.selfTransform.position);
			}
			break;
		}
	}

	public override void Execute(ActionData actionData, float second) {
		if (type == SkillGlobalPosition.SetEffect) {
			Apply();
		}
		endFlag = true;
	}

	public override void Finalization() {}
}
}
