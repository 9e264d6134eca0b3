
/*
 * Accumulates passive-ability bonuses in one PassiveData. Clear resets it, and each AddValue call
 * adds to the single field that its parameter selects.
 */
namespace Briletro
{
	public struct PassiveBonus
	{
		public PassiveData add;

		/// <summary>
		/// Because this is a struct, Clear and AddValue change only the copy they are called on, so
		/// they must run on a variable or field and not on a returned value.
		/// </summary>
		public void Clear ()
		{
			add = new PassiveData ();
		}

		/// <summary>
		/// Values add up across calls, so two PhysicalAttack calls with 5 raise attack by 10, and a
		/// negative value lowers the field. Parameters without a case are ignored, and baseParam,
		/// autoAttackHeal and stun are never written here.
		/// </summary>
		public void AddValue (AbilityEffectParameter passiveParam, int value)
		{
			switch (passiveParam) {
			case AbilityEffectParameter.PhysicalAttack:
				add.equipParam.attack += value;
				break;
			case AbilityEffectParameter.MagicAttack:
				add.equipParam.magicAttack += value;
				break;
			case AbilityEffectParameter.PhysicalDefense:
				add.equipParam.defense += value;
				break;
			case AbilityEffectParameter.MagicDefense:
				add.equipParam.magicDefense += value;
				break;
			case AbilityEffectParameter.FireAttack:
				add.equipParam.attackElemental.fire += value;
				break;
			case AbilityEffectParameter.WaterAttack:
				add.equipParam.attackElemental.water += value;
				break;
			case AbilityEffectParameter.EarthAttack:
				add.equipParam.attackElemental.earth += value;
				break;
			case AbilityEffectParameter.WindAttack:
				add.equipParam.attackElemental.wind += value;
				break;
			case AbilityEffectParameter.EtherAttack:
				add.equipParam.attackElemental.ether += value;
				break;
			case AbilityEffectParameter.PrimaMateriaAttack:
				add.equipParam.attackElemental.primaMateria += value;
				break;
			case AbilityEffectParameter.FireDefense:
				add.equipParam.defenseElemental.fire += value;
				break;
			case AbilityEffectParameter.WaterDefense:
				add.equipParam.defenseElemental.water += value;
				break;
			case AbilityEffectParameter.EarthDefense:
				add.equipParam.defenseElemental.earth += value;
				break;
			case AbilityEffectParameter.WindDefense:
				add.equipParam.defenseElemental.wind += value;
				break;
			case AbilityEffectParameter.EtherDefense:
				add.equipParam.defenseElemental.ether += value;
				break;
			case AbilityEffectParameter.PrimaMateriaDefense:
				add.equipParam.defenseElemental.primaMateria += value;
				break;
			case AbilityEffectParameter.MaxHP:
				add.equipParam.maxHitPoint += value;
				break;
			case AbilityEffectParameter.DamageLimit:
				add.damageLimit += value;
				break;
			case AbilityEffectParameter.LimitNumberOfAttack:
				add.attackCountLimit += value;
				break;
			case AbilityEffectParameter.NumberOfAttack:
				add.attackCount += value;
				break;
			case AbilityEffectParameter.CriticalTime:
				add.criticalCheckMsTime += value;
				break;
			case AbilityEffectParameter.CastTime:
				add.castMsTime += value;
				break;
			case AbilityEffectParameter.CoolDownTime:
				add.coolDownMsTime += value;
				break;
			case AbilityEffectParameter.SubEquip:
				add.subEquipSlot += value;
				break;
			case AbilityEffectParameter.DeckNumberAddition:
				add.deckNum += value;
				break;
			case AbilityEffectParameter.DualWeaponEnabled:
				// The flag only turns on: any nonzero value sets it, and later zero values leave
				// it set until Clear.
				add.dualWeaponEnabled |= value != 0;
				break;
			}
		}
	}
}
