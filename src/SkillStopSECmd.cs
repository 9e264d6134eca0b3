namespace Briletro {
/// <summary>
/// Stops the sound effect the script played under the given sound number.
/// </summary>
public class SkillStopSECmd : SkillScriptBaseData {
	int soundNo;
	public SkillStopSECmd(SkillScriptPlayer scriptPlayer, float waitTime, int soundNo) :base(scriptPlayer) {
		this.waitTime = waitTime;
		this.soundNo = soundNo;
	}

	public override void Execute(ActionData actionData, float second) {
		scriptPlayer.StopSE(soundNo);
		endFlag = true;
	}

	public override void Finalization() {}
}
}
