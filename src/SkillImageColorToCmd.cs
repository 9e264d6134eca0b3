// Stands in for the missing SkillImageColorToCmd: at its time, fades the screen image over the battle to the colour in the given duration (image 0 is the field's fade, the one image a skill can colour).
using UnityEngine;

namespace Briletro {
public class SkillImageColorToCmd : SkillScriptBaseData {
	float duration;
	Color to;
	int imageNo;

	public SkillImageColorToCmd(SkillScriptPlayer scriptPlayer, float waitTime, float duration, Color to, int imageNo) :base(scriptPlayer) {
		this.waitTime = waitTime;
		this.duration = duration;
		this.to = to;
		this.imageNo = imageNo;
	}

	public override void Execute(ActionData actionData, float second) {
		if (imageNo == 0) {
			scriptPlayer.battle.field.fade.ColorTo(duration, to);
		}
		endFlag = true;
	}

	public override void Finalization() {}
}
}
