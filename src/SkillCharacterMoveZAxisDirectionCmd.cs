/*
 * Skill-script command that pushes a character along a level direction for procTime seconds. The
 * direction is taken from its facing, optionally rotated. The step starts at initialVelecity and
 * grows by accelerator per second of elapsed time. The direction vectors are fixed on the first
 * run inside the time window, so later turning does not steer the push.
 */
using UnityEngine;

namespace Briletro {
public class SkillCharacterMoveZAxisDirectionCmd : SkillScriptBaseData {
	Character character;
	float procTime;
	float angle;
	float initialVelecity;
	
	float accelerator;
	Vector3 initialVelecityVec;
	Vector3 acceleratorVec;
	bool initFlag;

	public SkillCharacterMoveZAxisDirectionCmd(SkillScriptPlayer scriptPlayer, float waitTime, int characterID, float procTime, float angle, float initialVelecity, float accelerator) :base(scriptPlayer) {
		this.waitTime = waitTime;
		this.procTime = procTime;
		this.angle = angle;
		this.initialVelecity = initialVelecity;
		this.accelerator = accelerator;
		this.character = scriptPlayer.IndexToCharacter(characterID);
	}
	
	public override void Execute(ActionData actionData, float second) {
		if (!Character.IsNullOrDestroy(character)) {
			// Seconds since the delay ended; the end check comes before the setup, so a command
			// first run after its window ends with no movement.
			var procRatio = second - waitTime;
			
			//処理が終了したら終了
			if (procRatio > procTime) {
				character.anyMoveSpeed = 0;
				endFlag = true;
				return;
			}

			if (!initFlag) {
				// Forward is flattened and normalized so the push stays level whatever the
				// character's tilt.
				var v = character.GetTransformForward();
				v.y = 0;
				v.Normalize();
				initialVelecityVec = v * initialVelecity;
				acceleratorVec = v * accelerator;

				if (angle != 0) {
					// The angle is in degrees about the character's own up axis, and both vectors
					// are turned together.
					var rotate = Quaternion.AngleAxis(angle, character.GetTransformUp());
					initialVelecityVec = rotate * initialVelecityVec;
					acceleratorVec = rotate * acceleratorVec;
				}
				initFlag = true;
			}

			// The step is applied once per call and not scaled by frame time. Example: initial 0.2
			// and accelerator 0.1 give 0.3 units one second in.
			var d = initialVelecityVec + procRatio * acceleratorVec;
			character.SetNextPosition(character.Position + d);
			// The step length is exposed as move speed, and is cleared again when the window ends.
			character.anyMoveSpeed = d.magnitude;
		} else {
			endFlag = true;
		}
	}
	
	public override void Finalization() {}
}
}
