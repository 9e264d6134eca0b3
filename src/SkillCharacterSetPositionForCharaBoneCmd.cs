// Stands in for the missing SkillCharacterSetPositionForCharaBoneCmd: from its time on, keeps a fighter at another fighter's bone (plus the offset turned by the bone) until the skill ends.
using UnityEngine;

namespace Briletro {
public class SkillCharacterSetPositionForCharaBoneCmd : SkillScriptBaseData {
	Character character;
	Character target;
	SkillBoneId boneID;
	Vector3 offset;

	public SkillCharacterSetPositionForCharaBoneCmd(SkillScriptPlayer scriptPlayer, float waitTime, int characterIndex, int targetIndex, SkillBoneId boneID, Vector3 offset) :base(scriptPlayer) {
		this.waitTime = waitTime;
		this.character = scriptPlayer.IndexToCharacter(characterIndex);
		this.target = scriptPlayer.IndexToCharacter(targetIndex);
		this.boneID = boneID;
		this.offset = offset;
		// 追従はスキル終了まで続けるが、スキルの継続は妨げない
		runBackgroundFlag = true;
	}

	public override void Execute(ActionData actionData, float second) {
		if (!Character.IsNullOrDestroy(character) && !Character.IsNullOrDestroy(target)) {
			character.Position = SkillScriptUtil.CalcWorldPosition(target, boneID, offset);
		}
		endFlag = true;
	}

	public override void Finalization() {}
}
}
