// Stands in for the missing SkillCharacterPlayMotionCmd: at its time, the fighter plays the given motion of the given group (restarted if already playing).
namespace Briletro {
public class SkillCharacterPlayMotionCmd : SkillScriptBaseData {
	Character target;
	SkillMotionState motionID;
	int groupID;

	public SkillCharacterPlayMotionCmd(SkillScriptPlayer scriptPlayer, float waitTime, int targetIndex, SkillMotionState motionID, int groupID) :base(scriptPlayer) {
		this.waitTime = waitTime;
		this.motionID = motionID;
		this.groupID = groupID;
		this.target = scriptPlayer.IndexToCharacter(targetIndex);
	}

	public override void Execute(ActionData actionData, float second) {
		if (!Character.IsNullOrDestroy(target) && !target.isDead) {
			target.SetNextMotion(SkillScriptUtil.GetMotionState(motionID), groupID, true);
		}
		endFlag = true;
	}

	public override void Finalization() {}
}
}
