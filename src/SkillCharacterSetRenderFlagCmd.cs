// Stands in for the missing SkillCharacterSetRenderFlagCmd: at its time, shows or hides a fighter.
namespace Briletro {
public class SkillCharacterSetRenderFlagCmd : SkillScriptBaseData {
	int characterIndex;
	bool renderFlag;
	public SkillCharacterSetRenderFlagCmd(SkillScriptPlayer scriptPlayer, float waitTime, int characterIndex, bool renderFlag) :base(scriptPlayer) {
		this.waitTime = waitTime;
		this.characterIndex = characterIndex;
		this.renderFlag = renderFlag;
	}

	public override void Execute(ActionData actionData, float second) {
		Character character = scriptPlayer.IndexToCharacter(characterIndex);
		if (!Character.IsNullOrDestroy(character)) {
			character.SetVisible(renderFlag);
		}
		endFlag = true;
	}

	public override void Finalization() {}
}
}
