/*
 * Skill-script command that drives a character's vertical jump speed along a straight line in
 * time. It starts at initialVelecity and changes by accelerator per second for procTime seconds,
 * then zeroes the character's move speed and ends.
 */
using UnityEngine;

namespace Briletro {
public class SkillCharacterMoveYAxisDirectionCmd : SkillScriptBaseData {
	Character character;
	float procTime;
	float initialVelecity;
	float accelerator;
	bool gravityFlag;
	bool initFlag;

	public SkillCharacterMoveYAxisDirectionCmd(SkillScriptPlayer scriptPlayer, float waitTime, int characterID, float procTime, float initialVelecity, float accelerator, bool gravityFlag) :base(scriptPlayer) {
		this.waitTime = waitTime;
		this.procTime = procTime;
		this.initialVelecity = initialVelecity;
		this.accelerator = accelerator;
		this.gravityFlag = gravityFlag;
		this.character = scriptPlayer.IndexToCharacter(characterID);
	}
	
	public override void Execute(ActionData actionData, float second) {
		if (!Character.IsNullOrDestroy(character)) {
			//初期化
			if (!initFlag) {
				character.BeginSkillScriptJump(initialVelecity, gravityFlag);
				initFlag = true;
			}

			// Seconds elapsed since this command's delay ran out.
			var procRatio = second - waitTime;
			
			//処理が終了したら終了
			if (procRatio > procTime) {
				character.anyMoveSpeed = 0;
				endFlag = true;
				return;
			}

			// Example: with initialVelecity 5 and accelerator -10, 0.3 seconds in gives 5 + 0.3 *
			// -10 = 2.
			var d = initialVelecity + procRatio * accelerator;
			character.BeginSkillScriptJump(d, gravityFlag);
		} else {
			// A missing or destroyed character ends the command at once.
			endFlag = true;
		}
	}
	
	public override void Finalization() {}
}
}
