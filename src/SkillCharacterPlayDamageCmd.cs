// Stands in for the missing SkillCharacterPlayDamageCmd: at its time the target takes the hit — the action's results for it pop up over it and it plays the damage motion.
using UnityEngine;

namespace Briletro {
/// <summary>
/// When executed, pops up each effect of the action aimed at its target and sets the damage motion
/// if any effect was a hit.
/// </summary>
public class SkillCharacterPlayDamageCmd : SkillScriptBaseData {
	public int effectIndex = -1;	// -1 は全ての効果、それ以外は effectInfos のその番目の効果だけ表示
	public int continuous;			// 表示する連撃数
	Character target;

	public SkillCharacterPlayDamageCmd(SkillScriptPlayer scriptPlayer, float waitTime, int targetIndex) :base(scriptPlayer) {
		this.waitTime = waitTime;
		// The target is resolved once, when the command is built, from the script player's index.
		this.target = scriptPlayer.IndexToCharacter(targetIndex);
	}

	public override void Execute(ActionData actionData, float second) {
		// The command is marked finished first, so it ends even when the target is missing or
		// destroyed.
		endFlag = true;
		if (Character.IsNullOrDestroy(target)) {
			return;
		}
		Character attacker = scriptPlayer.battle.GetCharacterById(actionData.attackerId);
		UIBattleDamageList damageList = target.battleContext.popupReserveList.uiDamageList;
		bool damaged = false;
		foreach (ActionResultData result in actionData.results) {
			// Results for other characters are skipped.
			if (result.targetId != target.NetworkId) continue;
			for (int i = 0; i < result.effectInfos.Length; i++) {
				if (effectIndex != -1 && i != effectIndex) continue;
				ParameterEffectInfo info = result.effectInfos[i];
				UIBattle_DAMAGE_DISPLAY_TYPE type;
				switch (info.type) {
				case ParameterEffectType.Damage:
				case ParameterEffectType.Critical:		type = UIBattle_DAMAGE_DISPLAY_TYPE.Number; damaged = true; break;
				case ParameterEffectType.DamageGuard:
				case ParameterEffectType.CriticalGuard:	type = UIBattle_DAMAGE_DISPLAY_TYPE.Guard; break;
				case ParameterEffectType.Avoid:			type = UIBattle_DAMAGE_DISPLAY_TYPE.Avoid; break;
				case ParameterEffectType.Miss:			type = UIBattle_DAMAGE_DISPLAY_TYPE.Miss; break;
				// Other effect types show no popup and don't count as a hit.
				default: continue;
				}
				// A popup needs both the damage list and the attacker. The damage motion is still
				// set without them.
				if (damageList != null && attacker != null) {
					damageList.createNewPopupDamage(type, attacker, target, info.value1, continuous, target.IsEnemy, info.critical, info.weak);
				}
			}
		}
		// Only Damage or Critical effects trigger the motion, and never on a dead target.
		if (damaged && !target.isDead) {
			target.SetNextMotion(CharacterMotionStateType.Damage);
		}
	}

	public override void Finalization() {}
}
}
