/*
 * A skill script command that looks up the character at characterIndex through the script player
 * when it runs, sets its one-shot-kill state and finishes within the same call.
 */
namespace Briletro {
/// <summary>
/// Turns a character's one-shot-kill state on or off.
/// </summary>
public class SkillCharacterSetOneShotKillFlagCmd : SkillScriptBaseData {
	int characterIndex;
	bool oneShotKillFlag;
	public SkillCharacterSetOneShotKillFlagCmd(SkillScriptPlayer scriptPlayer, float waitTime, int characterIndex, bool oneShotKillFlag) :base(scriptPlayer) {
		this.waitTime = waitTime;
		this.characterIndex = characterIndex;
		this.oneShotKillFlag = oneShotKillFlag;
	}

	public override void Execute(ActionData actionData, float second) {
		// The character is resolved at execution time, not in the constructor.
		scriptPlayer.IndexToCharacter(characterIndex).SetOneShotKill(oneShotKillFlag);
		endFlag = true;
	}

	public override void Finalization() {}
}
}
