/*
 * Skill-script command that starts a camera shake with its own duration, amplitude and frequency
 * per axis, and repeat and decay flags. It then ends at once.
 */
using UnityEngine;

namespace Briletro {
public class SkillCameraPlayShakeCmd : SkillScriptBaseData {
	private float dur;
	
	private float ampX;
	private float freX;
	
	private float ampY;
	private float freY;
	
	private bool decay;
	private bool repeat;
	
	public SkillCameraPlayShakeCmd(
		SkillScriptPlayer scriptPlayer,
		float delay, 
		float dur, 
		float ampX, float freX,
		float ampY, float freY, 
		bool repeat, bool decay
	) : base(scriptPlayer) {
		// The constructor takes repeat before decay, matching the argument order of PlayShake.
		waitTime = delay;
		this.dur = dur;
		this.ampX = ampX; this.freX = freX;
		this.ampY = ampY; this.freY = freY;
		this.decay = decay;
		this.repeat = repeat;
	}
	
	public override void Execute(ActionData actionData, float second) {
		// The shake runs on its own in CameraManager, so this command does not wait for the shake
		// to end.
		CameraManager.PlayShake(dur, ampX, freX, ampY, freY, repeat, decay);
		endFlag = true;
	}
	
	public override void Finalization () {}
}
}
