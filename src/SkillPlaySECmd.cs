namespace Briletro {
/// <summary>
/// Loads the SE when queued and plays it once its wait has passed; the track is recorded under
/// soundNo so a later StopSE can stop it.
/// </summary>
public class SkillPlaySECmd : SkillScriptBaseData {
	private int seId;
	private int soundNo;
	private IResource resource;
	public SkillPlaySECmd(SkillScriptPlayer scriptPlayer, float delay, int seId, int soundNo) : base(scriptPlayer) {
		waitTime = delay;
		this.seId = seId;
		this.soundNo = soundNo;
		resource = scriptPlayer.LoadSE(seId);
	}
	public override void Execute (ActionData actionData, float second) {
		scriptPlayer.PlaySE(seId, soundNo);
		endFlag = true;
	}

	public override void Finalization () {
		scriptPlayer.UnloadSE(resource);
	}
}
}
