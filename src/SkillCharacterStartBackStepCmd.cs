// Stands in for the missing SkillCharacterStartBackStepCmd: the fighter steps back 3 units away from where it faces with the step-back motion (as CharacterBattleContext's far move does); ends when the motion has played, or after 2 seconds.
using UnityEngine;

namespace Briletro {
public class SkillCharacterStartBackStepCmd : SkillScriptBaseData {
	Character character;
	bool started;
	public SkillCharacterStartBackStepCmd(SkillScriptPlayer scriptPlayer, float waitTime, int attackerIndex) :base(scriptPlayer) {
		this.waitTime = waitTime;
		this.character = scriptPlayer.IndexToCharacter(attackerIndex);
	}

	public override void Execute(ActionData actionData, float second) {
		if (Character.IsNullOrDestroy(character) || character.isDead) {
			endFlag = true;
			return;
		}
		if (!started) {
			Vector3 back = character.Rotation * Vector3.back;
			back.y = 0;
			character.SetNextPosition(character.Position + back.normalized * 3f);
			character.SetNextMotion(CharacterMotionStateType.StepBack);
			started = true;
			return;
		}
		if (second - waitTime > 2f || (character.IsMotionState(CharacterMotionStateType.StepBack) && !character.IsPlaying())) {
			character.SetNextMotion(CharacterMotionStateType.IdleBattle);
			endFlag = true;
		}
	}

	public override void Finalization() {}
}
}
