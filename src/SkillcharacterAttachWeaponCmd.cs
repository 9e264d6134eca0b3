/*
 * Skill-script command that attaches or detaches one of a character's weapons by index, then ends
 * at once.
 */
using UnityEngine;

namespace Briletro {
public class SkillCharacterAttachWeaponCmd : SkillScriptBaseData {
	Character target;
	int weaponIndex;
	bool attach;
	
	public SkillCharacterAttachWeaponCmd(SkillScriptPlayer scriptPlayer, float waitTime, int characterIndex, int weaponIndex, bool attach) :base(scriptPlayer) {
		this.waitTime = waitTime;
		this.weaponIndex = weaponIndex;
		this.attach = attach;
		this.target = scriptPlayer.IndexToCharacter(characterIndex);
	}
	
	public override void Execute(ActionData actionData, float second) {
		// A missing or destroyed character is skipped, but the command still ends.
		if (!Character.IsNullOrDestroy(target)) {
			target.modelObject.AttachWeapon(weaponIndex, attach);
		}
		endFlag = true;
	}
	
	public override void Finalization() {}
}
}
