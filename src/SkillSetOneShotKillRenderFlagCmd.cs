// Stands in for the missing SkillSetOneShotKillRenderFlagCmd: at its time, hides (true) or shows again (false) every fighter but the one the player controls.
namespace Briletro {
public class SkillSetOneShotKillRenderFlagCmd : SkillScriptBaseData {
	bool oneShotKillFlag;
	public SkillSetOneShotKillRenderFlagCmd(SkillScriptPlayer scriptPlayer, float waitTime, bool oneShotKillFlag) :base(scriptPlayer) {
		this.waitTime = waitTime;
		this.oneShotKillFlag = oneShotKillFlag;
	}

	public override void Execute(ActionData actionData, float second) {
		BattleMain battle = scriptPlayer.battle;
		for (int i = 0, e = battle.GetCharacterCount(); i < e; i++) {
			Character character = battle.GetCharacterByIndex(i);
			if (!Character.IsNullOrDestroy(character) && !character.IsLeader) {
				character.SetVisible(!oneShotKillFlag);
			}
		}
		endFlag = true;
	}

	public override void Finalization() {}
}
}
