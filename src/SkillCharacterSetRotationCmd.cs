// Stands in for the missing SkillCharacterSetRotationCmd: at its time, turns a fighter at once to the given angle about the Y axis.
using UnityEngine;

namespace Briletro {
public class SkillCharacterSetRotationCmd : SkillScriptBaseData {
	int characterIndex;
	float rotationY;
	public SkillCharacterSetRotationCmd(SkillScriptPlayer scriptPlayer, float waitTime, int characterIndex, float rotationY) :base(scriptPlayer) {
		this.waitTime = waitTime;
		this.characterIndex = characterIndex;
		this.rotationY = rotationY;
	}

	public override void Execute(ActionData actionData, float second) {
		Character character = scriptPlayer.IndexToCharacter(characterIndex);
		if (!Character.IsNullOrDestroy(character)) {
			character.Rotation = Quaternion.Euler(0, rotationY, 0);
		}
		endFlag = true;
	}

	public override void Finalization() {}
}
}
