// Stands in for the missing SkillPlayScriptTimeCmd: does nothing but stay queued until its time, so the skill script runs at least that long.
namespace Briletro {
public class SkillPlayScriptTimeCmd : SkillScriptBaseData {
	public SkillPlayScriptTimeCmd(SkillScriptPlayer scriptPlayer, float waitTime) :base(scriptPlayer) {
		this.waitTime = waitTime;
	}

	public override void Execute(ActionData actionData, float second) {
		endFlag = true;
	}

	public override void Finalization() {}
}
}
