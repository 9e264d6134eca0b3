// Stands in for the missing SkillCharacterWeaponForCharaBoneDetraceCmd: at its time, stops the weapon bone following that CharacterWeaponForCharaBoneTrace started.
namespace Briletro {
public class SkillCharacterWeaponForCharaBoneDetraceCmd : SkillScriptBaseData {
	int characterIndex;
	SkillBoneId weaponBoneId;
	public SkillCharacterWeaponForCharaBoneDetraceCmd(SkillScriptPlayer scriptPlayer, float waitTime, int characterIndex, SkillBoneId weaponBoneId) :base(scriptPlayer) {
		this.waitTime = waitTime;
		this.characterIndex = characterIndex;
		this.weaponBoneId = weaponBoneId;
	}

	public override void Execute(ActionData actionData, float second) {
		scriptPlayer.RemoveCharacterTrace(characterIndex, weaponBoneId);
		endFlag = true;
	}

	public override void Finalization() {}
}
}
