// Stands in for the missing SkillSetMapRenderFlagCmd: at its time, shows or hides the map's meshes.
namespace Briletro {
public class SkillSetMapRenderFlagCmd : SkillScriptBaseData {
	bool renderFlag;
	public SkillSetMapRenderFlagCmd(SkillScriptPlayer scriptPlayer, float waitTime, bool renderFlag) :base(scriptPlayer) {
		this.waitTime = waitTime;
		this.renderFlag = renderFlag;
	}

	public override void Execute(ActionData actionData, float second) {
		MapRenderSetting settings = scriptPlayer.battle.field.fieldContext.mapManager.settings;
		if (settings != null && settings.meshObject != null) {
			settings.meshObject.SetActive(renderFlag);
		}
		endFlag = true;
	}

	public override void Finalization() {}
}
}
