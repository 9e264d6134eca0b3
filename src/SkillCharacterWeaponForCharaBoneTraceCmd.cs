// Stands in for the missing SkillCharacterWeaponForCharaBoneTraceCmd: at its time, makes the fighter's weapon bone follow one of its own bones every frame (undone by CharacterWeaponForCharaBoneDetrace or the skill's end).
using UnityEngine;

namespace Briletro {
public class SkillCharacterWeaponForCharaBoneTraceCmd : SkillScriptBaseData {
	int characterIndex;
	Character character;
	SkillBoneId characterBoneId;	// 追従先のボーン
	SkillBoneId weaponBoneId;		// 追従させるボーン

	public SkillCharacterWeaponForCharaBoneTraceCmd(SkillScriptPlayer scriptPlayer, float waitTime, int characterIndex, SkillBoneId characterBoneId, SkillBoneId weaponBoneId) :base(scriptPlayer) {
		this.waitTime = waitTime;
		this.characterIndex = characterIndex;
		this.character = scriptPlayer.IndexToCharacter(characterIndex);
		this.characterBoneId = characterBoneId;
		this.weaponBoneId = weaponBoneId;
	}

	public override void Execute(ActionData actionData, float second) {
		if (!Character.IsNullOrDestroy(character)) {
			Transform target = SkillScriptUtil.GetBoneTransform(character, weaponBoneId);
			Transform parent = SkillScriptUtil.GetBoneTransform(character, characterBoneId);
			scriptPlayer.AddCharacterTrace(characterIndex, weaponBoneId, character, target, parent);
		}
		endFlag = true;
	}

	public override void Finalization() {}
}
}
