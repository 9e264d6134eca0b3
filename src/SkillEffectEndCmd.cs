// Stands in for the missing SkillEffectEndCmd: at its time, stops the effect the script played under the given number (it is destroyed with the skill).
namespace Briletro {
public class SkillEffectEndCmd : SkillScriptBaseData {
	int effectNo;
	public SkillEffectEndCmd(SkillScriptPlayer scriptPlayer, float waitTime, int effectNo) :base(scriptPlayer) {
		this.waitTime = waitTime;
		this.effectNo = effectNo;
	}

	public override void Execute(ActionData actionData, float second) {
		IEffect effect = scriptPlayer.GetEffect(effectNo);
		if (effect != null) {
			effect.Stop();
		}
		endFlag = true;
	}

	public override void Finalization() {}
}
}
