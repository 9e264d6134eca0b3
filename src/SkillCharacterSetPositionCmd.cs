using UnityEngine;

namespace Briletro {
/// <summary>
/// Puts a character at a position at once (its move target follows, so it does not walk back).
/// </summary>
public class SkillCharacterSetPositionCmd : SkillScriptBaseData {
	int characterIndex;
	Vector3 position;
	public SkillCharacterSetPositionCmd(SkillScriptPlayer scriptPlayer, float waitTime, int characterIndex, Vector3 position) :base(scriptPlayer) {
		this.waitTime = waitTime;
		this.characterIndex = characterIndex;
		this.position = position;
	}

	public override void Execute(ActionData actionData, float second) {
		scriptPlayer.IndexToCharacter(characterIndex).Position = position;
		endFlag = true;
	}

	public override void Finalization() {}
}
}
